namespace SVGImporter.TriangleNet
{
    /// <summary>
    /// Used to notify the insertsite() routine of a vertex's type.
    /// </summary>
    enum InsertVertexResult
    {
        /// <summary>
        /// An ordinary successful insertion.
        /// </summary>
        Successful,

        /// <summary>
        /// An enroachment was generated.
        /// </summary>
        Encroaching,

        /// <summary>
        /// A crossing triangle was flipped.
        /// </summary>
        Violating,

        /// <summary>
        /// The vertex has the same coordinates as another vertex.
        /// </summary>
        Duplicate
    }
}

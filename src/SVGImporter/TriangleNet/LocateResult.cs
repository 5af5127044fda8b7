namespace SVGImporter.TriangleNet
{
    /// <summary>
    /// Used to inform the locate() method where the search finished.
    /// </summary>
    enum LocateResult
    {
        /// <summary>
        /// The search point lies in the interior of a triangle.
        /// </summary>
        InTriangle,

        /// <summary>
        /// The search point lies on an edge of a triangle.
        /// </summary>
        OnEdge,

        /// <summary>
        /// The search point lies on a vertex of a triangle.
        /// </summary>
        OnVertex,

        /// <summary>
        /// The search point lies outside the mesh.
        /// </summary>
        Outside
    }
}

namespace SVGImporter.TriangleNet
{
    /// <summary>
    /// Defines the types of node numbering.
    /// </summary>
    public enum NodeNumbering
    {
        /// <summary>
        /// Leaves the mesh as is.
        /// </summary>
        None,

        /// <summary>
        /// Linear node numbering.
        /// </summary>
        Linear,

        /// <summary>
        /// Cuthill-McKee node numbering.
        /// </summary>
        CuthillMcKee
    }
}

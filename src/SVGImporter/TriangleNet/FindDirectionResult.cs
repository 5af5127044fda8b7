namespace SVGImporter.TriangleNet
{
    /// <summary>
    /// The result type from the findDirection routine.
    /// </summary>
    enum FindDirectionResult
    {
        /// <summary>
        /// The search direction is strictly inside the triangle.
        /// </summary>
        Within,

        /// <summary>
        /// The search direction is to the left of orgpos.
        /// </summary>
        Leftcollinear,

        /// <summary>
        /// The search direction is to the right of destpos.
        /// </summary>
        Rightcollinear
    }
}

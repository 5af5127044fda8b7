namespace SVGImporter.ClipperLib
{
    /// <summary>
    /// pftPositive fills where the winding count is above 0, pftNegative where it is below 0.
    /// </summary>
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative }
    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor }
    public enum PolyType { ptSubject, ptClip };
    //By far the most widely used join types are Square and Round. Mitered 
    //joins are often used when scaling or offsetting angular shapes.
    public enum JoinType { jtSquare, jtRound, jtMiter };

    public enum EndType {
        etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound
    };

    /// <summary>
    /// Internal to the clipper and not part of its public options.
    /// </summary>
    enum EdgeSide { esLeft, esRight };
    enum Direction { dRightToLeft, dLeftToRight };
}

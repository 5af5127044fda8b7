/*
 * Output kinds the tessellator can produce: polygons, connected polygons or boundary contours.
 */
namespace SVGImporter.LibTessDotNet
{
    public enum ElementType
    {
        Polygons,
        ConnectedPolygons,
        BoundaryContours
    }
}

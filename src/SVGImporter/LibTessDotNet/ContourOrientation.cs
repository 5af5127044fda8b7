/*
 * Contour winding choice: keep the original, or force clockwise or counterclockwise.
 */
namespace SVGImporter.LibTessDotNet
{
    public enum ContourOrientation
    {
        Original,
        Clockwise,
        CounterClockwise
    }
}

/*
 * Gradient coordinate systems stored as ushort: user space or object bounding box.
 */
namespace SVGImporter.Rendering {
	public enum SVGGradientUnit : ushort {
		UserSpaceOnUse,
		ObjectBoundingBox
	}
}

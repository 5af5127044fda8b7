/*
 * Gradient spread methods stored as ushort; Unknown is 0, the default.
 */
namespace SVGImporter.Rendering {
	/**
	*	spreadMethod enumeration
	*/
	public enum SVGSpreadMethod : ushort {
		Unknown,
		Pad,
		Reflect,
		Repeat
	}
}

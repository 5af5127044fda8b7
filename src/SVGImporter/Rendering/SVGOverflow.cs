/*
 * Overflow settings spelled as the lowercase SVG and CSS keywords.
 */
namespace SVGImporter.Rendering {
	public enum SVGOverflow {
		visible,
		hidden,
		scroll,
		auto
	}
}

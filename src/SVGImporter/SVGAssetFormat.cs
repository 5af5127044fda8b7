/*
 * Output asset formats: opaque, transparent, or for Unity's uGUI.
 */
namespace SVGImporter {
	public enum SVGAssetFormat {
		Opaque,
		Transparent,
		uGUI
	};
}

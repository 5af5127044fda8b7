/*
 * Mesh compression levels, from Off through Low and Medium to High.
 */
namespace SVGImporter {
	public enum SVGMeshCompression {
		Off,
		Low,
		Medium,
		High
	}
}

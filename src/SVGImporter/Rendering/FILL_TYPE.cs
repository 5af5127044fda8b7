/*
 * Byte-sized fill kinds: a solid color, a gradient or a texture.
 */
namespace SVGImporter.Rendering {
	public enum FILL_TYPE : byte {
		SOLID,
		GRADIENT,
		TEXTURE
	}
}

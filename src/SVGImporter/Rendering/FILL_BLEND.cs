/*
 * Byte-sized blend modes for fills: opaque, alpha blended, additive or multiply.
 */
using UnityEngine;

namespace SVGImporter.Rendering {
	using SVGImporter.Document;

	public enum FILL_BLEND : byte {
		OPAQUE,
		ALPHA_BLENDED,
		ADDITIVE,
		MULTIPLY
	}	
	
}

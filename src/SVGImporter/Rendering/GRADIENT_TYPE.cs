/*
 * Byte-sized gradient shapes: linear, radial or conical.
 */
using UnityEngine;

namespace SVGImporter.Rendering {
	using SVGImporter.Document;	


	public enum GRADIENT_TYPE : byte {
		LINEAR,
		RADIAL,
		CONICAL
	}
	
}

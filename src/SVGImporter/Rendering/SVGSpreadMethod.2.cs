/*
 * Stroke line join and cap styles; in each, Unknown is 0, the default value.
 */
using UnityEngine;
using SVGImporter.Document;

namespace SVGImporter.Rendering {
	public enum SVGStrokeLineJoinMethod
	{
		Unknown,
		Miter,
		MiterClip,
		Round,
		Bevel
	}
	
	public enum SVGStrokeLineCapMethod
	{
		Unknown,
		Butt,
		Round,
		Square
	}
}

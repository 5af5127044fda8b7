/*
 * Ways a shape can be painted: a solid fill, one of three gradient kinds, path drawing, or
 * nothing.
 */
using UnityEngine;
using SVGImporter.Document;
using SVGImporter.TriangleNet;
using SVGImporter.LibTessDotNet;

namespace SVGImporter.Rendering {
		public enum SVGPaintMethod {
			SolidFill,
			LinearGradientFill,
			RadialGradientFill,
			ConicalGradientFill,
			PathDraw,
			NoDraw
		}
}

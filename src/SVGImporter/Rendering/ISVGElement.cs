/*
 * Rendering contracts: a drawable with Render and a BeforeRender that takes a transform list, and
 * an element exposing attributes, paint, transform, and path and clip outlines as point lists.
 */
using System.Collections.Generic;
using UnityEngine;
using SVGImporter.Document;
using SVGImporter.TriangleNet;
using SVGImporter.LibTessDotNet;

namespace SVGImporter.Rendering {
	public interface ISVGDrawable {

		void Render();

		void BeforeRender(SVGTransformList transformList);
	}
	/**
	*	Interface for single path. 
	*
	*/
	public interface ISVGElement  {
		//AttributeAccess
		AttributeList attrList {get;}
		
		SVGPaintable paintable {get;}
		SVGMatrix transformMatrix {get;}
		List<List<Vector2>>GetPath();

		List<List<Vector2>> GetClipPath ();

	}
}

/*
 * Names of the SVG elements the importer knows, with shape elements first, plus the DOM exception
 * codes.
 */
namespace SVGImporter.Document {
	public enum SVGNodeName {
		Rect,		
		Line,		
		Circle,		
		Ellipse,	
		PolyLine,	
		Polygon,	
		Path,		
		
		/// <summary>
		/// Shape elements end at Path; the rest are structural, paint and resource elements.
		/// </summary>
		SVG,
		G,
		LinearGradient,
		RadialGradient,
		ConicalGradient,
		Defs,
		Title,
		Desc,
		Stop,
		Symbol,
		ClipPath,
		Mask,
		Image,
		Use,
		Style,
	}

	/// <summary>
	/// Listed in DOM standard order but numbered from 0, so each value is one below the standard
	/// code.
	/// </summary>
	public enum DOMExceptionType {
	    IndexSizeErr,
	    DomstringSizeErr,
	    HierarchyRequestErr,
	    WrongDocumentErr,
	    InvalidCharacterErr,
	    NoDataAllowedErr,
	    NoModificationAllowedErr,
	    NotFoundErr,
	    NotSupportedErr,
	    InuseAttributeErr,
	    InvalidStateErr,
	    SyntaxErr,
	    InvalidModificationErr,
	    NamespaceErr,
	    InvalidAccessErr
	};
}

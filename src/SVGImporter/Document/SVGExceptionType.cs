/*
 * SVG document error kinds with explicit codes from 0 to 2.
 */
namespace SVGImporter.Document {
	public enum SVGExceptionType{
		 WrongType					= 0,
		 InvalidValue				= 1,
		 MatrixNotInvertable		= 2
	}
}

/*
 * Rules deciding which regions count as inside from their winding numbers.
 */
namespace SVGImporter.LibTessDotNet
{
	public enum WindingRule
	{
		EvenOdd,
		NonZero,
		Positive,
		Negative,
		AbsGeqTwo
	}
}

/*
 * A vertex position paired with caller data, and a callback that merges data by weights.
 */
namespace SVGImporter.LibTessDotNet
{
	public struct ContourVertex
	{
		public Vec3 Position;
		public object Data;
	}

	public delegate object CombineCallback(Vec3 position, object[] data, float[] weights);
}

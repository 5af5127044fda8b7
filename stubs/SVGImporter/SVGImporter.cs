// Stand-in for the SVG importer's runtime (SVGImporter): an SVGAsset knows its name and, read from the root
// <svg> element, its size; SVGImage and SVGRenderer hold one. No drawing. The empty types stand for the
// names that the importer's fragments in src/SVGImporter use. Written for this project.
using System.Globalization;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace SVGImporter
{
	public class SVGAsset : ScriptableObject
	{
		// The document's rectangle in units where 100 px = 1.
		public Rect canvasRectangle { get; private set; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(canvasRectangle.width, canvasRectangle.height, 0f)); } }

		public static SVGAsset Load(string svgText)
		{
			var asset = CreateInstance<SVGAsset>();
			float w = 0f, h = 0f, x = 0f, y = 0f;
			try
			{
				var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
				using (var reader = XmlReader.Create(new System.IO.StringReader(svgText), settings))
				{
					reader.MoveToContent();
					string[] vb = (reader.GetAttribute("viewBox") ?? "").Split(new[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
					if (vb.Length == 4) { x = Number(vb[0]); y = Number(vb[1]); w = Number(vb[2]); h = Number(vb[3]); }
					if (reader.GetAttribute("width") is string ws && !ws.EndsWith("%")) w = Number(ws);
					if (reader.GetAttribute("height") is string hs && !hs.EndsWith("%")) h = Number(hs);
				}
			}
			catch (XmlException) { }
			asset.canvasRectangle = new Rect(x / 100f, y / 100f, w / 100f, h / 100f);
			return asset;
		}

		static float Number(string s)
		{
			s = s.Trim();
			int end = 0;
			while (end < s.Length && (char.IsDigit(s[end]) || s[end] == '.' || s[end] == '-' || s[end] == '+' || s[end] == 'e' || s[end] == 'E')) end++;
			float.TryParse(s.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out float v);
			return v;
		}
	}

	public class SVGImage : MaskableGraphic, IShowable
	{
		public SVGAsset vectorGraphics;
		public string Shown() { return vectorGraphics == null ? null : "svg: " + vectorGraphics.name; }
	}

	public class SVGRenderer : MonoBehaviour
	{
		public SVGAsset vectorGraphics;
	}

	public class SVGPath { }
}

namespace SVGImporter.LibTessDotNet { public struct Vec3 { } }

namespace SVGImporter.Rendering
{
	public class SVGTransformList { }
	public class AttributeList { }
	public class SVGPaintable { }
	public class SVGMatrix { }
}

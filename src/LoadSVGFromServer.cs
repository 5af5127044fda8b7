/*
 * Gives an SVGRenderer its vector graphic from a server when it has none, either extracting a
 * named asset from an asset bundle or parsing a downloaded .svg file, chosen by loadSVGFile. A
 * BoxCollider2D is added once a graphic is set. Update then copies that graphic to a renderer or
 * image registered through SetSVGOnceLoaded or SetSVGImageOnceLoaded.
 */
using UnityEngine;
using SVGImporter;
using System.Collections;

public class LoadSVGFromServer : MonoBehaviour {
	
	private string urlBase = "http://203.0.113.10/secphp/SVG";
	public string assetName;
	public string bundleName;
	public bool loadSVGFile;
	SVGRenderer rend;
	WWW connection;
	bool loaded;
	bool setRenderer;
	SVGRenderer otherRenderer;
	bool setImage;
	SVGImage otherImage;
	// Use this for initialization
	void Start () {
		rend = transform.GetComponent<SVGRenderer> ();
		loaded = false;
		if (rend.vectorGraphics == null) {
			StartCoroutine("loadWWW");
		} else {
			loaded = true;
			gameObject.AddComponent<BoxCollider2D>();
		}


	}
	
	// Update is called once per frame
	void Update () {
		if (rend.vectorGraphics != null) {
			// Each registration clears its flag, so the copy happens once per registration and
			// only once a graphic exists.
			if (!setRenderer && otherRenderer != null) {
				otherRenderer.vectorGraphics = rend.vectorGraphics;
				setRenderer = true;
			}
			if (!setImage && otherImage != null) {
				otherImage.vectorGraphics = rend.vectorGraphics;
				setImage = true;
			}
		}

		if (loaded) {
			loaded = false;
		}
	}    
	
	/// <summary>
	/// Bundle mode requests bundleName and extracts assetName; file mode requests assetName plus
	/// .svg.
	/// </summary>
	IEnumerator loadWWW()
	{
		if (!loadSVGFile) {
			connection = new WWW(urlBase + "/" + bundleName);
		}
		else{
			connection = new WWW(urlBase + "/" + assetName + ".svg");
		}


		yield return connection;
		// A failed request sets no graphic.
		if (connection.error == null && !loadSVGFile) {
			var texture = connection.assetBundle;
			SVGAsset asset = texture.LoadAsset (assetName) as SVGAsset;
			// Unloading the bundle keeps its loaded asset, so other objects can load the bundle again.
			texture.Unload(false);
			rend.vectorGraphics = asset;
			gameObject.AddComponent<BoxCollider2D>();
		}
		else if (connection.error == null) {
			SVGAsset asset = SVGAsset.Load(connection.text);
			rend.vectorGraphics = asset;
			gameObject.AddComponent<BoxCollider2D>();
		}
		connection.Dispose();
	}

	public void SetSVGOnceLoaded(SVGRenderer renderer)
	{
		otherRenderer = renderer;
		setRenderer = false;
	}

	public void SetSVGImageOnceLoaded(SVGImage image)
	{
		otherImage = image;
		setImage = false;
	}
    
}

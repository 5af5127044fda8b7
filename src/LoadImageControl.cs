/*
 * Rebuilds the ResourceLibrary's online-sourced images and SVG assets, either from a local
 * CustomImages folder under streaming assets or by crawling HTTP directory listings. The crawl
 * coroutine clears every entry flagged fromOnline, starts loadFolder on the shared server URL, and
 * polls the outstandingStreams and openDownloads counters until both reach zero. It then waits for
 * loadPersonalImages to supply a per-user URL, crawls that the same way, and finally loads audio
 * through the sound control. Bitmap entries found by the crawl are registered without a sprite,
 * while SVG entries are downloaded at once. A completed texture download also swaps matching
 * sprites already shown in the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SVGImporter;
using System.IO;
using UnityEngine.SceneManagement; 

public class LoadImageControl : MonoBehaviour {
	public ResourceLibrary rlib;
	/// <summary>
	/// Number of loadFolder coroutines still running, nested subfolder crawls included, so waiting
	/// for zero waits for the whole folder tree.
	/// </summary>
	private int outstandingStreams=0;
	public bool loadingIt=false;
	private static string server_URL="game-assets/art/";
	/// <summary>
	/// Crawled only when not empty, and only after personal_URL_set becomes true.
	/// </summary>
	private static string personal_URL="game-assets/art/";

	public bool setFromRequestParameters;
	private string userID=string.Empty; 
	/// <summary>
	/// Only loadPersonalImages sets this, so until it is called the crawl coroutine never gets past
	/// its second wait and loadingIt stays true.
	/// </summary>
	private bool personal_URL_set;
	public static string userIDIs;
	/// <summary>
	/// Single-file downloads (texture or SVG) in flight; decremented whether or not the request
	/// failed.
	/// </summary>
	public int openDownloads;


	public void loadImagesFromStreamingAssets()
	{
		// The trailing separator lets Substring(filePath.Length) reduce each full path to a bare
		// file name.
		string filePath=Application.streamingAssetsPath+Path.DirectorySeparatorChar + "CustomImages"+Path.DirectorySeparatorChar;
		Debug.Log(filePath);
		if(!Directory.Exists(filePath)) return;

		// Walks backwards so RemoveAt does not shift entries not yet visited, and destroys each
		// sprite before dropping its entry.
		for(int k = rlib.images.Count-1; k >= 0 ; k--)
		{
			if(rlib.images[k].fromOnline)
			{
				Destroy(rlib.images[k].sprite);
				rlib.images.RemoveAt(k);
			}
		}

		for(int k = rlib.svgAssets.Count-1; k >= 0 ; k--)
		{
			if(rlib.svgAssets[k].fromOnline)
			{
				Destroy(rlib.svgAssets[k].prefab);
				rlib.svgAssets.RemoveAt(k);
			}
		}

		string[] fileEntries = Directory.GetFiles(filePath);
		foreach(string fileName in fileEntries)
		{
			string fileName2=fileName.Substring(filePath.Length);
			// The name is the text before the first dot, the extension the text after the last,
			// e.g. "chair.v2.png" gives name "chair" and extension "png".
			string assetName = fileName2.Split('.')[0];
			string[] splitList = fileName2.Split('.');
			string extension = splitList [splitList.Length - 1].ToLower();

			string[] hierarchyList={"Objects"};

			if(extension=="png" || extension=="jpg")
			{
				// LoadImage decodes both PNG and JPG bytes, so one loader serves both extensions.
				Texture2D thisTexture = LoadPNG(fileName);
				Sprite mySprite=Sprite.Create(thisTexture, new Rect(0, 0, thisTexture.width, thisTexture.height), new Vector2(0.5F, 0.5F));

				mySprite.name=assetName;
				rlib.Add(assetName,mySprite,hierarchyList,fileName);
				// The fromOnline flag makes the next reload remove this entry again.
				rlib.GetImage(assetName).fromOnline=true;
			}
			if(extension=="txt" || extension=="svg")
			{
				SVGAsset thisAsset=	SVGAsset.Load(System.IO.File.ReadAllText(fileName));

				thisAsset.name=assetName;
				rlib.Add(assetName,thisAsset,hierarchyList,fileName);
				rlib.GetSVG_obj(assetName).fromOnline=true;
			}
		}



	}


	/// <summary>
	/// Returns PNG and JPG names relative to fullPath, which must end with a separator for the
	/// names to carry none.
	/// </summary>
	static List<string> findListOfSubFiles(string fullPath)
	{
		List<string>theList=new List<string>();

		string[] fileEntries = Directory.GetFiles(fullPath);
		foreach(string fileName in fileEntries)
		{
			string fileName2=fileName.Substring(fullPath.Length);
			string[] splitList = fileName2.Split ('.');
			string extension = splitList [splitList.Length - 1].ToLower();
			if(extension=="png" || extension=="jpg") theList.Add(fileName2);
		}
		return theList;
	}
		
	/// <summary>
	/// Returns null when the file is missing; otherwise the 2x2 texture is resized by LoadImage to
	/// the image's real size.
	/// </summary>
	public static Texture2D LoadPNG(string filePath) {
	
		Texture2D tex = null;
		byte[] fileData;
		Debug.Log (filePath);
		if (File.Exists(filePath))     
		{
			Debug.Log("exists!");
			fileData = File.ReadAllBytes(filePath);
			tex = new Texture2D(2, 2);
			tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
		}
		return tex;
	}



	public IEnumerator loadImageListIntoResourceLibrary()
	{
		server_URL="http://www.art-assets.example/game-assets/art/";

		loadingIt=true;


		// Counters are reset so values left by an earlier run cannot hold the wait loops open.
		outstandingStreams=0;


		for(int k = rlib.images.Count-1; k >= 0 ; k--)
		{
			if(rlib.images[k].fromOnline)
			{
				Destroy(rlib.images[k].sprite);
				rlib.images.RemoveAt(k);
			}
		}

		for(int k = rlib.svgAssets.Count-1; k >= 0 ; k--)
		{
			if(rlib.svgAssets[k].fromOnline)
			{
				Destroy(rlib.svgAssets[k].prefab);
				rlib.svgAssets.RemoveAt(k);
			}
		}

		Debug.Log ("made it to 0");

		openDownloads=0;

		// The crawl runs as a coroutine on GameControl.instance, so that object must exist and
		// stay active.
		GameControl.instance.StartCoroutine(loadFolder(server_URL,string.Empty));

		// From here the coroutine yields one frame at a time until every folder crawl and file
		// download has ended, then waits for the personal URL.
		Debug.Log ("made it to 4");

		while(outstandingStreams > 0 || openDownloads > 0) yield return null;

		while(personal_URL_set==false) yield return null;

		// An empty personal URL skips the second crawl.
		if(personal_URL!=string.Empty)
		{
			GameControl.instance.StartCoroutine(loadFolder(personal_URL,string.Empty));
			Debug.Log ("made it to 4.4");

			Debug.Log(personal_URL);

			while(outstandingStreams > 0 || openDownloads > 0) yield return null;
		}



		//Audio
		rlib.myLoadSoundControl.setItUp();

		// Audio loads only after all images, and is tracked by the sound control's own pair of
		// counters.
		GameControl.instance.StartCoroutine(rlib.myLoadSoundControl.loadFolder(string.Empty));
		Debug.Log ("made it to 4.5");

		while(rlib.myLoadSoundControl.outstandingStreams > 0 || rlib.myLoadSoundControl.openDownloads > 0) yield return null;


		Debug.Log ("made it to 5");


		// Cleared last, so polling loadingIt tells when images and audio are both done.
		loadingIt=false;
	}

	public void loadPersonalImages(string userID)
	{
		personal_URL=  "http://www.art-assets.example/storage/users/"+userID+"/art/";
		personal_URL_set=true;

	}

	/// <summary>
	/// Fetches baseURL+myHierarchy as an HTML listing, splits it on anchor openings, and takes each
	/// link target up to the next quote.
	/// </summary>
	public IEnumerator loadFolder(string baseURL, string myHierarchy)
	{
		outstandingStreams++;


		string thisURL=baseURL+myHierarchy;
		WWW data = new WWW(thisURL); 
		yield return data;


		if(data!=null)
		{
			string fileContents=data.text;
			string[] endOfLine=System.Text.RegularExpressions.Regex.Split(fileContents, "<a href=\"");

			// Starts at index 2, skipping the text before the first anchor and the first link
			// itself.
			for( int line=2; line < endOfLine.Length; line++)
			{
				string thisFileName=System.Text.RegularExpressions.Regex.Split(endOfLine[line],"\"")[0];
				// Skips empty targets and those beginning with '?' or '/'.
				if(thisFileName.Length==0 ||thisFileName[0]=='?' ||thisFileName[0]=='/') continue;

				// A trailing slash marks a subfolder: the crawl recurses with the hierarchy
				// extended, e.g. "" to "chairs/" to "chairs/wood/".
				if(thisFileName[thisFileName.Length-1]=='/')
				{
					GameControl.instance.StartCoroutine(loadFolder(baseURL, myHierarchy+thisFileName));
				}
				else if(thisFileName.ToLower().EndsWith(".png")  || thisFileName.ToLower().EndsWith(".jpg") )
				{
					addImage( baseURL, myHierarchy, thisFileName);
				}
				else if(thisFileName.ToLower().EndsWith(".txt") || thisFileName.ToLower().EndsWith(".svg"))
				{

					addSVGImage( baseURL, myHierarchy, thisFileName);
				}
			}

		}
		// StartCoroutine runs a nested loadFolder up to its first yield at once, so its increment
		// lands before this decrement and the count cannot reach zero early.
		outstandingStreams--;

	}

	public bool isDoneRunning()
	{
		return outstandingStreams==0;
	}

	void addImage(string baseURL, string myHierarchy, string thisFileName)
	{


		// "red%20chair.png" becomes the name "red chair".
		string assetName=thisFileName.Split('.')[0];

		assetName=System.Text.RegularExpressions.Regex.Replace(assetName, "%20", " ");

		// The first entry registered under a name wins; later duplicates, including ones from the
		// personal folder, are ignored.
		if(rlib.Has(assetName)) return;

		// Drops the trailing slash, so "chairs/wood/" splits into {"chairs","wood"} and the root
		// "" into {""}; the slash is added back when the path is built.
		if( myHierarchy.Length >= 1) myHierarchy = myHierarchy.Remove(myHierarchy.Length-1);



		Debug.Log(baseURL+", "+myHierarchy+", "+thisFileName);
		rlib.Add(assetName,(Sprite)null,myHierarchy.Split('/'),baseURL+myHierarchy+'/'+thisFileName);
	}

	void addSVGImage(string baseURL, string myHierarchy, string thisFileName)
	{

		string assetName=thisFileName.Split('.')[0];

		assetName=System.Text.RegularExpressions.Regex.Replace(assetName, "%20", " ");

		if(rlib.Has(assetName)) return;

		if( myHierarchy.Length >= 1) myHierarchy = myHierarchy.Remove(myHierarchy.Length-1);
		rlib.Add(assetName,(SVGAsset)null,myHierarchy.Split('/'),baseURL+myHierarchy+'/'+thisFileName);

		// SVGs are fetched as soon as they are found; bitmaps are only registered with their path
		// here.
		downloadSVG(rlib.GetSVG_obj(assetName));
	}



	/// <summary>
	/// Fills the entry like downloadTextureCoroutine but does not touch sprites already in the
	/// scene.
	/// </summary>
	public IEnumerator downloadTextureScenarioRunner(ResourceLibrary.Image theImage)
	{

		openDownloads++;
		string theURL = theImage.path;

		WWW www = new WWW(theURL);
		yield return www;
		openDownloads--;
		if(www.error==null)
		{
			// The 4x4 size is a placeholder; LoadImageIntoTexture resizes to the downloaded image.
			Texture2D tex=new Texture2D(4, 4, TextureFormat.ARGB32, false);

			www.LoadImageIntoTexture(tex);
			tex.filterMode = FilterMode.Trilinear;
			tex.wrapMode = TextureWrapMode.Clamp;


			Sprite myNewSprite = Sprite.Create(tex, new Rect(0f, 0f, (float)tex.width, (float)tex.height), new Vector2 (0.5f, 0.5f));

			myNewSprite.name=theImage.name;
			theImage.sprite=myNewSprite;
			theImage.imageLoaded=true;
		}


	}

	public IEnumerator downloadSVGScenarioRunner(ResourceLibrary.SVG theSVG)
	{

		openDownloads++;
		string theURL = theSVG.path;

		WWW www= new WWW(theURL);
		yield return www;
		openDownloads--;

		if(www.error==null)
		{
			SVGAsset myNewSprite = SVGAsset.Load(www.text);

			myNewSprite.name=theSVG.name;
			theSVG.prefab=myNewSprite;
			theSVG.imageLoaded=true;
		}


	}



	/// <summary>
	/// Takes the name from the last path segment, adds the entry under "Objects" if missing, points
	/// it at thePath even when it exists, then downloads and swaps it.
	/// </summary>
	public void reloadImage(string thePath)
	{
		if(thePath==null || thePath==string.Empty) return;
		string[] tokens=thePath.Split('/');
		string name=tokens[tokens.Length-1].Split('.')[0];
		name=System.Text.RegularExpressions.Regex.Replace(name, "%20", " ");

		if(!rlib.Has(name)) rlib.Add(name,(Sprite)null,new string[]{"Objects"},thePath); 


		ResourceLibrary.Image thisImage=rlib.GetImage(name);
		thisImage.path=thePath;

		Debug.Log(name+", "+thePath);
		GameControl.instance.StartCoroutine(downloadTextureCoroutine(thisImage));
	}

	public void downloadTexture(ResourceLibrary.Image theImage)
	{
		GameControl.instance.StartCoroutine(downloadTextureCoroutine(theImage));
	}

	IEnumerator downloadTextureCoroutine(ResourceLibrary.Image theImage)
	{


		openDownloads++;
		string theURL = theImage.path;

		WWW www = new WWW(theURL);
		yield return www;
		openDownloads--;
		if(www.error==null)
		{
			Texture2D tex=new Texture2D(4, 4, TextureFormat.ARGB32, false);

			www.LoadImageIntoTexture(tex);
			tex.filterMode = FilterMode.Trilinear;
			tex.wrapMode = TextureWrapMode.Clamp;

			Sprite myNewSprite = Sprite.Create(tex, new Rect(0f, 0f, (float)tex.width, (float)tex.height), new Vector2 (0.5f, 0.5f));

			myNewSprite.name=theImage.name;
			theImage.sprite=myNewSprite;
			theImage.imageLoaded=true;



			// Sprites already on screen carry the old sprite's name, so they are found and
			// replaced by name.
			replaceAllInstancesOfASprite(theImage.name,myNewSprite);


		}


	}

	public void downloadSVG(ResourceLibrary.SVG theSVG)
	{
		GameControl.instance.StartCoroutine(downloadSVGCoroutine(theSVG));
	}

	IEnumerator downloadSVGCoroutine(ResourceLibrary.SVG theSVG)
	{


		openDownloads++;
		string theURL = theSVG.path;

		WWW www= new WWW(theURL);
		yield return www;
		openDownloads--;

		if(www.error==null)
		{

			SVGAsset myNewSprite = SVGAsset.Load(www.text);

			myNewSprite.name=theSVG.name;
			theSVG.prefab=myNewSprite;
			theSVG.imageLoaded=true;
		}


	}



	/// <summary>
	/// Matches by sprite name, not reference; FindObjectsOfTypeAll also returns inactive Images,
	/// while FindObjectsOfType returns only active SpriteRenderers.
	/// </summary>
	void replaceAllInstancesOfASprite(string whatName, Sprite toReplace)
	{
		Debug.Log ("replacing " + whatName);
		Image[] thisAsset = Resources.FindObjectsOfTypeAll <Image>();


		for(int k=0;k<thisAsset.Length;k++)
		{
			if(thisAsset[k].sprite != null && (thisAsset[k].sprite).name==whatName)
			{
				thisAsset[k].sprite=toReplace;
				if(thisAsset[k].GetComponent<SizeToScreen>() != null)
				{
					thisAsset[k].GetComponent<SizeToScreen>().sizeItCorrectly();
				}
				if(thisAsset[k].transform.parent != null && thisAsset[k].transform.parent.GetComponent<FurnitureButtonControl>() != null)
				{
					thisAsset[k].transform.parent.GetComponent<FurnitureButtonControl>().resizeMe();
				}
			}
		}

		SpriteRenderer[] thisAsset2 =  GameObject.FindObjectsOfType<SpriteRenderer>();

		for(int k=0;k<thisAsset2.Length;k++)
		{
			if(thisAsset2[k].sprite != null && (thisAsset2[k].sprite).name==whatName)
			{
				thisAsset2[k].sprite=toReplace;
				if(thisAsset2[k].GetComponent<SizeToScreen>() != null)
				{
					thisAsset2[k].GetComponent<SizeToScreen>().sizeItCorrectly();
				}
				if(thisAsset2[k].transform.parent != null && thisAsset2[k].transform.parent.GetComponent<FurnitureButtonControl>() != null)
				{
					thisAsset2[k].transform.parent.GetComponent<FurnitureButtonControl>().resizeMe();
				}
			}
		}


	}



	/// <summary>
	/// This two-Scene signature fits SceneManager.activeSceneChanged.
	/// </summary>
	public void clearUnusedSprites(UnityEngine.SceneManagement.Scene arg1, UnityEngine.SceneManagement.Scene arg2)
	{
		clearUnusedSprites ();
	}

	public void clearUnusedSprites()
	{
	}
}

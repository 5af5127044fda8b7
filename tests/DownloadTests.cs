// Downloads of art, sounds and scene JSON from stubs/AssetServer, reached through the WWW stand-in's host map.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class DownloadTests
{
	/// <summary>
	/// SVG markup declaring 300 by 200; the tests that load it compare the resulting canvas width
	/// with 3.
	/// </summary>
	const string Svg = "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"300\" height=\"200\"></svg>";

	// A PNG's signature and IHDR header (the size is all the stand-in reads).
	internal static byte[] Png(int w, int h)
	{
		// The rest of the 33 bytes stays zero and only the last byte of each big-endian size field
		// is set, so (byte) keeps the low eight bits and a size above 255 wraps: Png(300, 2) would
		// read as 44 wide.
		byte[] b = new byte[33];
		new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52 }.CopyTo(b, 0);
		b[19] = (byte)w; b[23] = (byte)h;
		return b;
	}

	// An Ogg Vorbis identification page of a clip of the given seconds at 8000 Hz.
	static byte[] Ogg(int seconds)
	{
		// The granule position at offset 6 holds the sample count, seconds times 8000, and the
		// Vorbis header sets one channel at offset 39 and the 8000 Hz rate at offset 40, so Ogg(3)
		// writes 24000 samples, which is the 3-second length the sound tests assert.
		byte[] b = new byte[64];
		Encoding.ASCII.GetBytes("OggS").CopyTo(b, 0);
		BitConverter.GetBytes((long)seconds * 8000).CopyTo(b, 6);
		Encoding.ASCII.GetBytes("\u0001vorbis").CopyTo(b, 28);
		b[39] = 1;
		BitConverter.GetBytes(8000).CopyTo(b, 40);
		return b;
	}

	/// <summary>
	/// Writes a string as text and anything else as bytes, creating parent folders first; content
	/// that is neither fails the cast.
	/// </summary>
	static void Put(string root, string path, object content)
	{
		string file = Path.Combine(root, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		if (content is string s) File.WriteAllText(file, s); else File.WriteAllBytes(file, (byte[])content);
	}

	/// <summary>
	/// The folders under art and sound/music become the tags the tests expect, go.txt carries SVG
	/// markup under a text name, theme is both an image and a sound, the a.x files sit beside the
	/// real assets, and the storage/users/u1 image is the personal art for user u1.
	/// </summary>
	static void Catalogue(string f)
	{
		Put(f, "game-assets/art/Objects/Food/red cup.png", Png(20, 10));
		Put(f, "game-assets/art/Objects/star.svg", Svg);
		Put(f, "game-assets/art/Objects/a.x", "x");
		Put(f, "game-assets/art/Button/go.txt", Svg);
		Put(f, "game-assets/art/Button/theme.png", Png(2, 2));
		Put(f, "storage/users/u1/art/Objects/mine.png", Png(4, 4));
		Put(f, "game-assets/sound/music/theme.ogg", Ogg(3));
		Put(f, "game-assets/sound/music/a.x", "x");
	}

	[Fact]
	public void CustomImagesLoadAtLaunchIntoThePaletteAndCanBePlaced()
	{
		// These files are written before launch; the .txt copy of the SVG is expected in the
		// palette as an SVG as well.
		using (var run = new GameRun(root =>
		{
			Put(root, "Assets/StreamingAssets/CustomImages/zcup.png", Png(30, 20));
			Put(root, "Assets/StreamingAssets/CustomImages/zlamp.svg", Svg);
			Put(root, "Assets/StreamingAssets/CustomImages/zsign.txt", Svg);
		}, "sceneCreator", shippedProjects: true))
		{
			run.Do("click Canvas/ObjectPanel/AssetsTab");
			string look = run.Look();
			Assert.Contains("/SVG: svg: zlamp", look);
			Assert.Contains("/SVG: svg: zsign", look);
			// The regex takes the palette path up to the slot holding zcup: [^/]* stays inside one
			// path segment, and the lookahead keeps the child's own name out of the path that is
			// clicked.
			run.Do("click " + Regex.Match(look, @"Canvas/ObjectPanel/Palette/[^/]*(?=/zcup: image: zcup)").Value);
			Assert.Contains("Canvas/SceneHolder/CanvasScene/zcup: image: zcup", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void OnlineCatalogueRegistersArtAndSounds()
	{
		using (var s = new Served(Catalogue))
		{
			dynamic gc = s.Gc, rlib = gc.resources;
			// Personal images for u1 are requested before the catalogue coroutine starts, and the
			// half-second wait lets it finish so loadingIt is false.
			rlib.myLoadImageControl.loadPersonalImages("u1");
			gc.StartCoroutine(rlib.myLoadImageControl.loadImageListIntoResourceLibrary());
			s.Run.Do("wait 0.5");
			Assert.False(rlib.myLoadImageControl.loadingIt);
			// Tags follow the folder path in order: Objects, then Food.
			Assert.Equal(new[] { "Objects", "Food" }, (string[])rlib.getTagList("red cup"));
			Assert.Equal(new[] { "Button" }, (string[])rlib.getTagList("go"));
			Assert.Subset(new HashSet<string>((List<string>)rlib.GetStringList("Objects")), new HashSet<string> { "mine", "red cup", "star" });
			Assert.Empty((List<string>)rlib.GetStringList("Food", "Objects"));
			Assert.Equal(3f, (float)rlib.GetSVG("go").canvasRectangle.width);
			// The PNG is not loaded yet, so the sprite first reports a width of 10; after another
			// 0.1 seconds it has the file's width of 20.
			Assert.False(rlib.GetImage("red cup").imageLoaded);
			Assert.Equal(10, (int)rlib.GetSprite("red cup").texture.width);
			s.Run.Do("wait 0.1");
			Assert.Equal(20, (int)rlib.GetSprite("red cup").texture.width);
			Assert.Equal(new[] { "music" }, (string[])rlib.GetSound("theme").tags);
			Assert.Equal("", s.Run.Errors);
		}
	}

	[Fact]
	public void SoundManagerPlaysASoundOnceDownloaded()
	{
		using (var s = new Served(Catalogue))
		{
			dynamic gc = s.Gc, rlib = gc.resources;
			rlib.myLoadSoundControl.setItUp();
			// An empty folder name registers the sounds, yet the clip is still null after the wait
			// because nothing has played.
			gc.StartCoroutine(rlib.myLoadSoundControl.loadFolder(""));
			s.Run.Do("wait 0.1");
			Assert.Null(rlib.GetSound("theme").audioClip);
			// Each player is asked twice for the same clip; after 0.3 seconds both are playing the
			// downloaded 3-second clip.
			gc.sound.playBackgroundMusic("theme", 1f);
			gc.sound.playBackgroundMusic("theme", 1f);
			gc.sound.playLoop1("theme", 1f);
			gc.sound.playLoop1("theme", 1f);
			s.Run.Do("wait 0.3");
			Assert.True(gc.sound.themeSong.isPlaying);
			Assert.True(gc.sound.loop1.isPlaying);
			Assert.Equal(3f, (float)gc.sound.themeSong.clip.length);
			Assert.Equal("", s.Run.Errors);
		}
	}

	[Fact]
	public void DownloadsDecodeOggAndAFailedOneLeavesItsEntryAsItWas()
	{
		using (var s = new Served(Catalogue))
		{
			dynamic gc = s.Gc, rlib = gc.resources, images = rlib.myLoadImageControl, sounds = rlib.myLoadSoundControl;
			// A host in the host map, so these URLs reach the stub server; %20 stands for the
			// space in red cup.
			string art = "http://www.art-assets.example/game-assets/art/";
			images.reloadImage(art + "Objects/Food/red%20cup.png");
			// Gone/ and gone.svg have no file on the server, so these downloads fail; the asserts
			// below check that the image and SVG stay unloaded and that no error is logged.
			images.reloadImage(art + "Gone/red%20cup.png");
			dynamic svg = Activator.CreateInstance(s.Run.GameType("ResourceLibrary+SVG"));
			svg.path = art + "gone.svg";
			images.downloadSVG(svg);
			sounds.setItUp();
			dynamic theme = Activator.CreateInstance(s.Run.GameType("ResourceLibrary+Sound")), gone = Activator.CreateInstance(s.Run.GameType("ResourceLibrary+Sound"));
			theme.path = "music/theme.ogg";
			gone.path = "music/gone.ogg";
			// Two coroutines fetch by relative path: theme decodes to the 3-second clip, gone
			// stays unloaded, and a further plain downloadSound on gone changes nothing.
			gc.StartCoroutine(sounds.downloadSoundScenarioRunner(theme));
			gc.StartCoroutine(sounds.downloadSoundScenarioRunner(gone));
			s.Run.Do("wait 0.1");
			Assert.Equal(3f, (float)theme.audioClip.length);
			Assert.False(gone.soundLoaded);
			sounds.downloadSound(gone);
			s.Run.Do("wait 0.1");
			Assert.False(gone.soundLoaded);
			Assert.Equal(20, (int)rlib.GetSprite("red cup").texture.width);
			Assert.False(svg.imageLoaded);
			Assert.Equal("", s.Run.Errors);
		}
	}

	const string Scene1 = "{\"dictNodes\":{\"0\":{\"type\":\"sound\",\"clipName\":\"theme\"},\"1\":{\"type\":\"end\",\"nextScript\":\"s2\"}},\"scene\":{\"title\":\"s1\",\"background\":\"bg1\",\"furniture\":[{\"image\":\"chair\",\"objectType\":\"Object\"}]}}";
	const string Scene2 = "{\"dictNodes\":{\"0\":{\"type\":\"end\",\"nextScript\":\"None\"}},\"scene\":{\"background\":\"bg2\",\"furniture\":[]}}";

	[Fact]
	public void SceneJsonListsPreloadsAndGivesItsAssets()
	{
		using (var s = new Served(f =>
		{
			// Only ann_proj_s1.json is JSON; notes.txt and a.md must be left out of ann's listing.
			Put(f, "game-assets/users/ann/ann_proj_s1.json", Scene1);
			Put(f, "game-assets/users/ann/notes.txt", "x");
			Put(f, "game-assets/users/ann/a.md", "x");
			Put(f, "game-assets/scriptor/s1.json", Scene1);
			Put(f, "game-assets/scriptor/s2.json", Scene2);
		}, root =>
		{
			// This project is written after GameRun removes the shipped projects, so Band is the
			// only project, and its one scene uses the theme sound.
			Put(root, "Assets/StreamingAssets/NewProjectSystem/00_Band/00_Band.json", "{\"title\":\"Band\",\"initial_scene\":\"s1\"}");
			Put(root, "Assets/StreamingAssets/NewProjectSystem/00_Band/01_s1.json", Scene1);
		}))
		{
			dynamic gc = s.Gc, json = gc.resources.myLoadJSONControl;
			// Starting at s1, preloading follows each end node's nextScript: s1 leads to s2, and
			// s2's None ends the chain, so only s1 and s2 are kept.
			gc.StartCoroutine(json.preloadAllJSON("s1"));
			s.Run.Do("wait 0.1");
			Assert.Equal(new[] { "s1", "s2" }, ((Dictionary<string, string>)json.importantJSON).Keys.OrderBy(k => k));
			gc.StartCoroutine(json.buildPreloadList());
			s.Run.Do("wait 0.2");
			// Sprites come scene by scene, background before furniture: bg1 and chair from s1,
			// then bg2 from s2.
			Assert.Equal(new[] { "bg1", "chair", "bg2" }, (List<string>)json.spritesToPreload);
			Assert.Equal(new[] { "theme" }, (List<string>)json.soundsToPreload);
			gc.StartCoroutine(json.loadJSONList("ann/"));
			s.Run.Do("wait 0.1");
			Assert.Equal(new[] { "ann/ann_proj_s1.json" }, (List<string>)json.jsonPaths);
			Assert.Equal(Scene1, json.grabThisJSON("ann_proj_s1.json"));
			gc.projectName = "Band";
			Assert.Equal(new[] { "theme" }, (List<string>)json.soundsInThisProject());
			Assert.Equal("", s.Run.Errors);
		}
	}

	[Fact]
	public void SvgLoadsFromItsServerIntoRendererAndImage()
	{
		using (var s = new Served(f => Put(f, "secphp/SVG/sign.svg", Svg)))
		{
			// The object gets a renderer, a loader naming sign, and an SVGImage that the loader
			// fills once the download completes; the image must hold the same graphics object as
			// the renderer.
			dynamic go = Activator.CreateInstance(s.Run.GameType("UnityEngine.GameObject"), "Sign");
			dynamic rend = go.AddComponent(s.Run.GameType("SVGImporter.SVGRenderer"));
			dynamic loader = go.AddComponent(s.Run.GameType("LoadSVGFromServer"));
			loader.assetName = "sign";
			loader.loadSVGFile = true;
			dynamic image = go.AddComponent(s.Run.GameType("SVGImporter.SVGImage"));
			loader.SetSVGImageOnceLoaded(image);
			s.Run.Do("wait 0.1");
			Assert.Equal(3f, (float)rend.vectorGraphics.canvasRectangle.width);
			Assert.Same(rend.vectorGraphics, image.vectorGraphics);
			dynamic other = ((dynamic)Activator.CreateInstance(s.Run.GameType("UnityEngine.GameObject"), "Other")).AddComponent(s.Run.GameType("SVGImporter.SVGRenderer"));
			// A second loader with a bundle name that has no file leaves its renderer's graphics
			// null and logs no error.
			other.gameObject.AddComponent(s.Run.GameType("LoadSVGFromServer")).bundleName = "gone";
			s.Run.Do("wait 0.1");
			Assert.Null(other.vectorGraphics);
			Assert.Equal("", s.Run.Errors);
		}
	}
}

// A server folder (filled by tree) and a run whose WWW reaches it through the host map and the base URL.
public sealed class Served : IDisposable
{
	/// <summary>
	/// A unique temp folder for each instance, so runs never share server files; Dispose deletes
	/// it.
	/// </summary>
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "assets-" + Guid.NewGuid().ToString("N"));
	public readonly AssetServer Server;
	public readonly GameRun Run;
	public Served(Action<string> tree, Action<string> prepare = null, string scene = null, bool shippedProjects = false)
	{
		Directory.CreateDirectory(Folder);
		// The tree is written before the server starts, so every file exists before the first
		// request.
		tree?.Invoke(Folder);
		Server = AssetServer.Start(Folder, 0);
		Run = new GameRun(prepare, scene, shippedProjects);
		// WWW lives in the run's own load context, so its statics are set through GameType after
		// startup; the map is host=url pairs joined by semicolons, each pointing at the stub
		// server.
		Run.GameType("UnityEngine.WWW").GetField("HostMap").SetValue(null, string.Join(";",
			new[] { "www.art-assets.example", "www.assets-host.example", "analytics.example", "203.0.113.10" }.Select(h => h + "=" + Server.Url)));
		Run.GameType("UnityEngine.WWW").GetField("BaseUrl").SetValue(null, Server.Url + "/");
	}
	/// <summary>
	/// Read fresh on each access from the static GameControl.instance in the run's context.
	/// </summary>
	public dynamic Gc { get { return Run.GameType("GameControl").GetField("instance").GetValue(null); } }
	/// <summary>
	/// The run goes first, then the server, and the folder last, once nothing reads from it.
	/// </summary>
	public void Dispose() { Run.Dispose(); Server.Dispose(); Directory.Delete(Folder, true); }
}

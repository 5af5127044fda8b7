/*
 * Exercises game classes one at a time: script transcripts, the vector JSON converters, easing
 * curves, the CSV tag table, transform and input helpers, GameControl settings, holders of
 * parameters and sounds, and the UI and world behaviours. Each test builds a GameRun, sometimes
 * seeding files under its Assets folder through Put. It then uses In to call a static body by name
 * inside that run's load context. The body asserts on game objects directly, moving time with
 * Player.Frame and Player.Run and faking input through Input. The outer test then checks what the
 * run left behind, such as files and its error text.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

public class StandaloneTests
{
	// Runs one of the bodies below inside the run's load context, where UnityEngine and Game are the run's own.
	static object In(GameRun run, string body)
	{
		// The run's load context is found from the assembly holding its GameControl type.
		AssemblyLoadContext ctx = AssemblyLoadContext.GetLoadContext(run.GameType("GameControl").Assembly);
		// A copy of this test assembly already in that context is reused, so each body after the
		// first sees the same statics; otherwise it is loaded there from its file.
		Assembly me = ctx.Assemblies.FirstOrDefault(a => a.GetName().Name == "Tests") ?? ctx.LoadFromAssemblyPath(typeof(StandaloneTests).Assembly.Location);
		// The body is looked up on the context's own StandaloneTests type, not on this one, so its
		// game types resolve to the run's copies.
		return GameRun.Call(me.GetType("StandaloneTests"), body);
	}

	/// <summary>
	/// Node 0 is Bob(Clone)'s line and leads to action 1, which leads to choice 2. The choices text
	/// names 4 for Yes and 3 for No. Node 4 is a sound leading to Ann's line at 5, and 3 ends the
	/// scene toward Town.
	/// </summary>
	const string Scene = @"{""dictNodes"":{
""0"":{""index"":""0"",""next"":""1"",""type"":""dialogue"",""owner"":""Bob(Clone)"",""content"":""Hello""},
""1"":{""index"":""1"",""next"":""2"",""type"":""action"",""actionTarget"":""Bob"",""actionName"":""wave""},
""2"":{""index"":""2"",""next"":""-1"",""type"":""choice"",""owner"":""Bob"",""content"":""Stay?"",""choices"":""4~~Yes~~False~~~~~-~3~~No~~False~~~~~-~""},
""3"":{""index"":""3"",""next"":""-1"",""type"":""end"",""nextScript"":""Town""},
""4"":{""index"":""4"",""next"":""5"",""type"":""sound"",""clipName"":""ding"",""volume"":""1""},
""5"":{""index"":""5"",""next"":""-1"",""type"":""dialogue"",""owner"":""Ann"",""content"":""Good""}},
""scene"":{""name"":""Intro"",""background"":""none"",""furniture"":[]},""started"":false}";

	/// <summary>
	/// Base64 bytes that the world test writes out as each of its nine frame files.
	/// </summary>
	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

	/// <summary>
	/// The cast holds because the object is created with a RectTransform; sizeDelta then sets its
	/// width and height.
	/// </summary>
	static RectTransform Rect(string name, float w, float h)
	{
		RectTransform rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
		rt.sizeDelta = new Vector2(w, h);
		return rt;
	}

	/// <summary>
	/// Paths are relative to root/Assets, and missing folders are made first; the setup callbacks
	/// given to GameRun use this to seed data files.
	/// </summary>
	static void Put(string root, string relative, string text)
	{
		string path = Path.Combine(root, "Assets", relative);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	/// <summary>
	/// Compares within 0.001 of distance, and the failure message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual); }

	/// <summary>
	/// The rect, not the 2x2 texture, sets the sprite's size; at Unity's default of 100 pixels per
	/// unit, Pixels(200, 100) is 2 by 1 units.
	/// </summary>
	static Sprite Pixels(float w, float h) { return Sprite.Create(new Texture2D(2, 2), new UnityEngine.Rect(0, 0, w, h), new Vector2(0.5f, 0.5f)); }

	[Fact]
	public void TranscriptsNumberTheNodesWithoutActionsOrSounds()
	{
		// Seeds a project 00_Demo whose info names Intro as the initial scene, with Scene stored
		// as 01_Intro.
		using (var run = new GameRun(root => {
			Put(root, "StreamingAssets/NewProjectSystem/00_Demo/00_Demo.json", @"{""title"":""Demo"",""description"":"""",""initial_scene"":""Intro"",""last_edit"":""Never"",""published"":""false""}");
			Put(root, "StreamingAssets/NewProjectSystem/00_Demo/01_Intro.json", Scene);
		}))
		{
			var t = (string[])In(run, nameof(Transcripts));
			// Nodes keep their own indices, and the action 1 and the sound 4 are left out. Arrows
			// skip past them: 0's next is 1, so it prints (2), and Yes goes to 4, so it prints
			// (5). "(Clone)" is dropped from the owner.
			string saved = "Scene \"Intro\"\r\n0. Bob: Hello (2)\r\n2. Bob: Stay? \"Yes\" (5) \"No\" (3)\r\n3. (to Scene \"Town\")\r\n5. Ann: Good\r\n";
			// parse on the raw text and parseCurrentScene must give the same transcript.
			Assert.Equal(new[] { saved, saved }, new[] { t[0], t[2] });
			// The shipped scene's start node is an action node as the script editor writes it.
			Assert.Equal("Scene \"0Tutorial 1\"\r\n1. : Welcome to Connecticut. Your hearing is coming up. (2)\r\n2. (to Scene \"1WeeksBefore\")\r\n", t[1]);
			// From the state nodes, the nodes are renumbered 0 to 3 in order of reading, the owner
			// keeps "(Clone)", and Ann's line shows its end as -1. Choices and the end node use a
			// different notation.
			Assert.Equal("Scene \"Intro\"\r\n0. Bob(Clone): Hello (1)\r\n1. Bob: Stay? <Yes>(2);  <No>(3); \r\n2. Ann: Good (-1)\r\n3. To Scene: Town\r\n", t[3]);
			Assert.Equal("", run.Errors);
		}
	}
	// parse comes first: it once read the node list that only parseCurrentFromStateNodes fills.
	static string[] Transcripts()
	{
		// parse works on the JSON text alone, with no scene state set up.
		string parsed = PrintScript.parse(Scene, "Intro");
		// Sets the static SceneStates.instance, built from the same JSON, before the two calls
		// that print the current scene.
		SceneStates.instance = Newtonsoft.Json.JsonConvert.DeserializeObject<SerializableScene>(Scene).ToSceneStates();
		// The order here gives the indices t[0] to t[3] that the test checks.
		return new[] { parsed, PrintScript.parseByName("0Tutorial 1"), PrintScript.parseCurrentScene(), PrintScript.parseCurrentFromStateNodes() };
	}

	[Fact]
	public void VectorConvertersWriteKeysFirst()
	{
		var settings = new Newtonsoft.Json.JsonSerializerSettings();
		settings.Converters.Add(new JsonDotNet.Extras.CustomConverters.Vector2Converter());
		settings.Converters.Add(new JsonDotNet.Extras.CustomConverters.Vector3Converter());
		settings.Converters.Add(new JsonDotNet.Extras.CustomConverters.Vector4Converter());
		// Each converter writes a Keys array naming the components before the values, and whole
		// floats print with ".0".
		Assert.Equal(@"[{""Keys"":[""x"",""y""],""x"":1.0,""y"":2.0},{""Keys"":[""x"",""y"",""z""],""x"":1.0,""y"":2.0,""z"":3.0},{""Keys"":[""x"",""y"",""z"",""w""],""x"":1.0,""y"":2.0,""z"":3.0,""w"":4.0}]",
			Newtonsoft.Json.JsonConvert.SerializeObject(new object[] { new Vector2(1, 2), new Vector3(1, 2, 3), new Vector4(1, 2, 3, 4) }, settings));
	}

	[Fact]
	public void EasingCurvesGiveTheStandardValues()
	{
		// Every nested family of Easing must offer static float-to-float methods In, Out and
		// InOut, or GetMethod and CreateDelegate fail.
		foreach (System.Type family in typeof(Easing).GetNestedTypes())
		{
			var f = new[] { "In", "Out", "InOut" }.Select(n => (System.Func<float, float>)System.Delegate.CreateDelegate(typeof(System.Func<float, float>), family.GetMethod(n))).ToArray();
			// Each curve must start at 0 and end at 1, to 3 decimals.
			foreach (var curve in f) { Assert.Equal(0f, curve(0f), 3); Assert.Equal(1f, curve(1f), 3); }
			// Out mirrors In: for example, Out(0.3) must equal 1 − In(0.7).
			Assert.Equal(1f - f[0](0.7f), f[1](0.3f), 4);
			// InOut passes through 0.5 at its midpoint.
			Assert.Equal(0.5f, f[2](0.5f), 4);
		}
		Assert.Equal(0.3f, Easing.Linear(0.3f));
		// 2·0.25² = 0.125, the first half of the usual quadratic in-out.
		Assert.Equal(0.125f, Easing.Quadratic.InOut(0.25f), 5);
		// 0.5³ = 0.125, and Out mirrors it: 1 − 0.5³ = 0.875.
		Assert.Equal(0.125f, Easing.Cubic.In(0.5f), 5);
		Assert.Equal(0.875f, Easing.Cubic.Out(0.5f), 5);
		Assert.Equal(0.5f, Easing.Elastic.Out(0.05f), 4);
		// 0.5 falls in the second bounce: 7.5625·(0.5 − 1.5/2.75)² + 0.75 = 0.765625.
		Assert.Equal(0.765625f, Easing.Bounce.Out(0.5f), 5);
		// 2^(10·(0.5 − 1)) = 2⁻⁵ = 0.03125.
		Assert.Equal(0.03125f, Easing.Exponential.In(0.5f), 5);
		// With overshoot 1.70158: 0.25·(2.70158·0.5 − 1.70158) = −0.0876975, a dip below zero.
		Assert.Equal(-0.0876975f, Easing.Back.In(0.5f), 5);
	}

	[Fact]
	public void CsvTagTableReadsLooksUpAddsAndWrites()
	{
		// Header plus two rows with no final newline; lamp has only one tag.
		using (var run = new GameRun(root => Put(root, "StreamingAssets/tags.csv", "name,tag1,tag2\nchair,wood,sit\nlamp,light")))
		{
			In(run, nameof(CsvTable));
			// The saved file keeps the header and every row, adds sofa, and ends each line with a
			// newline.
			Assert.Equal("name,tag1,tag2\nchair,wood,sit\nlamp,light\nsofa,soft\n", File.ReadAllText(run.Data("StreamingAssets/tags.csv")));
			Assert.Equal("", run.Errors);
		}
	}
	static void CsvTable()
	{
		CSVReaderWriter csv = new GameObject("Tags").AddComponent<CSVReaderWriter>();
		// The name is given without its .csv extension.
		csv.fileName = "tags";
		// One frame lets the component load the table and become CSVReaderWriter.instance before
		// any lookup.
		Player.Frame();
		Assert.Same(csv, CSVReaderWriter.instance);
		// Rows count from the header at 0, so lamp is row 2; an absent name gives -1.
		Assert.Equal(2, csv.NameIndex("lamp"));
		Assert.Equal(-1, csv.NameIndex("sofa"));
		Assert.Equal(new[] { "wood", "sit" }, csv.GetObjectsTags("chair"));
		// The header row is not an object, so "name" has no tags.
		Assert.Null(csv.GetObjectsTags("name"));
		csv.AddNewObject("sofa", new System.Collections.Generic.List<string> { "soft" });
		Assert.Equal(new[] { "soft" }, csv.GetObjectsTags("sofa"));
		// Writes the table back to the file that the outer test reads.
		csv.SaveCSV();
	}

	[Fact]
	public void HelpersFindParentsChildrenVectorsAndDoubleClicks()
	{
		using (var run = new GameRun())
		{
			In(run, nameof(Helpers));
			Assert.Equal("", run.Errors);
		}
	}
	static void Helpers()
	{
		// Builds Root > Mid > Leaf > Deep, with an Image on Mid only.
		Transform root = new GameObject("Root").transform, mid = new GameObject("Mid").transform, deep = new GameObject("Deep").transform;
		mid.SetParent(root);
		new GameObject("Leaf").transform.SetParent(mid);
		deep.SetParent(mid.GetChild(0));
		UnityEngine.UI.Image image = mid.gameObject.AddComponent<UnityEngine.UI.Image>();
		Assert.Same(root, deep.TopParent());
		// The search climbs past Leaf, which has no Image, and stops at Mid.
		Assert.Same(image, deep.GetComponentInClosestParent<UnityEngine.UI.Image>());
		Assert.Null(deep.GetComponentInClosestParent<UnityEngine.UI.Text>());
		// Deep is three levels below Root, so the search goes deeper than direct children.
		Assert.Same(deep, root.FindInAllChildren("Deep"));
		Assert.Null(root.FindInAllChildren("Nowhere"));
		Assert.Equal(new Vector3(3, 4, 0), new Vector2(3, 4).XYZ());
		Assert.Equal(new Vector2(1, 2), new Vector3(1, 2, 3).XY());
		Assert.Equal(new Vector3(1, 2, 5), new Vector2(1, 2).XYSetZ(5));
		// Two presses 0.04 s apart make a double click; a second press 1.5 s after the first does not.
		var got = new System.Collections.Generic.List<bool>();
		// Each round presses, releases, waits the gap and presses again, asking DoubleClicked at
		// each press. A 1.5 s wait and an unrecorded call then separate the rounds.
		foreach (float gap in new[] { 0.02f, 1.5f })
		{
			Input.SetMouse(0, true); got.Add(InputExtensions.DoubleClicked()); Player.Frame();
			Input.SetMouse(0, false); Player.Run(gap);
			Input.SetMouse(0, true); got.Add(InputExtensions.DoubleClicked()); Player.Frame();
			Input.SetMouse(0, false); Player.Run(1.5f); InputExtensions.DoubleClicked();
		}
		// A round's first press never counts; only the second press after the 0.02 s gap does.
		Assert.Equal(new[] { false, true, false, false }, got);
	}

	[Fact]
	public void GameControlKeepsFloatsPrefixesAndReturnsToTheTitle()
	{
		using (var run = new GameRun())
		{
			// Makes a project and opens it in the editor, so GameControl exists in projectScreen.
			run.Do("click Canvas/ScrollView/ButtonHolder/NewProjectButton(Clone)");
			run.Do("click Canvas/ScrollView/ButtonHolder/ProjectButton(Clone)/EditButton");
			Assert.Contains("scene: projectScreen", run.Look());
			In(run, nameof(GameControlCalls));
			// The short wait lets the return started in the body reach the title screen.
			run.Do("wait 0.1");
			Assert.Contains("scene: titleScreen", run.Look());
			// The score saved in the body's session is gone once back at the title.
			Assert.Equal(false, In(run, nameof(SessionHasScore)));
			Assert.Equal("", run.Errors);
		}
	}
	static void GameControlCalls()
	{
		GameControl gc = GameControl.instance;
		Assert.False(gc.FloatHasKey("speed"));
		gc.SetFloat("speed", 2.5f);
		Assert.True(gc.FloatHasKey("speed"));
		Assert.Equal(2.5f, gc.GetFloat("speed"));
		// Setting an existing key overwrites its value.
		gc.SetFloat("speed", 4f);
		Assert.Equal(4f, gc.GetFloat("speed"));
		gc.ToggleCanMakeLines(false);
		Assert.False(GameControl.canMakeLines);
		gc.scriptIndex.Add("Intro");
		Assert.Equal(new[] { "Intro" }, gc.GetScriptList());
		// Digits, an underscore and more text pass; digits alone, or digits at the end, fail.
		Assert.True(gc.HasPrefix("03_scene"));
		Assert.False(gc.HasPrefix("scene_03"));
		Assert.False(gc.HasPrefix("03"));
		gc.session.Save("score", 3);
		Assert.Equal(3, gc.session.GetInt("score"));
		// Starts the return to the title that the outer test checks.
		gc.OnReturnToEditorButton();
	}
	static bool SessionHasScore() { return GameControl.instance.session.HasInt("score"); }

	[Fact]
	public void HoldersKeepParametersSoundsAndLogWhatTheyRead()
	{
		using (var run = new GameRun(root => Put(root, "StreamingAssets/note.txt", "hi")))
		{
			In(run, nameof(Holders));
			Assert.Equal("", run.Errors);
		}
	}
	static void Holders()
	{
		RequestParameters rp = new GameObject("Request").AddComponent<RequestParameters>();
		rp.loadImageControl = GameControl.instance.resources.myLoadImageControl;
		// Covers a leading "?", "%20" decoded to a space, a repeated key where the last value (8)
		// wins, and a bare key with an empty value.
		rp.SetRequestParameters("?author=Ann%20Lee&project=7&project=8&flag");
		Assert.Equal("Ann Lee", RequestParameters.GetValue("author"));
		Assert.Equal("8", RequestParameters.GetValue("project"));
		Assert.True(RequestParameters.HasKey("flag"));
		Assert.Equal("", RequestParameters.GetValue("flag"));
		Assert.False(RequestParameters.HasKey("other"));
		// Setting parameters marks the assigned loadImageControl.
		Assert.True(rp.loadImageControl.setFromRequestParameters);
		AudioClip clip = new AudioClip { name = "ding" };
		// Only AudioClips are kept, keyed by clip name; the texture is dropped.
		AllSceneProps.SetCustomSounds(new Object[] { new Texture2D(2, 2), clip });
		Assert.Same(clip, AllSceneProps.CustomSounds["ding"]);
		Assert.Single(AllSceneProps.CustomSounds);
		new GameObject("Bundle").AddComponent<AssetBundleManager>().ab = new AssetBundle { assetNames = new[] { "assets/one.png", "assets/two.png" } };
		// The folder value is a file under StreamingAssets.
		new GameObject("Streaming").AddComponent<StreamingWWW>().folder = "note.txt";
		((StringWriter)Player.Output).GetStringBuilder().Clear();
		Player.Run(0.06f);
		// The bundle's names every frame; the file's text once, when it has come.
		string log = Player.Output.ToString();
		// Three frames fit in the 0.06 s run.
		Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(log, "assets/one.png\nassets/two.png\n").Count);
		// The streamed text prints once, followed by "went".
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "hiwent\n"));
	}

	[Fact]
	public void UiBehavioursSlideGrowFillScaleAndFade()
	{
		using (var run = new GameRun())
		{
			In(run, nameof(UiBehaviours));
			Assert.Equal("", run.Errors);
		}
	}
	static void UiBehaviours()
	{
		// A panel anchored on the left closes by its own width to the left, and is remembered open by its number.
		RectTransform panel = Rect("Panel", 300, 100);
		// A zero anchorMin anchors the panel on the left.
		panel.anchorMin = Vector2.zero;
		SlideOpenClosed slide = panel.gameObject.AddComponent<SlideOpenClosed>();
		slide.startClosed = true;
		slide.prefNum = 7;
		slide.button = new GameObject("Handle").AddComponent<UnityEngine.UI.Toggle>();
		// The bar grows from 100 to 300 over a second (within the first second of the run), and back.
		RectTransform bar = Rect("Bar", 100, 20);
		ExtendAndRetract extend = bar.gameObject.AddComponent<ExtendAndRetract>();
		extend.endWidth = 300;
		extend.time = 1;
		// Fills at 2 per second up to 1, and back down to where it began.
		UnityEngine.UI.Image fill = new GameObject("Fill").AddComponent<UnityEngine.UI.Image>();
		fill.fillAmount = 0.2f;
		MaximizeViaFill maximize = fill.gameObject.AddComponent<MaximizeViaFill>();
		maximize.fillImage = fill;
		maximize.fillRate = 2;
		// The first frame closes the panel by its 300 width.
		Player.Frame();
		Assert.Equal(-300f, panel.anchoredPosition.x);
		Assert.False(slide.button.gameObject.activeSelf);
		slide.Toggle();
		extend.Extend();
		maximize.Fill();
		Player.Run(0.2f);
		// After 0.2 s the panel is somewhere between closed and open.
		Assert.InRange(panel.anchoredPosition.x, -200f, -100f);
		// 0.2 + 2·0.2 = 0.6.
		Assert.Equal(0.6f, fill.fillAmount, 3);
		Player.Run(0.3f);
		Assert.Equal(0f, panel.anchoredPosition.x, 3);
		Assert.True(slide.button.gameObject.activeSelf);
		// Halfway through the second: 100 + (300 − 100)·0.5 = 200.
		Assert.Equal(200f, bar.sizeDelta.x, 0);
		// 0.2 + 2·0.5 would be 1.2, so the fill stops at 1.
		Assert.Equal(1f, fill.fillAmount);
		// Panel number 7 was left open, so this panel ignores startClosed and stays at 0.
		SlideOpenClosed again = Rect("Panel2", 300, 100).gameObject.AddComponent<SlideOpenClosed>();
		again.startClosed = true;
		again.prefNum = 7;
		maximize.UnFill();
		Player.Run(0.6f);
		Assert.Equal(0f, again.GetComponent<RectTransform>().anchoredPosition.x);
		Assert.Equal(300f, bar.sizeDelta.x);
		// Unfilling returns to the starting 0.2, not to 0.
		Assert.Equal(0.2f, fill.fillAmount, 3);
		// Retracts from full width; 1.1 s outlasts the 1 s time, so it reaches 100.
		extend.Toggle();
		Player.Run(1.1f);
		Assert.Equal(100f, bar.sizeDelta.x);
		// Each arrow moves the scrollbar by 0.05 within 0..1.
		CustomScrollbar scroll = new GameObject("Scroll").AddComponent<CustomScrollbar>();
		scroll.scrollbar = scroll.gameObject.AddComponent<UnityEngine.UI.Scrollbar>();
		scroll.scrollbar.value = 0.5f;
		scroll.upHit();
		// 0.5 + 0.05, then two steps down give 0.45.
		Assert.Equal(0.55f, scroll.scrollbar.value, 4);
		scroll.downHit();
		scroll.downHit();
		Assert.Equal(0.45f, scroll.scrollbar.value, 4);
		scroll.scrollbar.value = 0.98f;
		scroll.upHit();
		// 0.98 + 0.05 is clamped to 1.
		Assert.Equal(1f, scroll.scrollbar.value);
		// Hovering grows the button to 1.05 in 0.06 s and fades its tip in from 0.2 s to 0.4 s; leaving undoes both.
		RectTransform hovered = Rect("Hover", 100, 100);
		hovered.position = new Vector3(500, 500, 0);
		ToolTip tip = hovered.gameObject.AddComponent<ToolTip>();
		tip.theTip = new GameObject("Tip").AddComponent<UnityEngine.UI.Text>();
		HoverButton hover = hovered.gameObject.AddComponent<HoverButton>();
		Player.Frame();
		// The tip starts hidden after the first frame.
		Assert.Equal(0f, tip.theTip.color.a);
		// (510, 490) lies inside the 100-unit button centred at (500, 500).
		Input.mousePosition = new Vector3(510, 490, 0);
		hover.OnPointerEnter(null);
		Player.Run(0.3f);
		Assert.Equal(1.05f, hovered.localScale.x, 4);
		// At 0.3 s the fade from 0.2 s to 0.4 s is half done.
		Assert.Equal(0.5f, tip.theTip.color.a, 2);
		// No exit event is sent; moving the pointer off the rect is enough to undo both.
		Input.mousePosition = Vector3.zero;
		Player.Run(0.3f);
		Assert.Equal(1f, hovered.localScale.x, 4);
		Assert.Equal(0f, tip.theTip.color.a, 2);
		// After a press the cover lets clicks through for 0.3 s.
		InputDoubleClick cover = new GameObject("Cover").AddComponent<InputDoubleClick>();
		cover.gameObject.AddComponent<UnityEngine.UI.Image>();
		cover.blockingField = new GameObject("Field").AddComponent<UnityEngine.UI.InputField>();
		Player.Frame();
		cover.pressedMe();
		Player.Run(0.2f);
		Assert.False(cover.GetComponent<UnityEngine.UI.Image>().raycastTarget);
		Player.Run(0.2f);
		Assert.True(cover.GetComponent<UnityEngine.UI.Image>().raycastTarget);
		// The node pulses between its two colours and the pointer swings between x 35 and 100 with the time.
		StartAnimationControl intro = new GameObject("Intro").AddComponent<StartAnimationControl>();
		intro.nodeImage = new GameObject("Node").AddComponent<UnityEngine.UI.Image>();
		intro.mouseImage = Rect("Mouse", 10, 10).gameObject.AddComponent<UnityEngine.UI.Image>();
		intro.fade1 = Color.black;
		intro.fade2 = Color.white;
		intro.mouseUp = Pixels(1, 1);
		intro.mouseDown = Pixels(2, 2);
		Player.Frame();
		float t = Time.time;
		// The red of a black-to-white blend follows 0.5·(1 + cos 8t).
		Assert.Equal(0.5f * (1 + Mathf.Cos(t * 8)), intro.nodeImage.color.r, 3);
		Assert.Equal(35 + 65 * 0.5f * (1 + Mathf.Cos(t * 5)), intro.mouseImage.rectTransform.anchoredPosition.x, 2);
		// The up sprite shows while sin 5t is positive.
		Assert.Same(Mathf.Sin(t * 5) > 0 ? intro.mouseUp : intro.mouseDown, intro.mouseImage.sprite);
		// The font shrinks from 24 to 12 as the text grows past 200 characters; the height follows the lines.
		RectTransform answer = Rect("Answer", 400, 50);
		UnityEngine.UI.InputField field = answer.gameObject.AddComponent<UnityEngine.UI.InputField>();
		field.textComponent = Rect("Text", 400, 50).gameObject.AddComponent<UnityEngine.UI.Text>();
		field.textComponent.transform.SetParent(answer);
		OpenResponseControl response = answer.gameObject.AddComponent<OpenResponseControl>();
		response.testText = Rect("Test", 400, 50).gameObject.AddComponent<UnityEngine.UI.Text>();
		Player.Frame();
		field.lineType = UnityEngine.UI.InputField.LineType.MultiLineNewline;
		// Three lines keep the full 24 font and set the height from the line count.
		field.text = "a\nb\nc";
		response.setHeight();
		Assert.Equal(24, field.textComponent.fontSize);
		Assert.Equal(110f, answer.sizeDelta.y);
		field.lineType = UnityEngine.UI.InputField.LineType.SingleLine;
		field.text = new string('x', 600);
		response.setHeight();
		// At 600 characters on one line the measuring text is at 18, between 24 and 12, and the
		// height stays 50.
		Assert.Equal(18, response.testText.fontSize);
		Assert.Equal(50f, answer.sizeDelta.y);
	}

	[Fact]
	public void WorldBehavioursCycleFollowFaceSliceAndAnimate()
	{
		using (var run = new GameRun(root => {
			string frame = Directory.CreateDirectory(Path.Combine(root, "Assets/Resources/Frame")).FullName;
			// Writes nine frames, 0.png to 8.png, in Resources/Frame, the name given to the sliced
			// texture below.
			for (int i = 0; i < 9; i++) File.WriteAllBytes(Path.Combine(frame, i + ".png"), System.Convert.FromBase64String(Png));
		}))
		{
			In(run, nameof(WorldBehaviours));
			Assert.Equal("", run.Errors);
		}
	}
	static void WorldBehaviours()
	{
		// Three 2-unit sprites scroll by half the target's x (10), wrapping within their 6 units; y follows by a quarter.
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(10, 8, 0);
		SpriteCycle cycle = new GameObject("Cycle").AddComponent<SpriteCycle>();
		for (int i = 0; i < 3; i++)
		{
			SpriteRenderer sr = new GameObject("Tile" + i).AddComponent<SpriteRenderer>();
			// 200 by 100 pixels is 2 by 1 units each, so the three tiles span 6 units.
			sr.sprite = Pixels(200, 100);
			sr.transform.SetParent(cycle.transform);
			cycle.spriteRenderers.Add(sr);
		}
		SpriteCycleParallax parallax = cycle.gameObject.AddComponent<SpriteCycleParallax>();
		parallax.target = target;
		parallax.factor = new Vector2(0.5f, 0.25f);
		// Follow keeps its offset from the target; Control copies its bone's place and turn.
		Follow follow = new GameObject("Follower").AddComponent<Follow>();
		follow.target = target;
		follow.offset = new Vector3(0, 1, 0);
		Anima2D.Bone2D bone = new GameObject("Bone").AddComponent<Anima2D.Bone2D>();
		bone.transform.position = new Vector3(2, 3, 0);
		bone.transform.rotation = Quaternion.Euler(0, 0, 30);
		Anima2D.Control control = new GameObject("Control").AddComponent<Anima2D.Control>();
		control.bone = bone;
		// Nine slices of the texture's sprites; at size (2, 1) edges keep their size and the middle column stretches.
		SpriteRendererSliced sliced = new GameObject("Sliced").AddComponent<SpriteRendererSliced>();
		new GameObject("Label").transform.SetParent(sliced.transform);
		sliced.texture = new Texture2D(2, 2) { name = "Frame" };
		sliced.size = new Vector2(2, 1);
		// Leftward input turns the character round and sets Forward to its size.
		CharacterMotion walker = new GameObject("Walker").AddComponent<CharacterMotion>();
		Animator animator = walker.gameObject.AddComponent<Animator>();
		// Only actions named as the animation event says run.
		AnimationActions actions = new GameObject("Actions").AddComponent<AnimationActions>();
		int jumps = 0, lands = 0;
		// The null entry must be skipped, and both "jump" entries answer a single call.
		actions.events = new[] { new AnimationAction { name = "jump" }, null, new AnimationAction { name = "land" }, new AnimationAction { name = "jump" } };
		actions.events[0].actionEvent.AddListener(() => jumps++);
		actions.events[2].actionEvent.AddListener(() => lands++);
		actions.events[3].actionEvent.AddListener(() => jumps++);
		// A two-bone quad whose lower bone rises to z 3 at 1 s and back at 2 s.
		BindPoseExample bind = new GameObject("BindPose").AddComponent<BindPoseExample>();
		// With the camera's 5 units half height on a 16:9 screen the view is 17.78 by 10 units.
		new GameObject("Camera").AddComponent<Camera>();
		SizeToScreen cover = new GameObject("Cover").AddComponent<SizeToScreen>();
		cover.mySpriteRenderer = cover.gameObject.AddComponent<SpriteRenderer>();
		cover.mySpriteRenderer.sprite = Pixels(500, 1000);
		cover.sizeItCorrectly();
		// The 500 by 1000 sprite is 5 units wide, so the x scale is 17.78 / 5 ≈ 3.556.
		Assert.Equal(10f * 16 / 9 / 5, cover.transform.localScale.x, 3);
		RectTransform back = Rect("Background", 960, 540);
		// 480 by 540 pixels is 4.8 by 5.4 units, so fitting the 960 by 540 rect gives 200 by 100.
		back.gameObject.AddComponent<SpriteRenderer>().sprite = Pixels(480, 540);
		back.gameObject.AddComponent<ScaleBackground>();
		SnapToGridMouse cursor = new GameObject("Cursor").AddComponent<SnapToGridMouse>();
		cursor.grid = new GameObject("Grid");
		foreach (string axis in new[] { "GridX", "GridY" })
		{
			Transform lines = new GameObject(axis).transform;
			lines.SetParent(cursor.grid.transform);
			for (int i = 0; i < 3; i++)
			{
				Transform line = new GameObject("Line").transform;
				line.SetParent(lines);
				// Grid lines sit at 0, 10 and 20 on each axis.
				line.position = axis == "GridX" ? new Vector3(10 * i, 0, 0) : new Vector3(0, 10 * i, 0);
			}
		}
		Input.mousePosition = new Vector3(12, 17, 0);
		UIWorldLinker marker = Rect("Marker", 10, 10).gameObject.AddComponent<UIWorldLinker>();
		marker.transform.position = new Vector3(40, 60, 0);
		marker.SaveWorldPosition();
		// Pressing the left arrow also moves the run on, so every behaviour above has updated
		// once.
		Player.Execute("key LeftArrow");
		Near(new Vector3(200, 100, 1), back.localScale);
		Near(new Vector3(12, 17, -0.21f), cursor.transform.position);
		Near(new Vector3(0.6f, 0.6f, 0.6f), marker.transform.localScale);
		cursor.Snapping(true);
		Player.Frame();
		// Snapping moves (12, 17) to the nearest lines, 10 and 20.
		Near(new Vector3(10, 20, -0.21f), cursor.transform.position);
		// Read as tiles at 0, 2 and 4: adding half of 10 gives 5, 7 and 9, and wrapping within 6
		// gives 5, 1 and 3.
		Assert.Equal(new[] { 5f, 1f, 3f }, cycle.spriteRenderers.Select(r => Mathf.Round(r.transform.localPosition.x * 1000) / 1000));
		// y follows by 8·0.25 = 2.
		Assert.Equal(2f, cycle.transform.localPosition.y);
		// The target (10, 8, 0) plus the offset (0, 1, 0).
		Near(new Vector3(10, 9, 0), follow.transform.position);
		Near(new Vector3(2, 3, 0), control.transform.position);
		Assert.Equal(30f, control.transform.eulerAngles.z, 3);
		Transform holder = sliced.transform.Find("Slices Holder");
		Assert.Equal(9, holder.childCount);
		// The object takes size as its scale, and the label's 0.5 undoes the parent's x of 2.
		Near(new Vector3(2, 1, 1), sliced.transform.localScale);
		Assert.Equal(0.5f, sliced.transform.Find("Label").localScale.x);
		// A corner keeps its own size, so its x scale halves against the parent's 2.
		Near(new Vector3(0.5f, 1f, 1f), holder.Find("Slice 0,0").localScale);
		Near(new Vector3(1.375f, 0.875f, 1f), holder.Find("Slice 1,1").localScale);
		Assert.Equal(180f, walker.transform.localEulerAngles.y, 3);
		// The key turns the walker but leaves Forward at 0.
		Assert.Equal(0f, animator.GetFloat("Forward"));
		Input.SetAxis("Horizontal", 0.5f);
		Player.Frame();
		// A positive Horizontal axis turns it back, and Forward takes the axis value 0.5.
		Assert.Equal(0f, walker.transform.localEulerAngles.y, 3);
		Assert.Equal(0.5f, animator.GetFloat("Forward"));
		actions.InvokeAnimationAction("jump");
		// The name must match case, so "Jump" runs nothing.
		actions.InvokeAnimationAction("Jump");
		Assert.Equal(2, jumps);
		Assert.Equal(0, lands);
		Transform lower = bind.transform.Find("Lower");
		// The renderer's bone order is Lower, then Upper.
		Assert.Equal(new[] { lower, bind.transform.Find("Upper") }, bind.GetComponent<SkinnedMeshRenderer>().bones);
		Assert.Equal(-5f, bind.GetComponent<SkinnedMeshRenderer>().sharedMesh.bindposes[1].MultiplyPoint3x4(Vector3.zero).y);
		Player.Run(1f);
		// After 1 s the lower bone has nearly reached z 3.
		Assert.InRange(lower.localPosition.z, 2.9f, 3f);
	}
}

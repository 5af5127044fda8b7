/*
 * Drives the game through GameRun from the title screen into the scenario runner, with one xunit
 * Fact per kind of script node. Each test writes a throwaway project with Project, whose scene
 * files are built from compact node strings parsed by Node and object specs made by Obj. It then
 * plays the project with Play, or with Run and a manual Play click. Tests act through run.Do
 * commands (click, key, type, wait) and check the printed scene tree from run.Look, the game's
 * VariableParser through Expr, and fields read by reflection. Shows is the shared check that no
 * script error was logged before any text is matched.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

// The scenario runner plays scenes of a project written under the data root, started from the title screen's Play.
public class ScenarioRunnerTests
{
	// A node: "index|type|next|key=value|...", as the scene file stores it (all values strings).
	static KeyValuePair<string, Dictionary<string, string>> Node(string spec)
	{
		// Fields are split on every '|', so a value may not hold a '|'; the first three fields are
		// fixed, e.g. "1|dialogue|2|content=Hi" gives index 1, type dialogue, next 2 and content
		// Hi.
		string[] p = spec.Split('|');
		var d = new Dictionary<string, string> { ["index"] = p[0], ["type"] = p[1], ["next"] = p[2] };
		// Each extra field splits at its first '=', so a value may hold '=' (as in the POST detail
		// "file=sent.json&json={reply}"), while a field with no '=' makes Substring throw; a later
		// key overwrites an earlier one, index, type and next included.
		foreach (string kv in p.Skip(3)) { int i = kv.IndexOf('='); d[kv.Substring(0, i)] = kv.Substring(i + 1); }
		// The key is the index text, which Project uses as the node's key in dictNodes.
		return new KeyValuePair<string, Dictionary<string, string>>(p[0], d);
	}

	// A scene object: "name:type" (type Object when left out).
	static Dictionary<string, object> Obj(string spec)
	{
		string[] p = spec.Split(':');
		// Every object starts at the origin, 100 by 50, visible, with no image, text or parent;
		// tests change single entries afterwards, as with Hero's position.
		return new Dictionary<string, object> { ["name"] = p[0], ["objectType"] = p.Length > 1 ? p[1] : "Object", ["pos"] = new { x = 0, y = 0, z = 0 },
			["size"] = new { x = 100, y = 50 }, ["visible"] = true, ["color"] = "fff", ["textcolor"] = "000", ["image"] = "", ["text"] = "", ["fontSize"] = 20, ["parentName"] = "" };
	}

	// Writes project Demo (its variables "name:Type:value") with scenes; the first scene starts it.
	static void Project(string root, string[] variables, params (string name, Dictionary<string, object>[] objects, string[] nodes)[] scenes)
	{
		string dir = Path.Combine(root, "Assets", "StreamingAssets", "NewProjectSystem", "00_Demo");
		Directory.CreateDirectory(dir);
		// Only the first three ':' parts are read, so a value holding ':' is cut short and a spec
		// with fewer parts throws; an empty value as in "name:String:" stays the empty string.
		var vars = variables.Select(v => v.Split(':')).Select(v => new { name = v[0], type = v[1], kind = "Independent", value = v[2] });
		Directory.CreateDirectory(Path.Combine(root, "Assets", "StreamingAssets", "CustomImages"));
		// Star.png is the image that the ChangeImage action names.
		File.WriteAllBytes(Path.Combine(root, "Assets", "StreamingAssets", "CustomImages", "Star.png"), System.Convert.FromBase64String(Png));
		// The first scene tuple becomes initial_scene, so the runner opens it first.
		File.WriteAllText(Path.Combine(dir, "00_Demo.json"), JsonSerializer.Serialize(new { title = "Demo", description = "", initial_scene = scenes[0].name, last_edit = "Never", published = "false", variables = vars }));
		for (int i = 0; i < scenes.Length; i++)
		{
			// A node 0 action with an empty actionName and next 1 is put before each scene's own
			// nodes, so play begins there and passes on to node 1; a scene node with index 0 or a
			// repeated index makes ToDictionary throw.
			var nodes = new[] { "0|action|1|actionName=" }.Concat(scenes[i].nodes).Select(Node).ToDictionary(kv => kv.Key, kv => kv.Value);
			var scene = new { dictNodes = nodes, scene = new { title = scenes[i].name, background = "none", furniture = scenes[i].objects }, started = false };
			// Files are numbered from 01 in argument order, e.g. 01_Main.json and 02_Second.json.
			File.WriteAllText(Path.Combine(dir, (i + 1).ToString("00") + "_" + scenes[i].name + ".json"), JsonSerializer.Serialize(scene));
		}
	}

	// Starts the game on the project (at the title screen); Play presses the project's Play button too.
	static GameRun Run(string[] variables, params (string, Dictionary<string, object>[], string[])[] scenes)
	{
		// The project is written by the callback that GameRun receives, under the root it passes
		// in.
		return new GameRun(root => Project(root, variables, scenes));
	}

	/// <summary>
	/// The output of both commands is returned together, so a test can find lines such as OpenURL
	/// that are printed while the scene starts.
	/// </summary>
	static string Click(GameRun run) { return run.Do("click Canvas/ScrollView/ButtonHolder/ProjectButton(Clone)/PlayButton") + run.Do("wait 1"); }

	static GameRun Play(string[] variables, params (string, Dictionary<string, object>[], string[])[] scenes)
	{
		GameRun run = Run(variables, scenes);
		// The one-second wait inside Click lets the first nodes run, so tests begin from the first
		// shown line.
		Click(run);
		return run;
	}

	// What the game's VariableParser makes of a text with {variables} and {Object.property} references.
	static string Expr(GameRun run, string text) { return (string)GameRun.Call(run.GameType("VariableParser"), "parseToString", text); }

	// Asserts that `look` shows each part and that no script failed, showing both otherwise.
	static string Shows(GameRun run, params string[] parts)
	{
		// Errors is checked before any part, so a logged script error fails the test with its own
		// text even when the look would match.
		string look = run.Look(), errors = run.Errors;
		Assert.True(errors == "", errors);
		// The look is returned so callers can assert further on the same snapshot, including that
		// something is absent.
		foreach (string part in parts) Assert.True(look.Contains(part), "missing " + part + "\n" + look);
		return look;
	}

	/// <summary>
	/// Shared empty variable list for projects that declare none.
	/// </summary>
	static string[] None = new string[0];
	/// <summary>
	/// Image bytes written as Star.png in every project and as Moon.png in the call-function test.
	/// </summary>
	const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";
	/// <summary>
	/// Prefix of the look line for the speaker panel's text; Box plus a text matches that text
	/// shown there in full.
	/// </summary>
	const string Box = "SceneCanvas/SpeakerPanel/SpeakerText: ";

	[Fact]
	public void DialogueTypesOutWithItsSpeakerAndAdvancesOnClickOrKey()
	{
		using (var run = Play(None, ("Main", new[] { Obj("Hero"), Obj("Sign:Text") }, new[] {
			"1|dialogue|2|content=Hello there, traveller|owner=Hero", "2|dialogue|3|content=Welcome|owner=Sign",
			"3|dialogue|4|content=Third line", "4|dialogue|-1|content=Last line" })))
		{
			Assert.Contains(Box + "Hello there, traveller", run.Look());
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 1");
			// Node 2's owner Sign is a Text object, so its line appears in Sign's own Text child
			// instead of the speaker panel.
			Assert.Contains("SceneCanvas/SceneHolder/Sign/Text: Welcome", run.Look());
			run.Do("click SceneCanvas/ScreenClick");
			// No wait follows this click, so node 3 is still typing out and the look holds a
			// closing colour tag after the typed part.
			Assert.Contains("line</color>", run.Look());
			// Space brings the whole of the line being typed into the panel without a wait.
			run.Do("key Space");
			Assert.Contains(Box + "Third line", run.Look());
			// Return advances to node 4 as a screen click would.
			run.Do("key Return");
			run.Do("wait 1");
			Assert.Contains(Box + "Last line", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	/// <summary>
	/// Look path of the choice buttons; with several buttons the look adds [0], [1] and so on, with
	/// a single one it has no index.
	/// </summary>
	const string Choice = "SceneCanvas/ChoiceLayout/ChoiceButton(Clone)";

	[Fact]
	public void ChoicesOfEachTypeDecideTheBranch()
	{
		// Choice entries are joined by ~-~ and their fields by ~~, in the order next node, text, a
		// True/False flag, an object name (none for no object) and a condition.
		using (var run = Play(new[] { "name:String:", "score:Int:3" }, ("Main", new[] { Obj("Chest") }, new[] {
			"1|dialogue|6|content=Pick one", "6|choice|-1|choiceType=simple|prompted=False|choices=1~~Again~~True~~none~~true~-~2~~Go on~~False~~none~~true~-~",
			"2|choice|-1|choiceType=advanced|prompted=False|choices=-1~~Rich~~False~~none~~{score} > 5~-~3~~Poor~~False~~none~~{score} < 5~-~",
			"3|choice|-1|choiceType=object|prompted=True|content=Open it?|choices=4~~Open~~False~~Chest~~true~-~",
			"4|choice|5|choiceType=open_response|choices=|prompted=True|content=Your name?|variable=name",
			"5|dialogue|-1|content=Hi {name}" })))
		{
			Shows(run, Box + "Pick one");
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 2");
			Shows(run, Choice + "[0]/Text: Again", Choice + "[1]/Text: Go on");
			run.Do("click " + Choice + "[0]");
			run.Do("wait 2");
			// Again carries the flag True, and taking it leads back to node 1 with no buttons
			// left.
			Assert.DoesNotContain(Choice, Shows(run, Box + "Pick one"));
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 2");
			string look = run.Look();
			Assert.Contains(Choice + "/Text: Go on", look);
			// On this second pass through node 6 Again is left out, so a choice flagged True is
			// offered only until it is taken.
			Assert.DoesNotContain("Again", look);
			run.Do("click " + Choice);
			run.Do("wait 2");
			look = run.Look();
			// With score 3, {score} < 5 holds and {score} > 5 does not, so only Poor is offered.
			Assert.Contains(Choice + "/Text: Poor", look);
			Assert.DoesNotContain("Rich", look);
			run.Do("click " + Choice);
			run.Do("wait 2");
			// An object choice puts its text on the Chest object, and a click on Chest takes it.
			Assert.Contains("SceneCanvas/SceneHolder/Chest/ObjectChoiceText(Clone): Open", run.Look());
			run.Do("click SceneCanvas/SceneHolder/Chest");
			run.Do("wait 2");
			Assert.Contains(Box + "Your name?", run.Look());
			// The typed answer goes into the variable name, which node 5 reads, and the input
			// field leaves the look.
			run.Do("type SceneCanvas/OpenResponse/InputField Ann");
			run.Do("wait 2");
			look = run.Look();
			Assert.Contains(Box + "Hi Ann", look);
			Assert.DoesNotContain("OpenResponse", look);
			Assert.Equal("", run.Errors);
		}
	}

	// A key event that takes focus shows a help line, then leads back to the node it interrupted.
	const string Help = "10|event|11|eventType=KeyPressed|eventDetails=h";

	[Fact]
	public void AChoiceInterruptedByAFocusEventIsOfferedAgain()
	{
		using (var run = Play(None, ("Main", new Dictionary<string, object>[0], new[] { Help, "11|dialogue|1|content=Help line",
			"1|choice|-1|choiceType=simple|prompted=True|content=Pick a path|choices=2~~North~~False~~none~~true~-~3~~South~~False~~none~~true~-~",
			"2|dialogue|-1|content=Went north", "3|dialogue|-1|content=Went south" })))
		{
			run.Do("wait 2");
			// Help's KeyPressed event takes focus while node 1's choice is offered; the buttons go
			// away until the help line is clicked past, then node 1 is shown afresh with its
			// prompt and both buttons.
			Shows(run, Choice + "[1]/Text: South");
			run.Do("key H");
			run.Do("wait 1");
			Assert.DoesNotContain(Choice, Shows(run, Box + "Help line"));
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 2");
			Shows(run, Box + "Pick a path", Choice + "[0]/Text: North", Choice + "[1]/Text: South");
			run.Do("click SceneCanvas/ScreenClick");
			// A click on South still decides the branch after the interruption.
			run.Do("click " + Choice + "[1]");
			run.Do("wait 1");
			Shows(run, Box + "Went south");
		}
	}

	[Fact]
	public void AnOpenResponseInterruptedByAFocusEventTakesTheAnswer()
	{
		// The help line interrupts an open response instead of a choice; afterwards the prompt
		// returns, and the typed answer still lands in nick and reaches node 2.
		using (var run = Play(new[] { "nick:String:" }, ("Main", new Dictionary<string, object>[0], new[] { Help, "11|dialogue|1|content=Help line",
			"1|choice|2|choiceType=open_response|choices=|prompted=True|content=Nickname?|variable=nick", "2|dialogue|-1|content=Hi {nick}" })))
		{
			run.Do("wait 1");
			run.Do("key H");
			run.Do("wait 1");
			Shows(run, Box + "Help line");
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 1");
			Shows(run, Box + "Nickname?");
			run.Do("type SceneCanvas/OpenResponse/InputField Ann");
			run.Do("wait 1");
			Shows(run, Box + "Hi Ann");
		}
	}

	// Before its object-click event is armed, the object takes no clicks: a click on it reaches the screen click beneath.
	[Fact]
	public void AClickOnAnObjectBeforeItsEventIsArmedIsAScreenClick()
	{
		var hero = Obj("Hero");
		hero["pos"] = new { x = -300, y = 150, z = 0 };
		using (var run = Play(None, ("Main", new[] { hero }, new[] {
			"1|dialogue|2|content=Waiting", "2|callfunction|3|functionType=ActivateEvent|functionDetail=poke", "3|dialogue|-1|content=Armed",
			"10|event|11|eventType=ObjectClick|eventDetails=Hero|startsActive=False|customEventName=poke", "11|dialogue|-1|content=Hero clicked" })))
		{
			// The event starts inactive, so this click acts as a screen click and moves from
			// Waiting through the ActivateEvent node to Armed.
			run.Do("click SceneCanvas/SceneHolder/Hero");
			run.Do("wait 1");
			Shows(run, Box + "Armed");
			// Now armed, the same click fires the ObjectClick event and jumps to node 11.
			run.Do("click SceneCanvas/SceneHolder/Hero");
			run.Do("wait 1");
			Shows(run, Box + "Hero clicked");
		}
	}

	[Fact]
	public void ActionsOfEachKindAdvanceByTheirMode()
	{
		const string A = "|action|";
		using (var run = Play(None, ("Main", new[] { Obj("Hero"), Obj("Sign:Text"), Obj("Bar:Meter"), Obj("Btn:Button"), Obj("Panel:Panel") }, new[] {
			"1" + A + "2|actionTarget=Hero|actionName=MoveTo|action_x-position=100|action_y-position=50|action_time=0|action_easing=linear|advance_mode=Instantly",
			"2" + A + "3|actionTarget=Hero|actionName=ChangeSize|action_width=200|action_height=80|action_time=0.5|action_easing=linear|advance_mode=WhenCompleted",
			"3" + A + "4|actionTarget=Hero|actionName=RotateTo|action_angle=90|action_time=0|action_easing=linear|advance_mode=AfterTime_1",
			"4" + A + "5|actionTarget=Hero|actionName=Flip|action_horizontal=true|action_vertical=false|advance_mode=OnClick",
			"5" + A + "6|actionTarget=Hero|actionName=MoveBy|action_x-difference=10|action_y-difference=-10|action_time=0.2|action_easing=ease_out_bounce",
			"6" + A + "7|actionTarget=Hero|actionName=ChangeScaleBy|action_widthchange=0.5|action_heightchange=0.5|action_time=0|action_easing=linear",
			"7" + A + "8|actionTarget=Hero|actionName=RotateBy|action_angle=45|action_time=0.2|action_easing=linear",
			"8" + A + "9|actionTarget=Hero|actionName=ChangeImage|action_image-name=Star",
			"9" + A + "10|actionTarget=Sign|actionName=TypeText|action_text=Typed|action_type-speed=10",
			"10" + A + "11|actionTarget=Sign|actionName=ChangeFont|action_font-size=30",
			"11" + A + "12|actionTarget=Sign|actionName=ChangeTextColor|action_text-color=f00",
			"12" + A + "13|actionTarget=Panel|actionName=ChangeColor|action_color=00f",
			"13" + A + "14|actionTarget=Bar|actionName=ChangeValue|action_value=80|action_time=0.3|action_easing=linear",
			"14" + A + "15|actionTarget=Btn|actionName=Visibility|action_hidden=true",
			"15" + A + "16|actionTarget=Hero|actionName=ZOrder|action_z-order=move_to_front",
			"16" + A + "17|actionTarget=Btn|actionName=ChangeParent|action_parent-name=Panel",
			"17" + A + "18|actionTarget=Sign|actionName=TypeText|action_type-speed=10|advance_mode=WhenCompleted", "18|dialogue|-1|content=done" })))
		{
			// Play's one-second wait is over: MoveTo ran instantly, ChangeSize's 0.5 s has ended,
			// and RotateTo with time 0 has already set 90, while AfterTime_1 still holds node 3.
			const string Hero = "{Hero.posx},{Hero.posy} {Hero.width}x{Hero.height} {Hero.rotation}";
			Assert.Equal("100,50 200x80 90", Expr(run, Hero));
			run.Do("wait 1");
			// A second later node 4 has flipped Hero horizontally, which reads as a width of -200;
			// its OnClick mode then holds the chain, so one more second changes nothing.
			Assert.Equal("100,50 -200x80 90", Expr(run, Hero));
			run.Do("wait 1");
			Assert.Equal("100,50 -200x80 90", Expr(run, Hero));
			// The click releases node 4; nodes 5 to 16 have no advance_mode, and the chain reaches
			// node 18 within the two-second wait.
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 2");
			// Node 17's TypeText has no action_text, and Sign still shows the Typed text from node
			// 9.
			Shows(run, Box + "done", "SceneCanvas/SceneHolder/Sign/Text: Typed");
			// MoveBy 10,-10 gives 110,40; ChangeScaleBy 0.5 halves -200x80 to -100x40; RotateBy 45
			// turns 90 into 135; the image name is Star.
			Assert.Equal("110,40 -100x40 135 Star", Expr(run, Hero + " {Hero.image}"));
			// The short colours f00 and 00f come back as FF0000 and 0000FF; Btn, hidden by
			// Visibility, reads False, and its parent is now Panel.
			Assert.Equal("30 FF0000 0000FF 80 False Panel", Expr(run, "{Sign.fontsize} {Sign.textcolor} {Panel.color} {Bar.value} {Btn.visible} {Btn.parent}"));
			// sceneObjects begins with a Background object although the scene lists none, and
			// ZOrder move_to_front has put Hero last.
			string[] order = ((System.Collections.IList)run.Get(run.Instance("SceneSaveLoadInstance"), "sceneObjects")).Cast<object>().Select(o => o.ToString()).ToArray();
			Assert.StartsWith("Background", order[0]);
			Assert.StartsWith("Hero", order.Last());
		}
	}

	// A timed RotateTo starts from the angle last set, even a negative one; a RotateBy turns by its own angle.
	[Fact]
	public void TimedRotationsTakeTheTurnTheyAreGiven()
	{
		// Even indexes make a one-second linear turn that must complete, odd ones set the angle at
		// once; the nodes are RotateTo -10 at once, RotateTo 0 over a second, RotateTo -20 at once
		// and RotateBy 30 over a second.
		System.Func<int, string, string, string> rotate = (i, kind, angle) => i + "|action|" + (i + 1) + "|actionTarget=Hero|actionName=Rotate" + kind + "|action_angle=" + angle +
			(i % 2 == 0 ? "|action_time=1|action_easing=linear|advance_mode=WhenCompleted" : "|action_time=0|advance_mode=Instantly");
		using (var run = Run(None, ("Main", new[] { Obj("Hero") }, new[] { rotate(1, "To", "-10"), rotate(2, "To", "0"), rotate(3, "To", "-20"), rotate(4, "By", "30"),
			"5|dialogue|-1|content=done" })))
		{
			// The button is clicked without Click's wait, so sampling starts as the scene begins.
			run.Do("click Canvas/ScrollView/ButtonHolder/ProjectButton(Clone)/PlayButton");
			for (int i = 0; i < 25; i++)
			{
				float angle = float.Parse(Expr(run, "{Hero.rotation}"), System.Globalization.CultureInfo.InvariantCulture);
				// -10 and -20 read as 350 and 340; staying within 339.9 to 360 or 0 to 10.1 for
				// all 2.5 sampled seconds means -10 to 0 turned up by 10 and the RotateBy went
				// from 340 by +30 to 10, never the long way round.
				Assert.True(angle >= 339.9f || angle <= 10.1f, angle + " at step " + i);
				run.Do("wait 0.1");
			}
			Shows(run, Box + "done");
			Assert.Equal("10", Expr(run, "{Hero.rotation}"));
		}
	}

	[Fact]
	public void VariablesAndIfBranchesFollowTheirExpressions()
	{
		// Nodes 1 to 4 set score to 2*3+1 = 7, Hero's posx to (7-2)*10 = 50, word to "hi there"
		// and flag to 7 >= 7, which is True.
		using (var run = Play(new[] { "score:Int:2", "word:String:hi", "flag:Boolean:false" }, ("Main", new[] { Obj("Hero") }, new[] {
			"1|variable|2|owner={score}|newValue={score} * 3 + 1", "2|variable|3|owner={Hero.posx}|newValue=({score} - 2) * 10",
			"3|variable|4|owner={word}|newValue={word} there", "4|variable|5|owner={flag}|newValue={score} >= 7",
			"5|if|-1|choices=-1~~{score} < 5~-~6~~{word} == HI THERE~-~-1~~true~-~",
			"6|dialogue|7|content={nope} {score} {Hero.posx} {word} {flag}",
			"7|if|-1|isRandom=True|choices=8~~false~-~9~~false~-~", "8|dialogue|-1|content=heads", "9|dialogue|-1|content=tails" })))
		{
			// The first if condition, 7 < 5, fails and the second matches "hi there" against HI
			// THERE, so node 6 runs; the unknown {nope} is left as written.
			Shows(run, Box + "{nope} 7 50 hi there True");
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 1");
			string look = Shows(run);
			// With isRandom the branch goes to heads or tails although both conditions read false.
			Assert.True(look.Contains(Box + "heads") || look.Contains(Box + "tails"), look);
		}
	}

	[Fact]
	public void EventsFireOnKeysTimeAndClicksWithOrWithoutFocus()
	{
		// The KeyUp event for d starts inactive under the name up and is armed by node 2's
		// ActivateEvent; the KeyHeld and TimePassed events take no focus, so they run alongside
		// the shown dialogue.
		using (var run = Play(new[] { "ticks:Int:0" }, ("Main", new[] { Obj("Hero") }, new[] {
			"1|dialogue|2|content=Waiting", "2|callfunction|3|functionType=ActivateEvent|functionDetail=up", "3|dialogue|-1|content=Armed",
			"10|event|11|eventType=KeyPressed|eventDetails=a", "11|dialogue|-1|content=A pressed",
			"12|event|13|eventType=KeyHeld|eventDetails=s|takesFocus=False",
			"13|action|-1|actionTarget=Hero|actionName=MoveBy|action_x-difference=1|action_y-difference=0|action_time=0|advance_mode=Instantly",
			"14|event|15|eventType=KeyUp|eventDetails=d|startsActive=False|customEventName=up", "15|dialogue|-1|content=D released",
			"16|event|17|eventType=TimePassed|eventDetails=0.5|takesFocus=False", "17|variable|-1|owner={ticks}|newValue={ticks} + 1",
			"18|event|19|eventType=ObjectClick|eventDetails=Hero", "19|dialogue|-1|content=Hero clicked" })))
		{
			// d is released before the event is armed, so nothing fires and Waiting stays.
			run.Do("key D");
			Shows(run, Box + "Waiting");
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 1");
			Shows(run, Box + "Armed");
			run.Do("key D");
			run.Do("wait 1");
			Shows(run, Box + "D released");
			run.Do("key A");
			run.Do("wait 1");
			Shows(run, Box + "A pressed");
			run.Do("key S");
			// The key command leaves Hero's posx at 1, which is one MoveBy step.
			Assert.Equal("1", Expr(run, "{Hero.posx}"));
			run.Do("click SceneCanvas/SceneHolder/Hero");
			run.Do("wait 1");
			Shows(run, Box + "Hero clicked");
			// ticks counts each half second without focus; several seconds of waits have passed,
			// and 8 leaves slack for timing.
			Assert.True(int.Parse(Expr(run, "{ticks}")) >= 8, Expr(run, "{ticks}"));
		}
	}

	/// <summary>
	/// Reads a public static field of a game type by reflection.
	/// </summary>
	static object Static(GameRun run, string type, string field) { return run.GameType(type).GetField(field).GetValue(null); }

	[Fact]
	public void CallFunctionsJumpToggleEventsCallApisWriteLinkAndReload()
	{
		// Files that the AssetServer serves: hello answers the GET, and Moon.png answers the image
		// reload.
		string served = Path.Combine(Path.GetTempPath(), "served-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(served);
		File.WriteAllText(Path.Combine(served, "hello"), "world");
		File.WriteAllBytes(Path.Combine(served, "Moon.png"), System.Convert.FromBase64String(Png));
		const string C = "|callfunction|";
		// Node 1 has no functionType, and its functionDetail greet leads to customfunction node
		// 20, so node 2 is never reached; node 21 then turns off the boom event before the GET,
		// POST, text-box, link and image nodes run, and node 27 shows the reply.
		using (var server = AssetServer.Start(served, 0))
		using (var run = Run(new[] { "reply:String:" }, ("Main", new[] { Obj("Hero") }, new[] {
			"1" + C + "2|functionDetail=greet", "2|dialogue|-1|content=not reached",
			"20|customfunction|21|functionName=greet", "21" + C + "22|functionType=DeactivateEvent|functionDetail=boom",
			"22" + C + "23|functionType=CallAPI_GET|functionDetail=http://api.example/hello|functionDetail2=reply",
			"23" + C + "24|functionType=CallAPI_POST|functionDetail=http://api.example/post|functionDetail2=file=sent.json&json={reply}",
			"24" + C + "25|functionType=WriteToTextBox|functionDetail=Line one", "25" + C + "26|functionType=LinkToURL|functionDetail=page.html",
			"26" + C + "27|functionType=ReloadImageFromServer|functionDetail=http://art.example/Moon.png", "27|dialogue|-1|content=Got {reply}",
			"30|event|31|eventType=KeyPressed|eventDetails=b|customEventName=boom", "31|dialogue|-1|content=Boom",
			"32|event|24|eventType=KeyPressed|eventDetails=p" })))
		{
			// HostMap points both example hosts at the local server, and it is set before Click so
			// the chain's requests use it.
			run.GameType("UnityEngine.WWW").GetField("HostMap").SetValue(null, "api.example=" + server.Url + ";art.example=" + server.Url);
			// With PELLANIX_DAY unset, LinkToURL prints the page name as given.
			Assert.Contains("OpenURL: page.html", Click(run));
			Shows(run, Box + "Got world");
			// The POST detail file=sent.json&json={reply} lands as uploads/sent.json, holding the
			// GET reply.
			Assert.Equal("world", File.ReadAllText(Path.Combine(served, "uploads", "sent.json")));
			// Without PELLANIX_DAY, WriteToTextBox writes no foromid_24.txt.
			Assert.False(File.Exists(run.Data("foromid_24.txt")));
			object resources = run.Get(run.Instance("GameControl"), "resources");
			Assert.Equal("(1.0, 1.0)", resources.GetType().GetMethod("GetImageResolution").Invoke(resources, new object[] { "Moon" }).ToString());
			// Node 21 deactivated boom, so B brings no Boom line.
			run.Do("key B");
			Shows(run, Box + "Got world");
			object control = run.Instance("ScriptorSceneControl");
			// PELLANIX_DAY is set on the live control, and Moon.png is replaced with a 40 by 10
			// image before the P event runs the chain again from node 24.
			control.GetType().GetField("PELLANIX_DAY").SetValue(control, true);
			File.WriteAllBytes(Path.Combine(served, "Moon.png"), DownloadTests.Png(40, 10));
			// With the field set, LinkToURL opens the page under the data folder, and
			// WriteToTextBox writes its text to foromid_24.txt.
			Assert.Contains("OpenURL: " + run.Data("page.html"), run.Do("key P") + run.Do("wait 1"));
			Assert.Equal("Line one", File.ReadAllText(run.Data("foromid_24.txt")));
			// The reload fetched the new Moon.png, so the resolution follows it.
			Assert.Equal("(40.0, 10.0)", resources.GetType().GetMethod("GetImageResolution").Invoke(resources, new object[] { "Moon" }).ToString());
			Shows(run, Box + "Got world");
		}
		Directory.Delete(served, true);
	}

	[Fact]
	public void EndGoesToTheNextSceneWithItsTransitionOrShowsTheGameEnd()
	{
		// Main's end names Second and a transition text, while Second's end has neither.
		using (var run = Play(None, ("Main", new Dictionary<string, object>[0], new[] { "1|dialogue|2|content=First scene", "2|end|-1|nextScript=Second|transitionText=Chapter Two" }),
			("Second", new Dictionary<string, object>[0], new[] { "1|dialogue|2|content=Second scene", "2|end|-1" })))
		{
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 1.5");
			// 1.5 seconds after the click the game is still in the ScenarioRunner scene, with the
			// transition's lead-in text up; three seconds later Second is playing.
			Shows(run, "scene: ScenarioRunner", "GameControl/Transition/LeadInText: Chapter Two");
			run.Do("wait 3");
			Shows(run, Box + "Second scene");
			Assert.Equal("Second", run.Get(run.Instance("GameControl"), "sceneName"));
			run.Do("click SceneCanvas/ScreenClick");
			// An end with no nextScript shows the game end panel instead.
			Shows(run, "SceneCanvas/GameEnd/Text: The End");
		}
	}

	[Fact]
	public void PlayingToTheEndWithDataOnPostsTheSessionRecord()
	{
		string served = Path.Combine(Path.GetTempPath(), "served-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(served);
		using (var server = AssetServer.Start(served, 0))
		using (var run = Run(new[] { "score:Int:0" }, ("Main", new Dictionary<string, object>[0], new[] { "1|dialogue|2|content=Ready",
			"2|variable|3|owner={score}|newValue=5", "3|end|-1" })))
		{
			// Only the analytics host is mapped, to the local server, which stores uploads.
			run.GameType("UnityEngine.WWW").GetField("HostMap").SetValue(null, "analytics.example=" + server.Url);
			// The session id is read before play so the uploaded file name can be matched.
			string session = (string)run.Get(run.Get(run.Instance("GameControl"), "analyticsData"), "session_id");
			Click(run);
			// Data collection is switched on after the scene starts; the next click runs the
			// variable and end nodes.
			run.Do("click SceneCanvas/SharedNav/TopBar/DataToggle");
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 1");
			string file = Directory.GetFiles(Path.Combine(served, "uploads")).Single();
			// The upload is named default__Demo__ followed by the session id.
			Assert.EndsWith("default__Demo__" + session + ".json", file);
			using (JsonDocument record = JsonDocument.Parse(File.ReadAllText(file)))
			{
				Assert.Equal("Main", record.RootElement.GetProperty("scenes")[0].GetProperty("scene_name").GetString());
				// The 5 set by node 2 is recorded as the string "5", both per scene and in the
				// final values; was_completed is 1 because the end node was reached.
				Assert.Contains("\"5\"", record.RootElement.GetProperty("scenes")[0].GetProperty("variables_set").ToString());
				Assert.Contains("\"5\"", record.RootElement.GetProperty("variable_values").ToString());
				Assert.Equal(1, record.RootElement.GetProperty("was_completed").GetInt32());
			}
		}
		Directory.Delete(served, true);
	}

	[Fact]
	public void DataToggleAndNavBarLeaveTheRunner()
	{
		using (var run = Play(None, ("Main", new Dictionary<string, object>[0], new[] { "1|dialogue|-1|content=Hello" })))
		{
			run.Do("click SceneCanvas/SharedNav/TopBar/DataToggle");
			// Each click on the toggle flips the static collectingDataOn.
			Assert.True((bool)Static(run, "GameControl", "collectingDataOn"));
			run.Do("click SceneCanvas/SharedNav/TopBar/DataToggle");
			Assert.False((bool)Static(run, "GameControl", "collectingDataOn"));
			Assert.NotNull(run.Instance("ScriptorSceneControl"));
			run.Do("click SceneCanvas/SharedNav/TopBar/ProjectButton");
			Shows(run, "scene: projectScreen");
			// Leaving through the nav bar loads projectScreen, and no ScriptorSceneControl
			// instance remains.
			Assert.Null(run.Instance("ScriptorSceneControl"));
		}
	}

	[Fact]
	public void SoundsPlayAndStopAndAWhenCompletedSoundWaitsForItsClip()
	{
		const string S = "|sound|";
		// Three channels start, the background theme, loop1 and a one-shot Chime, and the one-shot
		// node holds back node 4's dialogue.
		using (var run = Run(None, ("Main", new Dictionary<string, object>[0], new[] {
			"1" + S + "2|action=play_background|clipName=Theme|volume=1", "2" + S + "3|action=play_loop1|clipName=Rain|volume=0.5",
			"3" + S + "4|action=play_sound|clipName=Chime|volume=1", "4|dialogue|5|content=After the sound",
			"5" + S + "6|action=stop_background", "6" + S + "7|action=stop_loop1", "7|dialogue|-1|content=Stopped" })))
		{
			object sound = run.Get(run.Instance("GameControl"), "sound");
			// Reads isPlaying from the named field of the game's sound object.
			System.Func<string, bool> playing = source => { object a = run.Get(sound, source); return (bool)a.GetType().GetProperty("isPlaying").GetValue(a); };
			run.Do("click Canvas/ScrollView/ButtonHolder/ProjectButton(Clone)/PlayButton");
			run.Do("wait 0.5");
			// Half a second in, all three sources play and the line after the one-shot is not yet
			// shown.
			Assert.True(playing("themeSong") && playing("loop1") && playing("oneShots"));
			Assert.DoesNotContain("After the sound", Shows(run));
			run.Do("wait 1.5");
			// By two seconds the clip is over and node 4's line is up.
			Shows(run, Box + "After the sound");
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 1");
			Shows(run, Box + "Stopped");
			// The stop nodes reached after the click leave both the theme and loop1 silent.
			Assert.False(playing("themeSong") || playing("loop1"));
		}
	}
}

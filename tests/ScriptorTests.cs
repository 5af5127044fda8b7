/*
 * Runs the script editor inside a live game and checks it through xunit facts. Each fact uses Open
 * to write a one-project workspace whose first scene holds the given nodes, then opens the run in
 * the scriptor scene. It then sends input commands through Do. Results are read back from three
 * places: the whitespace-stripped saved JSON (Saved), the text dump of the displayed hierarchy
 * (run.Look), and the live StickerManager objects (Stickers, Find). Most facts finish by asserting
 * that run.Errors is empty, and `using` disposes each run.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// The script editor (scene "scriptor") on the scene "Scene" of the only project "Proj" (variable score = 3;
// a second scene "Other"). The scene files save the view as it starts, so a sticker's top centre is on screen
// at its node's position.
public class ScriptorTests
{
	/// <summary>
	/// Hierarchy prefix under which sticker objects sit; a sticker's title such as "Dialogue" or
	/// "Start" is appended, with [n] picking among siblings of the same name.
	/// </summary>
	const string H = "Canvas/MoveTransform/StickerHolder/";
	/// <summary>
	/// The only furniture object placed in each scene, named Box. Dropdowns that pick an object
	/// target have this as their choice, which is why the saved pairs below name "Box".
	/// </summary>
	const string Box = "{\"name\":\"Box\",\"pos\":{\"x\":0,\"y\":0,\"z\":0},\"size\":{\"x\":100,\"y\":100},\"rotation\":0,\"visible\":true,\"locked\":false," +
		"\"color\":\"fff\",\"textcolor\":\"000\",\"image\":\"Chair\",\"value\":0,\"text\":\"\",\"fontSize\":20,\"objectType\":\"Object\",\"parentName\":\"\"}";

	/// <summary>
	/// Builds one entry of the scene's node map, keyed by index, with every number written as a
	/// string. `more` is pasted straight after posY, so it must begin with a comma. For example,
	/// Node(3,"end",800,300) gives "3":{"type":"end","index":"3","posX":"800","posY":"300"}.
	/// </summary>
	static string Node(int index, string type, int x, int y, string more = "")
	{
		return "\"" + index + "\":{\"type\":\"" + type + "\",\"index\":\"" + index + "\",\"posX\":\"" + x + "\",\"posY\":\"" + y + "\"" + more + "}";
	}

	/// <summary>
	/// Wraps the node entries in braces for GameRun.Scene, then swaps the empty furniture array for
	/// one holding Box and adds scriptorParamSet. The swap matches the exact text "\"furniture\":
	/// []" including its space; if that text differs, Replace leaves the file unchanged without any
	/// error.
	/// </summary>
	static string SceneFile(string title, params string[] nodes)
	{
		return GameRun.Scene(title, "{" + string.Join(",", nodes) + "}").Replace("\"furniture\": []", "\"furniture\": [" + Box + "], \"scriptorParamSet\": true");
	}

	/// <summary>
	/// Writes project 00_Proj ("Proj", start scene "Scene", one Int variable score = 3) with
	/// 01_Scene built from the caller's nodes. It also writes 02_Other, whose dialogue uses {score}
	/// so renames can be seen across scenes. The run starts in the "scriptor" scene.
	/// </summary>
	static GameRun Open(params string[] nodes)
	{
		return new GameRun(root => {
			GameRun.WriteProject(root, "00_Proj", "Proj", "Scene", "{\"name\":\"score\",\"value\":\"3\",\"type\":\"Int\",\"kind\":\"Independent\"}",
				"01_Scene", SceneFile("Scene", nodes), "02_Other", SceneFile("Other", Node(0, "action", 0, 0), Node(1, "dialogue", 0, 0, ",\"content\":\"Other {score}\"")));
		}, "scriptor");
	}

	// A saved file without its white space.
	static string Saved(GameRun run, string file = "01_Scene")
	{
		// Strips every whitespace character, including spaces inside values, so typed "Hi there"
		// is checked as "Hithere". The file is reread on each call, so the result shows only what
		// has reached disk.
		return Regex.Replace(File.ReadAllText(run.Data("StreamingAssets/NewProjectSystem/00_Proj/" + file + ".json")), @"\s", "");
	}
	/// <summary>
	/// Tests assert Null on this result for paths they expect to be absent.
	/// </summary>
	static dynamic Find(GameRun run, string path) { return GameRun.Call(run.Player, "Find", path); }
	/// <summary>
	/// The tests index this list in creation order, with [0] being the Start sticker.
	/// </summary>
	static dynamic Stickers(GameRun run) { return run.Get(run.Instance("StickerManager"), "stickers"); }
	// A connector's blue: 0 when it is linked (yellow), 1 when empty (white).
	static string Blues(GameRun run, params string[] nodes) { return string.Join(",", Array.ConvertAll(nodes, n => (string)(Find(run, H + n).GetComponent(run.GameType("UnityEngine.UI.Image")).color.b + ""))); }
	/// <summary>
	/// Runs each command string in order; every string is a verb (click, type, choose, press,
	/// mouse, mouseup, hold, release, key, wait, scroll, rightclick) followed by a path or value.
	/// </summary>
	static void Do(GameRun run, params string[] commands) { foreach (string c in commands) run.Do(c); }

	/// <summary>
	/// Counts only active children, so a line that is hidden rather than destroyed does not count.
	/// </summary>
	static int Lines(GameRun run)
	{
		int n = 0;
		foreach (dynamic t in Find(run, "Canvas/MoveTransform/LineHolder").transform) if (t.gameObject.activeSelf) n++;
		return n;
	}

	/// <summary>
	/// Chain: start → dialogue → choice. The choice's "Yes" option targets node 3 and "No" targets
	/// -1. That makes three links, and the -1 option draws no line.
	/// </summary>
	[Fact]
	public void OpensAScriptWithItsStickersAndTheLinesBetweenThem()
	{
		using (var run = Open(Node(0, "action", 200, 650, ",\"next\":\"1\""), Node(1, "dialogue", 500, 650, ",\"next\":\"2\",\"content\":\"Hello {score}\""),
			Node(2, "choice", 800, 650, ",\"choices\":\"3~~Yes~~False~~~~true~-~-1~~No~~False~~~~true~-~\""), Node(3, "end", 800, 300)))
		{
			// Look is taken once and searched for each expected sticker text.
			string look = run.Look();
			Assert.Contains(H + "Start/Content/Text(Clone): The scene begins here.", look);
			Assert.Contains(H + "Dialogue/Content/InputField(Clone): input: Hello {score}", look);
			Assert.Contains(H + "Player Choice/Content/InputField(Clone)[0]: input: Yes", look);
			Assert.Contains(H + "Player Choice/Content/InputField(Clone)[1]: input: No", look);
			Assert.Contains(H + "End Scene/TopBar/Title: End Scene", look);
			Assert.Equal(3, Lines(run));
			// A linked Start output shows no StartAnimation; the next fact checks that an unlinked
			// one does.
			Assert.Null(Find(run, H + "Start/OutputNode/StartAnimation(Clone)"));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void AddsEachKindFromThePopupAndFromALineReleasedOnTheCanvas()
	{
		// With a single unlinked start node, its output shows the StartAnimation hint until other
		// stickers are added.
		using (var run = Open(Node(0, "action", 200, 650)))
		{
			Assert.NotNull(Find(run, H + "Start/OutputNode/StartAnimation(Clone)"));
			// A right click on the background opens the sticker popup; each later round reaches it
			// through two background clicks before picking the kind's button.
			Do(run, "wait 0.5", "rightclick Canvas/Background", "click Canvas/PopupSticker/DialogueButton");
			foreach (string kind in new[] { "Action", "Choice", "If", "Variable", "Sound", "End", "Event", "CustomFunction", "CallFunction" })
				Do(run, "wait 0.5", "click Canvas/Background", "click Canvas/Background", "click Canvas/PopupSticker/" + kind + "Button");
			string look = run.Look();
			// Titles differ from the button names, for example If → "Branch", Variable → "Set
			// Variable", CustomFunction → "Make Function".
			foreach (string title in new[] { "Dialogue", "Action", "Player Choice", "Branch", "Set Variable", "Sound", "End Scene", "Event", "Make Function", "Call Function" })
				Assert.Contains(H + title + "/TopBar/Title: " + title, look);
			Assert.Null(Find(run, H + "Start/OutputNode/StartAnimation(Clone)"));

			// Dragging from Start's output and releasing over empty canvas opens the popup.
			// Choosing Action there creates the sticker and links Start to it: 1 start + 10 added
			// + 1 = 12 stickers, with the new one at [11].
			Do(run, "press " + H + "Start/OutputNode", "mouse 300 200", "mouseup 0", "click Canvas/PopupSticker/ActionButton");
			dynamic stickers = Stickers(run);
			Assert.Equal(12, stickers.Count);
			Assert.Equal(stickers[11].myStateNode.index, stickers[0].myStateNode.next);
			Assert.Equal("Action", stickers[11].myType.ToString());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void EditsEveryKindAndAReloadShowsWhatWasTyped()
	{
		// Ten kinds laid out at y 400 with x 100 to 1000, after a start node at 100,650. The
		// choice node gets an empty choices string.
		string[] kinds = { "dialogue", "action", "choice", "if", "variable", "sound", "end", "event", "callfunction", "customfunction" };
		string[] nodes = new string[11];
		nodes[0] = Node(0, "action", 100, 650);
		for (int i = 1; i <= 10; i++) nodes[i] = Node(i, kinds[i - 1], i * 100, 400, kinds[i - 1] == "choice" ? ",\"choices\":\"\"" : "");
		using (var run = Open(nodes))
		{
			string c = H + "Player Choice/Content/";
			// One batch edits every sticker, and the expected saved pairs mirror it. The Action
			// timing dropdown plus "2.5" saves advance_mode AfterTime_2.5. Three Branch button
			// clicks plus its dropdown give three choices with isRandom True. The choice's two
			// added options, one deleted, leave the single "Go" option.
			Do(run, "choose " + H + "Dialogue/Content/Dropdown(Clone) 2", "click " + H + "Dialogue/Content/Toggle(Clone)", "type " + H + "Dialogue/Content/InputField(Clone) Hi there",
				"choose " + H + "Action/Content/Dropdown(Clone)[0] 2", "choose " + H + "Action/Content/Dropdown(Clone)[1] 1", "type " + H + "Action/Content/InputField(Clone)[0] 50",
				"choose " + H + "Action/Content/Dropdown(Clone)[2] 1", "choose " + H + "Action/Content/Dropdown(Clone)[3] 3", "type " + H + "Action/Content/InputField(Clone)[3] 2.5",
				"click " + c + "Button(Clone)", "click " + c + "Button(Clone)", "choose " + c + "Dropdown(Clone)[0] 2", "type " + c + "InputField(Clone)[0] Go",
				"type " + c + "InputField(Clone)[2] Stay", "type " + c + "InputField(Clone)[1] {score} > 1", "click " + c + "Toggle(Clone)[1]", "choose " + c + "Dropdown(Clone)[1] 2",
				"click " + c + "Text(Clone)[4]/DeleteNode(Clone)", "click " + c + "Toggle(Clone)[0]", "type " + c + "InputField(Clone)[0] Pick one",
				"choose " + c + "Dropdown(Clone)[0] 3", "type " + c + "InputField(Clone)[1] answer", "click " + c + "Toggle(Clone)[1]", "choose " + c + "Dropdown(Clone)[3] 2",
				"click " + H + "Branch/Content/Button(Clone)", "click " + H + "Branch/Content/Button(Clone)", "click " + H + "Branch/Content/Button(Clone)",
				"type " + H + "Branch/Content/InputField(Clone)[0] {score} > 2", "choose " + H + "Branch/Content/Dropdown(Clone) 1",
				"type " + H + "Set Variable/Content/InputField(Clone)[0] score", "type " + H + "Set Variable/Content/InputField(Clone)[1] 5", "click " + H + "Set Variable/Content/Button(Clone)",
				"choose " + H + "Sound/Content/Dropdown(Clone)[0] 3", "type " + H + "Sound/Content/InputField(Clone) 0.5", "click " + H + "Sound/Content/Button(Clone)",
				"choose " + H + "End Scene/Content/Dropdown(Clone) 1", "type " + H + "End Scene/Content/InputField(Clone) Later",
				"choose " + H + "Event/Content/Dropdown(Clone)[0] 1", "choose " + H + "Event/Content/Dropdown(Clone)[1] 2", "click " + H + "Event/Content/Toggle(Clone)[0]",
				"type " + H + "Event/Content/InputField(Clone) onBox", "choose " + H + "Call Function/Content/Dropdown(Clone) 3",
				"type " + H + "Call Function/Content/InputField(Clone)[0] http://x/api", "type " + H + "Call Function/Content/InputField(Clone)[1] result",
				"type " + H + "Make Function/Content/InputField(Clone) myFunc", "click " + H + "Make Function/Content/Toggle(Clone)",
				"click Canvas/SharedNav/TopBar/ScriptButton");
			// The ScriptButton click at the end of the batch is what makes the scene file current
			// before it is read.
			string saved = Saved(run);
			// Each pair must appear contiguous and in this field order in the stripped JSON, so
			// reordering fields in the written scene breaks these checks.
			foreach (string pair in new[] { "\"content\":\"Hithere\",\"owner\":\"Box\",\"speaking\":\"False\"",
				"\"actionTarget\":\"Box\",\"actionName\":\"MoveTo\",\"action_x-position\":\"50\"", "\"action_easing\":\"linear\"", "\"advance_mode\":\"AfterTime_2.5\"",
				"\"choiceType\":\"open_response\",\"content\":\"Pickone\"", "\"prompted\":\"True\",\"choices\":\"-1~~Go~~True~~Box~~{score}>1~-~\",\"variable\":\"answer\",\"inputMultiline\":\"True\",\"openResponseButton\":\"Box\"",
				"\"choices\":\"-1~~{score}>2~-~-1~~true~-~-1~~true~-~\",\"isRandom\":\"True\"", "\"owner\":\"{score}\",\"newValue\":\"{random0to1}*100\"",
				"\"action\":\"play_loop1\",\"clipName\":\"\",\"volume\":\"0.5\"", "\"nextScript\":\"Scene\",\"transitionText\":\"Later\"",
				"\"customEventName\":\"onBox\",\"eventDetails\":\"Box\",\"startsActive\":\"False\",\"takesFocus\":\"True\",\"eventType\":\"ObjectClick\"",
				"\"functionType\":\"CallAPI_GET\",\"functionDetail\":\"http://x/api\",\"functionDetail2\":\"result\"", "\"functionName\":\"myFunc\",\"takesFocus\":\"False\"" })
				Assert.Contains(pair, saved);
			// The reloaded view must show the same values. Set Variable labels score "(integer)"
			// because score is an Int, and Branch shows "Random 3" for its three random choices.
			string look = run.Look();
			foreach (string shown in new[] { "Dialogue/Content/InputField(Clone): input: Hi there", "Action/Content/Dropdown(Clone)[1]: dropdown: Move To",
				"Action/Content/InputField(Clone)[3]: input: 2.5", "Player Choice/Content/InputField(Clone)[1]: input: answer", "Branch/Content/Text(Clone)[3]: Random 3",
				"Set Variable/Content/Text(Clone)[1]: (integer)", "Sound/Content/InputField(Clone): input: 0.5", "End Scene/Content/InputField(Clone): input: Later",
				"Event/Content/Dropdown(Clone)[1]: dropdown: Box", "Call Function/Content/Text(Clone)[0]: API GET URL:", "Make Function/Content/Toggle(Clone): toggle: off" })
				Assert.Contains(H + shown, look);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void TheSoundStickerOffersTheShippedSoundsAndThePlayedSceneWaitsForTheChosenOne()
	{
		// A sound node with action play_sound sits between start and a dialogue, so playing must
		// pass through it.
		using (var run = Open(Node(0, "action", 200, 650, ",\"next\":\"1\""), Node(1, "sound", 500, 650, ",\"next\":\"2\",\"action\":\"play_sound\""),
			Node(2, "dialogue", 800, 650, ",\"content\":\"After the chime\"")))
		{
			string dropdown = H + "Sound/Content/Dropdown(Clone)";
			var options = new System.Collections.Generic.List<string>();
			// Options are read from the second Sound dropdown, which lists "None" followed by the
			// shipped clips.
			foreach (dynamic o in Find(run, dropdown + "[1]").GetComponent(run.GameType("UnityEngine.UI.Dropdown")).options) options.Add(o.text);
			Assert.Equal(new[] { "None", "Chime", "Rain", "Theme" }, options);
			// Play saves first (the clip and volume show up on disk) and then loads
			// ScenarioRunner.
			Do(run, "choose " + dropdown + "[1] 1", "choose " + dropdown + "[2] 1", "click Canvas/SharedNav/TopBar/PlayButton", "wait 0.5");
			Assert.Contains("\"clipName\":\"Chime\",\"volume\":\"1\"", Saved(run));
			Assert.StartsWith("scene: ScenarioRunner", run.Look());
			// Half a second in, the dialogue after the sound has not appeared; one second later it
			// has, so the scene waits on the sound node.
			Assert.DoesNotContain("After", run.Look());
			Do(run, "wait 1");
			Assert.Contains("SpeakerText: After", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void ConnectsByDraggingAndDisconnectsByADoubleOrRightClickOrAReleaseOnNothing()
	{
		// Start is linked to the dialogue at 600,650. The event at 600,300 is the later drop
		// target that must be refused.
		using (var run = Open(Node(0, "action", 200, 650, ",\"next\":\"1\""), Node(1, "dialogue", 600, 650), Node(2, "event", 600, 300)))
		{
			dynamic start = Stickers(run)[0].myStateNode;
			// Two clicks on the line act as a double click, which clears Start's next to -1 and
			// hides the line.
			Do(run, "wait 0.5", "click Canvas/MoveTransform/LineHolder/Line(Clone)", "click Canvas/MoveTransform/LineHolder/Line(Clone)");
			Assert.Equal(-1, start.next);
			Assert.Equal(0, Lines(run));
			// Releasing at 600,600 lands on the dialogue, whose top centre is at 600,650, so the
			// link is made again.
			Do(run, "press " + H + "Start/OutputNode", "mouse 600 600", "mouseup 0");
			Assert.Equal(1, start.next);
			Assert.Equal(1, Lines(run));
			// Both ends of the link turn yellow, so their blue channel is 0.
			Assert.Equal("0,0", Blues(run, "Start/OutputNode", "Dialogue/InputNode"));
			Do(run, "rightclick Canvas/MoveTransform/LineHolder/Line(Clone)");
			Assert.Equal(-1, start.next);
			Assert.Equal(0, Lines(run));
			Assert.Equal("1,1", Blues(run, "Start/OutputNode", "Dialogue/InputNode"));
			// Reconnect, then press and release on the output without moving. Releasing over no
			// sticker clears the link.
			Do(run, "press " + H + "Start/OutputNode", "mouse 600 600", "mouseup 0", "press " + H + "Start/OutputNode", "mouseup 0");
			Assert.Equal(-1, start.next);
			Assert.Equal(0, Lines(run));
			// An event sticker is never a target.
			Do(run, "press " + H + "Start/OutputNode", "mouse 600 280", "mouseup 0");
			Assert.Equal(-1, start.next);
			Assert.Equal(0, Lines(run));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void SelectsDeletesCopiesAndPastesStickers()
	{
		// Chain 0 → 1 → 2 → 3. Node 2 is the only sticker titled "Action", because node 0 shows as
		// "Start".
		using (var run = Open(Node(0, "action", 200, 650, ",\"next\":\"1\""), Node(1, "dialogue", 500, 650, ",\"next\":\"2\",\"content\":\"one\""),
			Node(2, "action", 800, 650, ",\"next\":\"3\""), Node(3, "end", 800, 300)))
		{
			dynamic sm = run.Instance("StickerManager");
			Do(run, "click " + H + "Dialogue", "hold LeftShift", "click " + H + "Action", "release LeftShift");
			Assert.Equal(2, sm.selectedStickers.Count);
			// Pasting with Ctrl+V appends the copies as [4] (dialogue) and [5] (action). The link
			// between copied stickers is moved to the new indices, while the copied action's link
			// to the uncopied end becomes -1. The selection passes to the two copies.
			Do(run, "hold LeftControl", "key C", "mouse 400 300", "key V", "release LeftControl");
			Assert.Equal(6, sm.stickers.Count);
			dynamic pastedDialogue = sm.stickers[4].myStateNode, pastedAction = sm.stickers[5].myStateNode;
			Assert.Equal("one", pastedDialogue.content);
			Assert.True(pastedDialogue.index > 3 && pastedAction.index > 3);
			Assert.Equal(pastedAction.index, pastedDialogue.next);
			Assert.Equal(-1, pastedAction.next);
			Assert.Equal(2, sm.selectedStickers.Count);

			// Start is shift-added to the selection, but Delete removes only the two copies: 6 − 2
			// = 4, and Start stays at [0].
			Do(run, "hold LeftShift", "click " + H + "Start", "release LeftShift", "key Delete");
			Assert.Equal(4, sm.stickers.Count);
			Assert.Equal("Start", sm.stickers[0].myType.ToString());
			// Delete while an input field has focus goes to the field, and no sticker is removed.
			Do(run, "click " + H + "Dialogue/Content/InputField(Clone)", "key Delete");
			Assert.Equal(4, sm.stickers.Count);

			// A shift-drag on the background draws a selection rectangle; only the End sticker at
			// 800,300 falls inside it.
			Do(run, "hold LeftShift", "press Canvas/Background", "mouse 1000 100", "mouseup 0", "release LeftShift");
			Assert.Equal(1, sm.selectedStickers.Count);
			Assert.Equal("End", sm.selectedStickers[0].myType.ToString());
			Do(run, "click Canvas/Background");
			Assert.Equal(0, sm.selectedStickers.Count);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void CopyAfterAClickOnTheBackgroundCopiesNothing()
	{
		using (var run = Open(Node(0, "action", 200, 650)))
		{
			// A background click clears the selection, so the copy has nothing and the paste adds
			// nothing.
			Do(run, "click Canvas/Background", "hold LeftControl", "key C", "key V", "release LeftControl");
			Assert.Equal(1, Stickers(run).Count);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void APastedLinkToTheNodeWithIndexZeroFollowsItsCopy()
	{
		// Start is node 5, and dialogue 1 ("b") links to node 0 ("a"). Index 0 must be remapped
		// like any other link and not read as "no link".
		using (var run = Open(Node(5, "action", 200, 650), Node(0, "dialogue", 500, 650, ",\"content\":\"a\""), Node(1, "dialogue", 800, 650, ",\"next\":\"0\",\"content\":\"b\"")))
		{
			// A clicked sticker moves to the end of its siblings, so the second click's Dialogue[0] is the other one.
			Do(run, "click " + H + "Dialogue[0]", "hold LeftShift", "click " + H + "Dialogue[0]", "release LeftShift", "hold LeftControl", "key C", "mouse 400 300", "key V", "release LeftControl");
			dynamic stickers = Stickers(run);
			Assert.Equal(5, stickers.Count);
			// The pasted sticker at [4] must point at the pasted one at [3], not keep pointing at
			// the original node 0.
			Assert.Equal(stickers[3].myStateNode.index, stickers[4].myStateNode.next);
			Assert.Equal("", run.Errors);
		}
	}

	// Nothing in the game calls the node copy constructors, so they are called directly.
	[Fact]
	public void ACopiedNodeKeepsItsAdvanceModeAndItsResponseVariable()
	{
		using (var run = Open(Node(0, "action", 200, 650), Node(1, "action", 500, 650, ",\"advance_mode\":\"AfterTime_2.5\""),
			Node(2, "choice", 800, 650, ",\"choiceType\":\"open_response\",\"variable\":\"answer\",\"choices\":\"\"")))
		{
			// The node is cast to object so it goes in as the one constructor argument, which
			// picks the copy constructor. "AfterTime_2.5" must survive the copy as mode AfterTime
			// with time 2.5.
			dynamic copy = Activator.CreateInstance(run.GameType("StateNode"), (object)Stickers(run)[1].myStateNode);
			Assert.Equal("AfterTime 2.5", copy.advanceMode + " " + copy.advanceTime);
			dynamic choice = Activator.CreateInstance(run.GameType("ChoiceStateNode"), (object)Stickers(run)[2].myStateNode);
			Assert.Equal("answer", choice.variableToChange);
		}
	}

	// What a sticker shows is what its node keeps: a new event type's first key, no next scene for one not saved,
	// the prompt typed before it was turned off and on.
	[Fact]
	public void EachStickerKeepsWhatItShows()
	{
		// The end node names "Gone", a scene the project does not have. The event starts as
		// ObjectClick on Box.
		using (var run = Open(Node(0, "action", 200, 650), Node(1, "event", 500, 650, ",\"eventType\":\"ObjectClick\",\"eventDetails\":\"Box\""),
			Node(2, "end", 800, 650, ",\"nextScript\":\"Gone\",\"transitionText\":\"Later\""), Node(3, "choice", 500, 300, ",\"choices\":\"\"")))
		{
			string c = H + "Player Choice/Content/";
			// The transition text field stays hidden while the next scene is not one the project
			// has.
			Assert.DoesNotContain(H + "End Scene/Content/InputField(Clone)", run.Look());
			// The prompt toggle is turned on, the prompt is typed, and the toggle goes off and on
			// again; the typed prompt must still be saved.
			Do(run, "choose " + H + "Event/Content/Dropdown(Clone)[0] 2", "click " + c + "Toggle(Clone)[0]", "type " + c + "InputField(Clone)[0] Pick one",
				"click " + c + "Toggle(Clone)[0]", "click " + c + "Toggle(Clone)[0]", "click Canvas/SharedNav/TopBar/ScriptButton");
			string saved = Saved(run);
			foreach (string pair in new[] { "\"eventDetails\":\"A\"", "\"nextScript\":\"None\"", "\"content\":\"Pickone\"" })
				Assert.Contains(pair, saved);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void RenamingAnObjectLeavesReferencesToAnotherWhoseNameEndsTheSame()
	{
		// The variable node refers to both BigBox and Box, and the event targets BigBox. Only the
		// object named exactly Box exists in the scene.
		using (var run = Open(Node(0, "action", 200, 650), Node(1, "variable", 500, 650, ",\"owner\":\"{BigBox.value}\",\"newValue\":\"{Box.value}\""),
			Node(2, "event", 800, 650, ",\"eventType\":\"ObjectClick\",\"eventDetails\":\"BigBox\"")))
		{
			// Layer line [1] is Box; renaming it to Crate must rewrite {Box.value} but leave
			// {BigBox.value} and "BigBox" untouched.
			Do(run, "click Canvas/SharedNav/TopBar/LayoutButton", "type Canvas/LayerPanel/Atoms/LayerLine(Clone)[1]/Object/NameField Crate", "click Canvas/SharedNav/TopBar/ScriptButton");
			string saved = Saved(run);
			foreach (string pair in new[] { "\"owner\":\"{BigBox.value}\",\"newValue\":\"{Crate.value}\"", "\"eventDetails\":\"BigBox\"" })
				Assert.Contains(pair, saved);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void PansAndZoomsAndSavesTheViewWithTheScene()
	{
		using (var run = Open(Node(0, "action", 200, 650)))
		{
			dynamic move = Find(run, "Canvas/MoveTransform").transform;
			// Panning follows the mouse from where the press lands, so the expected 60,40 offset
			// depends on that point.
			Do(run, "wait 0.3", "press Canvas/Background", "mouse 700 400", "mouseup 0");
			Assert.Equal(60f, move.anchoredPosition.x, 3);
			Assert.Equal(40f, move.anchoredPosition.y, 3);
			Do(run, "scroll 1");
			// One scroll step takes the scale from 1 to 1.01.
			Assert.Equal(1.01f, move.localScale.x, 4);
			Do(run, "key Equals");
			// Each Equals key press multiplies the scale by 1.1: 1.01 × 1.1 = 1.111.
			Assert.Equal(1.111f, move.localScale.x, 3);
			Do(run, "key Minus", "key Minus");
			// Each Minus key press divides by 1.1: 1.111 / 1.1 / 1.1 ≈ 0.918.
			Assert.Equal(0.918f, move.localScale.x, 3);
			float before = move.localScale.x;
			Do(run, "click Canvas/Zoom/ZoomIn");
			Assert.True(move.localScale.x > before);
			before = move.localScale.x;
			Do(run, "click Canvas/Zoom/ZoomOut");
			Assert.True(move.localScale.x < before);
			// Setting the slider's value directly sets the scale to that value.
			Find(run, "Canvas/Zoom/ZoomSlider").GetComponent(run.GameType("UnityEngine.UI.Slider")).value = 0.5f;
			Assert.Equal(0.5f, move.localScale.x, 4);
			float x = move.anchoredPosition.x;
			// Leaving through the script button writes scriptorScale, and the editor reloads. The
			// transform is fetched again, and scale and pan must come back unchanged.
			Do(run, "click Canvas/SharedNav/TopBar/ScriptButton");
			Assert.Contains("\"scriptorScale\":0.5,", Saved(run));
			move = Find(run, "Canvas/MoveTransform").transform;
			Assert.Equal(0.5f, move.localScale.x, 4);
			Assert.Equal(x, move.anchoredPosition.x, 3);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void FindsStickersHoldingTheTextAndCentresTheViewOnEach()
	{
		// The dialogue at 500,650 says "Say Hello", and the choice at 900,300 has the option
		// "hello". The search ignores case, so both match.
		using (var run = Open(Node(0, "action", 200, 650), Node(1, "dialogue", 500, 650, ",\"content\":\"Say Hello\""),
			Node(2, "choice", 900, 300, ",\"choices\":\"-1~~hello~~False~~~~true~-~\"")))
		{
			dynamic move = Find(run, "Canvas/MoveTransform").transform;
			Do(run, "hold LeftControl", "key F", "release LeftControl", "type Canvas/Find/Search/SearchInput hello");
			Assert.Contains("Canvas/Find/Search/Count: 1/2", run.Look());
			// The view is centred on the first match; moving to the second, 400 units further
			// right, shifts x from 140 to −260.
			Assert.Equal(140f, move.anchoredPosition.x, 3);
			Assert.Equal(-490f, move.anchoredPosition.y, 3);
			Do(run, "hold LeftControl", "key G", "release LeftControl");
			Assert.Contains("Canvas/Find/Search/Count: 2/2", run.Look());
			Assert.Equal(-260f, move.anchoredPosition.x, 3);
			// Next wraps from 2/2 back to 1/2, and Prev wraps from 1/2 back to 2/2.
			Do(run, "click Canvas/Find/Search/NextButton");
			Assert.Contains("Count: 1/2", run.Look());
			Do(run, "click Canvas/Find/Search/PrevButton");
			Assert.Contains("Count: 2/2", run.Look());
			Do(run, "click Canvas/Find/Search/CloseButton");
			Assert.DoesNotContain("Canvas/Find/Search", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void SavesAMinuteAfterAChangeAndOnLeavingAndReopensTheSameScript()
	{
		using (var run = Open(Node(0, "action", 200, 650), Node(1, "dialogue", 500, 650, ",\"content\":\"A\"")))
		{
			string field = H + "Dialogue/Content/InputField(Clone)";
			// After 30 seconds the change is not yet on disk; after 61 it is, so the autosave
			// fires between those times.
			Do(run, "click " + field, "type " + field + " B", "wait 30");
			Assert.Contains("\"content\":\"A\"", Saved(run));
			Do(run, "wait 31");
			Assert.Contains("\"content\":\"B\"", Saved(run));
			// Going to the project screen saves straight away. Reopening the first scene's script
			// shows the saved "C".
			Do(run, "type " + field + " C", "click Canvas/SharedNav/TopBar/ProjectButton");
			Assert.Contains("\"content\":\"C\"", Saved(run));
			Do(run, "click Canvas/ScrollView/ButtonHolder/SceneButton(Clone)[0]/ScriptButton");
			Assert.Contains(field + ": input: C", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void VariablesPanelAddsEditsRenamesDeletesAndDragsAVariable()
	{
		using (var run = Open(Node(0, "action", 200, 650), Node(1, "dialogue", 500, 650, ",\"content\":\"Hello {score}\"")))
		{
			string panel = "Canvas/VariablePanel/", rows = panel + "ScrollView/AtomHolder/LayerLine(Clone)", editor = panel + "VariableEditor/";
			Do(run, "click " + panel + "Buttons/AddVariableButton");
			// A new variable's editor opens with the default name var1.
			Assert.Contains(editor + "NameInput: input: var1", run.Look());
			// Type index 2 is String and kind index 1 is Dependent, as the saved entry shows.
			Do(run, "choose " + editor + "TypeDropdown 2", "type " + editor + "ValueInput hi", "choose " + editor + "KindDropdown 1", "click " + editor + "SubmitButton");
			Assert.Contains("{\"name\":\"var1\",\"value\":\"hi\",\"type\":\"String\",\"kind\":\"Dependent\"}", Saved(run, "00_Proj"));

			// Row [1] holds score here, as the rename's effect on {score} shows. Two clicks open
			// the editor. The rename rewrites {score} in this scene's sticker and in 02_Other's
			// saved file.
			Do(run, "click " + rows + "[1]/GlobalVar", "click " + rows + "[1]/GlobalVar", "type " + editor + "NameInput points", "click " + editor + "SubmitButton");
			Assert.Equal("Hello {points}", Stickers(run)[1].myStateNode.content);
			Assert.Contains("Other{points}", Saved(run, "02_Other"));
			Assert.Contains("\"name\":\"points\"", Saved(run, "00_Proj"));

			// Deleted through the editor button; afterwards row [1] holds var1, which is removed
			// with the Delete key.
			Do(run, "click " + rows + "[1]/GlobalVar", "click " + rows + "[1]/GlobalVar", "click " + editor + "DeleteButton");
			Assert.DoesNotContain("points", Saved(run, "00_Proj"));
			Do(run, "wait 0.5", "click " + rows + "[1]/GlobalVar", "key Delete");
			Assert.DoesNotContain("var1", Saved(run, "00_Proj"));
			Assert.DoesNotContain("GlobalVar", run.Look());

			// A new variable is submitted with its default name. Its row is then pressed and
			// released over the dialogue field, which appends "{var0}" after the existing
			// "{points}".
			Do(run, "click " + panel + "Buttons/AddVariableButton", "click " + editor + "SubmitButton", "wait 0.5",
				"press " + rows + "[1]/GlobalVar", "press " + H + "Dialogue/Content/InputField(Clone)", "mouseup 0");
			Assert.EndsWith("}{var0}", (string)Stickers(run)[1].myStateNode.content);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void OlderVariablePanelAddsEditsAndDeletesOnceSetUp()
	{
		using (var run = Open(Node(0, "action", 200, 650)))
		{
			// The old panel needs setIt and then setToProject before it lists the project's
			// variables.
			dynamic vpc = Find(run, "Canvas/OldVariablePanel").GetComponent(run.GameType("VariablePanelControl"));
			vpc.setIt();
			vpc.setToProject("Proj");
			string lines = "Canvas/OldVariablePanel/Lines/", editor = "Canvas/OldVariablePanel/Editor/";
			Assert.Contains(lines + "VariableLine(Clone)/Name: score", run.Look());
			Do(run, "click " + lines + "AddVariableLine(Clone)", "click " + lines + "VariableLine(Clone)[1]",
				"type " + editor + "NameInput lives", "type " + editor + "ValueInput 7", "choose " + editor + "TypeDropdown 1", "click " + editor + "SetButton");
			Assert.Contains("{\"name\":\"lives\",\"value\":\"7\",\"type\":\"Int\"", Saved(run, "00_Proj"));
			Assert.Contains(lines + "VariableLine(Clone)[1]/Name: lives", run.Look());
			Do(run, "click " + lines + "VariableLine(Clone)[0]", "click " + editor + "DeleteButton");
			Assert.DoesNotContain("score", Saved(run, "00_Proj"));
			// A rename to a name in use keeps the other variable.
			Do(run, "click " + lines + "AddVariableLine(Clone)", "click " + lines + "VariableLine(Clone)[0]", "type " + editor + "NameInput lives", "click " + editor + "SetButton");
			Assert.Contains("{\"name\":\"lives\",\"value\":\"7\"", Saved(run, "00_Proj"));
			Assert.Contains("{\"name\":\"lives1\"", Saved(run, "00_Proj"));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void DeletingTheFirstChoiceKeepsEachLineOnItsChoice()
	{
		// Three options a, b and c lead to end nodes 2, 3 and 4.
		using (var run = Open(Node(0, "action", 200, 650), Node(1, "choice", 500, 650, ",\"choices\":\"2~~a~~False~~~~true~-~3~~b~~False~~~~true~-~4~~c~~False~~~~true~-~\""),
			Node(2, "end", 900, 650), Node(3, "end", 900, 450), Node(4, "end", 900, 250)))
		{
			// The choices list is taken before the delete, and the assertions read it after the
			// delete.
			dynamic choices = Stickers(run)[1].myStateNode.choices;
			// Deleting option a leaves two lines, for b → 3 and c → 4.
			Do(run, "wait 0.5", "click " + H + "Player Choice/Content/Text(Clone)[0]/DeleteNode(Clone)");
			Assert.Equal(2, Lines(run));
			// A double click on the first remaining line clears b's target only; c still points at
			// 4.
			Do(run, "click Canvas/MoveTransform/LineHolder/Line(Clone)[0]", "click Canvas/MoveTransform/LineHolder/Line(Clone)[0]");
			Assert.Equal(2, choices.Count);
			Assert.Equal(-1, choices[0].index);
			Assert.Equal(4, choices[1].index);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void SettingVisibleThroughAVariableShowsOrHidesTheObject()
	{
		using (var run = Open(Node(0, "action", 200, 650)))
		{
			// The VariableControl members are called statically with the "Object.field" key form.
			Type vc = run.GameType("VariableControl");
			GameRun.Call(vc, "setVariableAtom_objectVariable", "Box.visible", "false");
			// Setting Box.visible to false must take Box out of the scene canvas, and reading it
			// back must give false.
			Assert.Null(Find(run, "SceneCanvas/Box"));
			Assert.False(((dynamic)GameRun.Call(vc, "getVariableAtom_objectVariable", "Box.visible")).boolVal);
			GameRun.Call(vc, "setVariableAtom_objectVariable", "Box.visible", "true");
			Assert.NotNull(Find(run, "SceneCanvas/Box"));
		}
	}
}

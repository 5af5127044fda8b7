/*
 * Opens the layout editor through GameRun on a Demo project whose Room scene holds prepared
 * objects, and drives it with mouse, key and type commands. Objects are reached through the live
 * SceneSaveLoadInstance as dynamic values. O finds an object's control by name, Names lists
 * sceneObjects in order, and Selected lists the adjustment control's current targets. Checks read
 * positions, sizes, angles and flags from those controls, as well as the printed look and the
 * scene files the editor writes to the data folder.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

// The layout editor (scene sceneCreator): placing and arranging a scene's objects and saving them.
public class SceneCreatorTests
{
	/// <summary>
	/// Look paths: Book is the object panel, Palette its palette buttons, and Scene the objects
	/// placed on the canvas.
	/// </summary>
	const string Book = "Canvas/ObjectPanel/", Palette = Book + "Palette/FurnitureButton(Clone)", Scene = "Canvas/SceneHolder/CanvasScene/";
	/// <summary>
	/// Frame holds the selection's resize and rotate handles, and Lines the layer panel's rows.
	/// </summary>
	const string Frame = "Canvas/SceneHolder/AdjustmentControl/", Lines = "Canvas/LayerPanel/Atoms/LayerLine(Clone)";

	static string F(string name, string image, string type, int x, int y, int w, int h, string more = "")
	{
		// Builds one furniture entry as JSON text; more is pasted before the closing brace, so it
		// must begin with a comma, and values go in unescaped, so they may hold no quote.
		return "{\"name\":\"" + name + "\",\"image\":\"" + image + "\",\"objectType\":\"" + type + "\",\"pos\":{\"x\":" + x + ",\"y\":" + y + ",\"z\":0},\"size\":{\"x\":" + w + ",\"y\":" + h +
			"},\"visible\":true,\"color\":\"FFFFFF\",\"textcolor\":\"000000\",\"fontSize\":20" + more + "}";
	}

	// Project Demo: Room (its own background, a rotated table holding a hidden cup, a text, a meter, a locked panel) and Hall.
	static void Demo(string root)
	{
		// The Room template's empty furniture array is replaced with six objects; Table turns
		// FF0000 and Cup is hidden by replacing inside their own entries only, and Background9 is
		// swapped for Background1 across the whole scene.
		string room = GameRun.Scene("Room").Replace("\"furniture\": []", "\"furniture\": [" + string.Join(",",
			F("Background", "Background1", "Object", 0, 0, 960, 540, ",\"locked\":true"),
			F("Table", "Table", "Object", 100, 50, 200, 100, ",\"rotation\":30").Replace("\"FFFFFF\"", "\"FF0000\""),
			F("Cup", "Chair", "Object", 10, 20, 50, 50, ",\"parentName\":\"Table\"").Replace("\"visible\":true", "\"visible\":false"),
			F("Sign", "", "Text", -200, 100, 300, 60, ",\"text\":\"Hello\",\"fontSize\":30"),
			F("Health", "MeterBar", "Meter", 0, -200, 200, 40, ",\"value\":70"),
			F("Board", "PanelGrey", "Panel", 300, -100, 300, 200, ",\"locked\":true")) + "]").Replace("Background9", "Background1");
		// Demo opens on Room, stored as 01_Room, with the unchanged Hall template as 02_Hall.
		GameRun.WriteProject(root, "00_Demo", "Demo", "Room", null, "01_Room", room, "02_Hall", GameRun.Scene("Hall"));
	}

	/// <summary>
	/// Opens straight in the sceneCreator scene on Demo.
	/// </summary>
	static GameRun Room() { return new GameRun(Demo, "sceneCreator"); }
	static dynamic Ssli(GameRun run) { return run.Instance("SceneSaveLoadInstance"); }
	static dynamic O(GameRun run, string name) { return Ssli(run).findObjectControl(name); }
	/// <summary>
	/// The order of sceneObjects, which is also the layer order that the toolbar and the layer
	/// panel change.
	/// </summary>
	static string Names(GameRun run) { return string.Join(",", ((IEnumerable)Ssli(run).sceneObjects).Cast<dynamic>().Select(o => (string)o.name)); }
	/// <summary>
	/// Names of the objects the adjustment control targets, in selection order.
	/// </summary>
	static string Selected(GameRun run) { return string.Join(",", ((IEnumerable)Ssli(run).book.adjustmentControl.currentTargetList).Cast<dynamic>().Select(o => (string)o.name)); }
	static string Pos(dynamic oc) { return oc.myRT.anchoredPosition.x + "," + oc.myRT.anchoredPosition.y; }
	/// <summary>
	/// Size comes from the frame control's size delta, so a flip can make it negative.
	/// </summary>
	static string Size(dynamic oc) { return oc.myFC.getSizeDelta().x + "," + oc.myFC.getSizeDelta().y; }
	static float Angle(dynamic oc) { return oc.myRT.localRotation.eulerAngles.z; }
	/// <summary>
	/// Reads a Demo project file from the game's data folder, where the editor saves.
	/// </summary>
	static string Saved(GameRun run, string file) { return File.ReadAllText(run.Data("StreamingAssets/NewProjectSystem/00_Demo/" + file)); }

	[Fact]
	public void OpensTheSceneAsSaved()
	{
		using (var run = Room())
		{
			// Cup is listed right after Table, although it sits inside Table.
			Assert.Equal("Background,Table,Cup,Sign,Health,Board", Names(run));
			Assert.Equal("100,50", Pos(O(run, "Table")));
			Assert.Equal("200,100", Size(O(run, "Table")));
			Assert.Equal(30f, Angle(O(run, "Table")), 3);
			Assert.Equal("FF0000", O(run, "Table").getColor());
			Assert.Equal("Table", O(run, "Cup").transform.parent.name);
			Assert.False(O(run, "Cup").gameObject.activeSelf);
			Assert.True(O(run, "Board").myFC.getLocked());
			Assert.Equal(70f, O(run, "Health").myValue);
			// Cup lies under Table, so the canvas children are Background, Table, Sign, Health and
			// Board, and Board's sibling index is 4.
			Assert.Equal(4, O(run, "Board").transform.GetSiblingIndex());
			string look = run.Look();
			Assert.Contains(Scene + "Background: image: Background1", look);
			Assert.Contains(Scene + "Sign/Text: Hello", look);
			Assert.Equal(30, O(run, "Sign").getFontSize());
			// A saved scene opened in the editor skips the tutorial.
			Assert.DoesNotContain("QuickTutorial", look);
			Assert.Equal("", run.Errors);
		}
		// A scene made on the project screen opens with the tutorial, which a click closes.
		using (var run = new GameRun(Demo, "projectScreen"))
		{
			// A new scene opens the editor with the tutorial and the template's Background9.
			run.Do("click Canvas/ScrollView/ButtonHolder/NewSceneButton(Clone)");
			Assert.Contains("Canvas/QuickTutorial/CloseButton/Text: Got it", run.Look());
			run.Do("click Canvas/QuickTutorial/CloseButton");
			Assert.DoesNotContain("QuickTutorial", run.Look());
			Assert.Contains(Scene + "Background: image: Background9", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void PaletteTabsCategoriesPagesAndSearch()
	{
		using (var run = new GameRun(root => {
			Demo(root);
			// Forty copies of Chair.png, Obj00 to Obj39, fill several palette pages.
			for (int i = 0; i < 40; i++) File.Copy(Path.Combine(root, "Assets/Resources/Palette/Objects/Chair.png"), Path.Combine(root, "Assets/Resources/Palette/Objects/Obj" + i.ToString("00") + ".png"));
		}, "sceneCreator"))
		{
			string look = run.Look();
			// The editor opens on a tab showing Boy and Girl, with no category dropdown.
			Assert.Contains(Palette + "[0]/Boy: image: Boy", look);
			Assert.Contains(Palette + "[1]/Girl: image: Girl", look);
			Assert.DoesNotContain("CategoryDropdown", look);
			run.Do("click " + Book + "AssetsTab");
			// On the first assets page Obj10 is at index 11; the right arrow's page starts at
			// Obj11, and Page3 at Obj23, twelve further on.
			Assert.Contains(Palette + "[11]/Obj10: image: Obj10", run.Look());
			run.Do("click " + Book + "Pages/RightArrow");
			Assert.Contains(Palette + "[0]/Obj11", run.Look());
			run.Do("click " + Book + "Pages/Page3");
			look = run.Look();
			Assert.Contains(Palette + "[0]/Obj23", look);
			// After the jump to page three, the first page button reads 2.
			Assert.Contains(Book + "Pages/Page1/Text: 2", look);
			run.Do("choose " + Book + "CategoryDropdown 0");
			// Category 0 lists Background9 first.
			Assert.Contains(Palette + "[0]/foregroundImage: image: Background9", run.Look());
			// The layout editor opened again shows the objects on the page left last.
			run.Do("click Canvas/SharedNav/TopBar/LayoutButton");
			run.Do("click " + Book + "AssetsTab");
			Assert.Contains(Palette + "[0]/Obj23", run.Look());
			run.Do("type " + Book + "Search TA");
			look = run.Look();
			// Search TA leaves Table alone, and a single button has no index in the look.
			Assert.Contains(Palette + "/Table: image: Table", look);
			Assert.DoesNotContain(Palette + "[1]", look);
			// With no match, the hidden previous-page arrow's job keeps the first (empty) page.
			run.Do("type " + Book + "Search zzz");
			Ssli(run).book.objectPanelControl.prevHit();
			Assert.Equal(0, (int)Ssli(run).book.objectPanelControl.windowNum);
			Assert.DoesNotContain(Palette, run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void ObjectsArePlacedByClickOrDragAndTheBackgroundSet()
	{
		using (var run = Room())
		{
			run.Do("click " + Book + "AssetsTab");
			// A clicked palette item is placed at 0,0, 100 by 100, and selected.
			run.Do("click " + Palette + "[0]/Chair");
			Assert.Equal("0,0", Pos(O(run, "Chair")));
			Assert.Equal("100,100", Size(O(run, "Chair")));
			Assert.Equal("Chair", Selected(run));
			// Dragging Table from the palette to screen point 700,400 places a copy at 120,80,
			// named Table(1) because Table already exists.
			run.Do("press " + Palette + "[1]/Table");
			run.Do("mouse 700 400");
			run.Do("mouseup 0");
			Assert.Equal("120,80", Pos(O(run, "Table(1)")));
			Assert.Equal("Table(1)", Selected(run));
			// Released at 100,500, the drag places no Tree.
			run.Do("press " + Palette + "[2]/Tree");
			run.Do("mouse 100 500");
			run.Do("mouseup 0");
			Assert.Null(O(run, "Tree"));
			run.Do("choose " + Book + "CategoryDropdown 0");
			// A background item sets the Background object's image instead of placing an object.
			run.Do("click " + Palette + "[0]/Background9");
			Assert.Contains(Scene + "Background: image: Background9", run.Look());
			run.Do("choose " + Book + "CategoryDropdown 2");
			run.Do("click " + Palette + "[0]/Text");
			run.Do("click " + Palette + "[1]/ButtonBlue");
			// Category 2 holds Text and ButtonBlue; the Text comes with its default text, and
			// ButtonBlue is typed Button.
			Assert.Contains(Scene + "Text/Text: This is a text field", run.Look());
			Assert.Equal("Button", O(run, "ButtonBlue").myObjectType.ToString());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void ObjectsAreSelectedMovedResizedAndRotated()
	{
		using (var run = Room())
		{
			run.Do("click " + Scene + "Table");
			run.Do("hold LeftShift");
			run.Do("click " + Scene + "Sign");
			run.Do("release LeftShift");
			// Shift-click adds Sign to the selection, in click order.
			Assert.Equal("Table,Sign", Selected(run));
			run.Do("wait 0.3");
			run.Do("press " + Scene + "Table");
			Assert.Contains("Canvas/Coordinates/Text: (x = 100, y = 50)", run.Look());
			run.Do("mouse 740 385");
			run.Do("mouseup 0");
			run.Do("key RightArrow");
			// The drag from 100,50 and one RightArrow step move both selected objects: Table to
			// 201,50 and Sign from -200,100 to -99,100, 100 from the drag and 1 from the key.
			Assert.Equal("201,50", Pos(O(run, "Table")));
			Assert.Equal("-99,100", Pos(O(run, "Sign")));

			// A corner keeps the size's ratio, with Shift the image's (100x100 with none); a side changes one axis.
			run.Do("click Canvas/SceneBack");
			run.Do("click " + Scene + "Sign");
			run.Do("press " + Frame + "Corner0");
			run.Do("mouse 600 400");
			run.Do("mouseup 0");
			dynamic size = O(run, "Sign").myFC.getSizeDelta();
			// Sign's 300 by 60 keeps its ratio of 5 while shrinking.
			Assert.Equal(5f, (float)(size.x / size.y), 3);
			Assert.True(size.x < 300f);
			run.Do("hold LeftShift");
			run.Do("press " + Frame + "Corner2");
			run.Do("mouse 500 400");
			run.Do("mouseup 0");
			run.Do("release LeftShift");
			size = O(run, "Sign").myFC.getSizeDelta();
			// Sign has no image, so the Shift ratio is 1 and the width equals the height.
			Assert.Equal((float)size.x, (float)size.y, 3);
			run.Do("press " + Frame + "Side0");
			run.Do("mouse 700 400");
			run.Do("mouseup 0");
			Assert.Equal((float)size.y, (float)O(run, "Sign").myFC.getSizeDelta().y, 3);
			// Side0 widens Sign past 300 and leaves the height as the corner drag left it.
			Assert.True(O(run, "Sign").myFC.getSizeDelta().x > 300f);

			// The handle turns the object; with Shift in steps of 22.5 degrees.
			run.Do("click Canvas/SceneBack");
			run.Do("click " + Scene + "Health");
			run.Do("press " + Frame + "Rotate");
			run.Do("hold LeftShift");
			run.Do("mouse 610 300");
			run.Do("mouseup 0");
			run.Do("release LeftShift");
			// From 0, the Shift drag snaps to 45, two steps of 22.5.
			Assert.Equal(45f, Angle(O(run, "Health")), 3);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void RightClickMenuToolbarAndKeysArrangeCopyAndDelete()
	{
		using (var run = Room())
		{
			const string Menu = "Canvas/RightClickBox/";
			run.Do("rightclick " + Scene + "Health");
			run.Do("click " + Menu + "horizontalHit");
			// horizontalHit mirrors Health by setting localScale.x to -1.
			Assert.Equal(-1f, (float)O(run, "Health").transform.localScale.x);
			run.Do("rightclick " + Scene + "Health");
			run.Do("click " + Menu + "rotate90cwHit");
			Assert.Equal(270f, Angle(O(run, "Health")), 3);
			run.Do("rightclick " + Scene + "Health");
			run.Do("click " + Menu + "rotate180Hit");
			// rotate90cw turns 0 into 270, a turn of -90, and rotate180 then gives 90.
			Assert.Equal(90f, Angle(O(run, "Health")), 3);
			// The menu closes after each pick.
			Assert.DoesNotContain("RightClickBox", run.Look());

			run.Do("click Canvas/Toolbar/moveToBack");
			// The right-clicked Health stays selected for the toolbar; moveToBack puts it right
			// after Background, which keeps first place.
			Assert.Equal("Background,Health,Table,Cup,Sign,Board", Names(run));
			run.Do("click Canvas/Toolbar/moveForward");
			// moveForward moves Health past Table together with Table's child Cup.
			Assert.Equal("Background,Table,Cup,Health,Sign,Board", Names(run));
			run.Do("click Canvas/Toolbar/moveToFront");
			run.Do("click Canvas/Toolbar/moveBackward");
			// moveToFront and then moveBackward leave Health one before Board.
			Assert.Equal("Background,Table,Cup,Sign,Health,Board", Names(run));

			run.Do("hold LeftControl");
			run.Do("key C");
			run.Do("key V");
			run.Do("release LeftControl");
			// Ctrl+C and Ctrl+V paste Health(1), which is selected, and its width reads -200,
			// carrying Health's horizontal flip.
			Assert.Equal("Health(1)", Selected(run));
			Assert.Equal("-200,40", Size(O(run, "Health(1)")));
			run.Do("rightclick " + Scene + "Health(1)");
			run.Do("click " + Menu + "duplicateHit");
			// Duplicating Health(1) gives Health(1)(1).
			Assert.Equal("Health(1)(1)", Selected(run));
			run.Do("key Delete");
			run.Do("rightclick " + Scene + "Health(1)");
			run.Do("click " + Menu + "deleteHit");
			run.Do("click " + Scene + "Background");
			run.Do("key Backspace");
			// Delete removes the selected duplicate, the menu removes Health(1), and Backspace on
			// the locked Background removes nothing, so the list is back to its start.
			Assert.Equal("Background,Table,Cup,Sign,Health,Board", Names(run));
			run.Do("rightclick " + Scene + "Table");
			run.Do("click " + Menu + "verticalHit");
			run.Do("rightclick " + Scene + "Table");
			run.Do("click " + Menu + "rotate90ccwHit");
			Assert.Equal(-1f, (float)O(run, "Table").transform.localScale.y);
			// Table's 30 degrees turned counter-clockwise by 90 read 120, and verticalHit set
			// localScale.y to -1.
			Assert.Equal(120f, Angle(O(run, "Table")), 3);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void LayerPanelSelectsRenamesTogglesEditsAndDragsLines()
	{
		// A scene node whose action targets Table, so that a rename can be seen reaching the saved
		// nodes.
		const string MoveTable = "{\"0\":{\"type\":\"action\",\"index\":\"0\",\"next\":\"-1\",\"actionTarget\":\"Table\",\"actionName\":\"MoveTo\"}}";
		using (var run = new GameRun(root => { Demo(root); File.WriteAllText(Path.Combine(root, "Assets/StreamingAssets/NewProjectSystem/00_Demo/01_Room.json"),
			File.ReadAllText(Path.Combine(root, "Assets/StreamingAssets/NewProjectSystem/00_Demo/01_Room.json")).Replace("\"dictNodes\": {}", "\"dictNodes\": " + MoveTable)); }, "sceneCreator"))
		{
			// Board's row is at index 5.
			Assert.Contains(Lines + "[5]/Object/NameField: input: Board", run.Look());
			run.Do("click " + Lines + "[1]/Object");
			Assert.Equal("Table", Selected(run));
			run.Do("type " + Lines + "[1]/Object/NameField Sign");
			// Renaming Table to the taken name Sign gives Sign(1), and Cup's parent name follows.
			Assert.Equal("Sign(1)", O(run, "Cup").myParentName);
			run.Do("hold LeftShift");
			run.Do("click " + Lines + "[3]/Object");
			run.Do("release LeftShift");
			run.Do("click " + Lines + "[1]/Object/VisibilityToggle");
			run.Do("click " + Lines + "[3]/Object/LockedToggle");
			// The visibility and locked toggles act on every selected object, here Sign(1) and
			// Sign.
			Assert.False(O(run, "Sign(1)").gameObject.activeSelf || O(run, "Sign").gameObject.activeSelf);
			Assert.True(O(run, "Sign(1)").myFC.getLocked() && O(run, "Sign").myFC.getLocked());

			run.Do("click " + Lines + "[4]/Object/VarButton");
			// The VarButton on Health's row opens its variable rows below, one named value at row
			// 14.
			Assert.Contains(Lines + "[14]/Variable/Name: value", run.Look());
			run.Do("type " + Lines + "[5]/Variable/ValueField 50");
			// Typing 50 into the value field at row 5 sets Health's x to 50.
			Assert.Equal("50,-200", Pos(O(run, "Health")));
			// A second click closes the variable rows.
			run.Do("click " + Lines + "[4]/Object/VarButton");

			// A line dropped above the rows goes to the back, out of its parent.
			run.Do("press " + Lines + "[2]/Object");
			run.Do("mouse 1180 719");
			run.Do("mouseup 0");
			// Row 2 was Cup; it now follows Background and has no parent.
			Assert.Equal("Background,Cup,Sign(1),Sign,Health,Board", Names(run));
			Assert.Equal("", O(run, "Cup").myParentName);
			// A typed name is cleaned before it is made unique.
			run.Do("type " + Lines + "[5]/Object/NameField Sig n");
			// Row 5 is Board, and "Sig n" becomes Sign(2) because Sign and Sign(1) exist.
			Assert.Equal("Background,Cup,Sign(1),Sign,Health,Sign(2)", Names(run));

			run.Do("key Escape");
			// Escape saves, and the node's actionTarget now reads Sign(1).
			Assert.Contains("\"actionTarget\": \"Sign(1)\"", Saved(run, "01_Room.json"));
			Assert.Equal("", run.Errors);
		}
	}

	// The layer panel's rows (Background, Chair, Table, Tree) are 17 high from its top at screen height 720. Tree's line
	// goes onto Chair's row, then, as Chair's child under it, onto Table's.
	[Fact]
	public void ALineDraggedOntoARowBecomesThatRowsChild()
	{
		string room = GameRun.Scene("Room").Replace("\"furniture\": []", "\"furniture\": [" + string.Join(",",
			F("Chair", "Chair", "Object", 0, 0, 100, 100), F("Table", "Table", "Object", 200, 0, 100, 100), F("Tree", "Tree", "Object", -200, 0, 100, 100)) + "]");
		using (var run = new GameRun(root => GameRun.WriteProject(root, "00_Demo", "Demo", "Room", null, "01_Room", room), "sceneCreator"))
		{
			run.Do("press " + Lines + "[3]/Object");
			// Rows are 17 high from the top at 720, so y 694.5 is 25.5 down, the middle of the
			// second row, which is Chair's.
			run.Do("mouse 1180 694.5");
			run.Do("mouseup 0");
			Assert.Equal("Chair", O(run, "Tree").myParentName);
			run.Do("press " + Lines + "[2]/Object");
			// Tree now sits under Chair as row 2, so Table is row 4, and y 660.5 is 59.5 down, the
			// middle of that row.
			run.Do("mouse 1180 660.5");
			run.Do("mouseup 0");
			Assert.Equal("Table", O(run, "Tree").myParentName);
			run.Do("key Escape");
			// Escape saves Tree's new parent.
			Assert.Contains("\"parentName\": \"Table\"", Saved(run, "01_Room.json"));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void SavesAMinuteAfterAChangeAndOnLeavingWithAThumbnail()
	{
		using (var run = Room())
		{
			run.Do("click " + Book + "AssetsTab");
			run.Do("click " + Palette + "[0]/Chair");
			// LeftArrow nudges the new Chair to -1,0.
			run.Do("key LeftArrow");
			run.Do("wait 59");
			Assert.DoesNotContain("\"name\": \"Chair\"", Saved(run, "01_Room.json"));
			run.Do("wait 2");
			// Fifty-nine seconds after the change nothing is saved; by sixty-one the Chair is in
			// the file, still with no thumbnail.
			Assert.Contains("\"name\": \"Chair\"", Saved(run, "01_Room.json"));
			Assert.False(File.Exists(run.Data("StreamingAssets/NewProjectSystem/00_Demo/01_Room.png")));
			run.Do("key Escape");
			run.Do("wait 0.1");
			Assert.StartsWith("scene: projectScreen", run.Look());
			byte[] png = File.ReadAllBytes(run.Data("StreamingAssets/NewProjectSystem/00_Demo/01_Room.png"));
			// Width and height are read from the PNG header at bytes 16 to 23, which hold them
			// big-endian; only the low two bytes of each are used.
			Assert.Equal("320x180", (png[18] * 256 + png[19]) + "x" + (png[22] * 256 + png[23]));
			Assert.Contains("SceneButton(Clone)[0]/CustomSceneThumbnail", run.Look());
			// Reopening the layout from the scene button loads the saved Chair last in the order.
			run.Do("click Canvas/ScrollView/ButtonHolder/SceneButton(Clone)[0]/LayoutButton");
			Assert.Equal("-1,0", Pos(O(run, "Chair")));
			Assert.Equal("Background,Table,Cup,Sign,Health,Board,Chair", Names(run));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void NavBarLeadsToTheOtherScreensAndScenes()
	{
		using (var run = Room())
		{
			const string Nav = "Canvas/SharedNav/", Picker = Nav + "BottomBar/ScenePicker/Holder/ScenePickerAtom(Clone)";
			string look = run.Look();
			Assert.Contains(Picker + "[0]/Title: Room", look);
			Assert.Contains(Picker + "[1]/Title: Hall", look);
			run.Do("click " + Book + "AssetsTab");
			run.Do("click " + Palette + "[0]/Chair");
			// Picking Hall saves Room, unsaved Chair included, before Hall opens with only its
			// Background.
			run.Do("click " + Picker + "[1]");
			run.Do("wait 0.1");
			Assert.Contains("\"name\": \"Chair\"", Saved(run, "01_Room.json"));
			Assert.Equal("Hall", run.Get(run.Instance("GameControl"), "sceneName"));
			Assert.Equal("Background", Names(run));
			// Each nav button loads its screen; after each one other than the runner, the layout
			// button leads back to the editor.
			foreach (var (button, scene) in new[] { ("ScriptButton", "scriptor"), ("LayoutButton", "sceneCreator"), ("PlayButton", "ScenarioRunner") })
			{
				run.Do("click " + Nav + "TopBar/" + button);
				Assert.StartsWith("scene: " + scene, run.Look());
				run.Do("wait 0.5");
				if (scene != "ScenarioRunner") run.Do("click " + (scene == "scriptor" ? "Canvas/SharedNav/TopBar/LayoutButton" : Nav + "TopBar/LayoutButton"));
			}
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void TheTagsCsvKeepsItsRowsOverStarts()
	{
		// The CSV is written with \r\n line endings.
		using (var run = new GameRun(root => { Demo(root); File.WriteAllText(Path.Combine(root, "Assets/StreamingAssets/ObjectTags.csv"), "name,tags\r\nChair,Objects\r\n"); }, "sceneCreator"))
		{
			run.Do("click Canvas/SharedNav/TopBar/LayoutButton");
			// Reopening the editor rewrites ObjectTags.csv with \n endings and the same rows.
			Assert.Equal("name,tags\nChair,Objects\n", File.ReadAllText(run.Data("StreamingAssets/ObjectTags.csv")));
		}
	}

	[Fact]
	public void PastedChildrenKnowTheirParents()
	{
		using (var run = Room())
		{
			// Row 2 is Cup, which lies inside Table, so its pasted copy Cup(1) lists Table as its
			// only parent.
			run.Do("click " + Lines + "[2]/Object");
			run.Do("click Canvas/Toolbar/copyHit");
			run.Do("click Canvas/Toolbar/pasteHit");
			Assert.Equal("Table", ((IEnumerable)O(run, "Cup(1)").parentList).Cast<dynamic>().Single().name);
			Assert.Equal("", run.Errors);
		}
	}
}

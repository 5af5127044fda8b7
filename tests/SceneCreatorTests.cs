using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

// The layout editor (scene sceneCreator): placing and arranging a scene's objects and saving them.
public class SceneCreatorTests
{
	const string Book = "Canvas/ObjectPanel/", Palette = Book + "Palette/FurnitureButton(Clone)", Scene = "Canvas/SceneHolder/CanvasScene/";
	const string Frame = "Canvas/SceneHolder/AdjustmentControl/", Lines = "Canvas/LayerPanel/Atoms/LayerLine(Clone)";

	static string F(string name, string image, string type, int x, int y, int w, int h, string more = "")
	{
		return "{\"name\":\"" + name + "\",\"image\":\"" + image + "\",\"objectType\":\"" + type + "\",\"pos\":{\"x\":" + x + ",\"y\":" + y + ",\"z\":0},\"size\":{\"x\":" + w + ",\"y\":" + h +
			"},\"visible\":true,\"color\":\"FFFFFF\",\"textcolor\":\"000000\",\"fontSize\":20" + more + "}";
	}

	// Project Demo: Room (its own background, a rotated table holding a hidden cup, a text, a meter, a locked panel) and Hall.
	static void Demo(string root)
	{
		string room = GameRun.Scene("Room").Replace("\"furniture\": []", "\"furniture\": [" + string.Join(",",
			F("Background", "Background1", "Object", 0, 0, 960, 540, ",\"locked\":true"),
			F("Table", "Table", "Object", 100, 50, 200, 100, ",\"rotation\":30"),
			F("Cup", "Chair", "Object", 10, 20, 50, 50, ",\"parentName\":\"Table\"").Replace("\"visible\":true", "\"visible\":false"),
			F("Sign", "", "Text", -200, 100, 300, 60, ",\"text\":\"Hello\",\"fontSize\":30"),
			F("Health", "MeterBar", "Meter", 0, -200, 200, 40, ",\"value\":70"),
			F("Board", "PanelGrey", "Panel", 300, -100, 300, 200, ",\"locked\":true")) + "]").Replace("Background9", "Background1");
		GameRun.WriteProject(root, "00_Demo", "Demo", "Room", null, "01_Room", room, "02_Hall", GameRun.Scene("Hall"));
	}

	static GameRun Room() { return new GameRun(Demo, "sceneCreator"); }
	static dynamic Ssli(GameRun run) { return run.Instance("SceneSaveLoadInstance"); }
	static dynamic O(GameRun run, string name) { return Ssli(run).findObjectControl(name); }
	static string Names(GameRun run) { return string.Join(",", ((IEnumerable)Ssli(run).sceneObjects).Cast<dynamic>().Select(o => (string)o.name)); }
	static string Selected(GameRun run) { return string.Join(",", ((IEnumerable)Ssli(run).book.adjustmentControl.currentTargetList).Cast<dynamic>().Select(o => (string)o.name)); }
	static string Pos(dynamic oc) { return oc.myRT.anchoredPosition.x + "," + oc.myRT.anchoredPosition.y; }
	static string Size(dynamic oc) { return oc.myFC.getSizeDelta().x + "," + oc.myFC.getSizeDelta().y; }
	static float Angle(dynamic oc) { return oc.myRT.localRotation.eulerAngles.z; }
	static string Saved(GameRun run, string file) { return File.ReadAllText(run.Data("StreamingAssets/NewProjectSystem/00_Demo/" + file)); }

	[Fact]
	public void OpensTheSceneAsSaved()
	{
		using (var run = Room())
		{
			Assert.Equal("Background,Table,Cup,Sign,Health,Board", Names(run));
			Assert.Equal("100,50", Pos(O(run, "Table")));
			Assert.Equal("200,100", Size(O(run, "Table")));
			Assert.Equal(30f, Angle(O(run, "Table")), 3);
			Assert.Equal("Table", O(run, "Cup").transform.parent.name);
			Assert.False(O(run, "Cup").gameObject.activeSelf);
			Assert.True(O(run, "Board").myFC.getLocked());
			Assert.Equal(70f, O(run, "Health").myValue);
			Assert.Equal(4, O(run, "Board").transform.GetSiblingIndex());
			string look = run.Look();
			Assert.Contains(Scene + "Background: image: Background1", look);
			Assert.Contains(Scene + "Sign/Text: Hello", look);
			Assert.Equal(30, O(run, "Sign").getFontSize());
			Assert.DoesNotContain("QuickTutorial", look);
			Assert.Equal("", run.Errors);
		}
		// A scene made on the project screen opens with the tutorial, which a click closes.
		using (var run = new GameRun(Demo, "projectScreen"))
		{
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
			for (int i = 0; i < 40; i++) File.Copy(Path.Combine(root, "Assets/Resources/Palette/Objects/Chair.png"), Path.Combine(root, "Assets/Resources/Palette/Objects/Obj" + i.ToString("00") + ".png"));
		}, "sceneCreator"))
		{
			string look = run.Look();
			Assert.Contains(Palette + "[0]/Boy: image: Boy", look);
			Assert.Contains(Palette + "[1]/Girl: image: Girl", look);
			Assert.DoesNotContain("CategoryDropdown", look);
			run.Do("click " + Book + "AssetsTab");
			Assert.Contains(Palette + "[11]/Obj10: image: Obj10", run.Look());
			run.Do("click " + Book + "Pages/RightArrow");
			Assert.Contains(Palette + "[0]/Obj11", run.Look());
			run.Do("click " + Book + "Pages/Page3");
			look = run.Look();
			Assert.Contains(Palette + "[0]/Obj23", look);
			Assert.Contains(Book + "Pages/Page1/Text: 2", look);
			run.Do("choose " + Book + "CategoryDropdown 0");
			Assert.Contains(Palette + "[0]/foregroundImage: image: Background9", run.Look());
			// The layout editor opened again shows the objects on the page left last.
			run.Do("click Canvas/SharedNav/TopBar/LayoutButton");
			run.Do("click " + Book + "AssetsTab");
			Assert.Contains(Palette + "[0]/Obj23", run.Look());
			run.Do("type " + Book + "Search TA");
			look = run.Look();
			Assert.Contains(Palette + "/Table: image: Table", look);
			Assert.DoesNotContain(Palette + "[1]", look);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void ObjectsArePlacedByClickOrDragAndTheBackgroundSet()
	{
		using (var run = Room())
		{
			run.Do("click " + Book + "AssetsTab");
			run.Do("click " + Palette + "[0]/Chair");
			Assert.Equal("0,0", Pos(O(run, "Chair")));
			Assert.Equal("100,100", Size(O(run, "Chair")));
			Assert.Equal("Chair", Selected(run));
			run.Do("press " + Palette + "[1]/Table");
			run.Do("mouse 700 400");
			run.Do("mouseup 0");
			Assert.Equal("120,80", Pos(O(run, "Table(1)")));
			Assert.Equal("Table(1)", Selected(run));
			run.Do("press " + Palette + "[2]/Tree");
			run.Do("mouse 100 500");
			run.Do("mouseup 0");
			Assert.Null(O(run, "Tree"));
			run.Do("choose " + Book + "CategoryDropdown 0");
			run.Do("click " + Palette + "[0]/Background9");
			Assert.Contains(Scene + "Background: image: Background9", run.Look());
			run.Do("choose " + Book + "CategoryDropdown 2");
			run.Do("click " + Palette + "[0]/Text");
			run.Do("click " + Palette + "[1]/ButtonBlue");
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
			Assert.Equal("Table,Sign", Selected(run));
			run.Do("wait 0.3");
			run.Do("press " + Scene + "Table");
			run.Do("mouse 740 385");
			run.Do("mouseup 0");
			run.Do("key RightArrow");
			Assert.Equal("201,50", Pos(O(run, "Table")));
			Assert.Equal("-99,100", Pos(O(run, "Sign")));

			// A corner keeps the size's ratio, with Shift the image's (100x100 with none); a side changes one axis.
			run.Do("click Canvas/SceneBack");
			run.Do("click " + Scene + "Sign");
			run.Do("press " + Frame + "Corner0");
			run.Do("mouse 600 400");
			run.Do("mouseup 0");
			dynamic size = O(run, "Sign").myFC.getSizeDelta();
			Assert.Equal(5f, (float)(size.x / size.y), 3);
			Assert.True(size.x < 300f);
			run.Do("hold LeftShift");
			run.Do("press " + Frame + "Corner2");
			run.Do("mouse 500 400");
			run.Do("mouseup 0");
			run.Do("release LeftShift");
			size = O(run, "Sign").myFC.getSizeDelta();
			Assert.Equal((float)size.x, (float)size.y, 3);
			run.Do("press " + Frame + "Side0");
			run.Do("mouse 700 400");
			run.Do("mouseup 0");
			Assert.Equal("x", Size(O(run, "Sign")) + " " + Pos(O(run, "Sign")) + " " + size.x);

			// The handle turns the object; with Shift in steps of 22.5 degrees.
			run.Do("click Canvas/SceneBack");
			run.Do("click " + Scene + "Health");
			run.Do("press " + Frame + "Rotate");
			run.Do("hold LeftShift");
			run.Do("mouse 600 300");
			run.Do("mouseup 0");
			run.Do("release LeftShift");
			Assert.Equal(0f, Angle(O(run, "Health")));
			Assert.Equal("", run.Errors);
		}
	}
}

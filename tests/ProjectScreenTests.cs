/*
 * Drives the project screen of a run whose NewProjectSystem folder holds only the projects each
 * test writes, and checks both what look prints and the files left on disk. Folder and file names
 * carry a two-digit order prefix and the title with spaces and punctuation removed, so renames,
 * duplicates and deletions are judged by how those names shift. The info file's initial_scene and
 * the scenes' nextScript must follow renames and deletions. The last test calls SaveToPrefs'
 * naming helpers directly.
 */
using System.IO;
using Xunit;

// The project screen: the project's settings, its scenes, loading from disk, and SaveToPrefs' naming rules.
public class ProjectScreenTests
{
	const string Holder = "Canvas/ScrollView/ButtonHolder/";
	/// <summary>
	/// An end node whose nextScript points at Intro; it is given to Outro so that renaming Intro
	/// can be seen reaching it.
	/// </summary>
	const string EndToIntro = "{\"0\":{\"type\":\"end\",\"index\":\"0\",\"next\":\"-1\",\"nextScript\":\"Intro\",\"transitionText\":\"None\"}}";

	/// <summary>
	/// Alpha has Intro and then Outro; Beta has no scenes and no initial scene, and its title is
	/// the one a rename to Beta collides with.
	/// </summary>
	static void Alpha(string root)
	{
		GameRun.WriteProject(root, "00_Alpha", "Alpha", "Intro", null, "01_Intro", GameRun.Scene("Intro"), "02_Outro", GameRun.Scene("Outro", EndToIntro));
		GameRun.WriteProject(root, "01_Beta", "Beta", "", null);
	}

	static string Dir(GameRun run, string folder) { return Path.Combine(run.Data("StreamingAssets/NewProjectSystem"), folder); }
	static string Read(GameRun run, string file) { return File.ReadAllText(Path.Combine(run.Data("StreamingAssets/NewProjectSystem"), file)); }

	[Fact]
	public void ProjectSettingsAreRenamedDescribedPublishedAndSaved()
	{
		using (var run = new GameRun(Alpha, "projectScreen"))
		{
			// Beta is already a project title, so the input goes back to Alpha; Gamma is accepted,
			// and the folder 00_Alpha disappears.
			run.Do("type Canvas/TitleInput Beta");
			Assert.Contains("Canvas/TitleInput: input: Alpha", run.Look());
			run.Do("type Canvas/TitleInput Gamma");
			Assert.Contains("Canvas/TitleText: Gamma", run.Look());
			Assert.False(Directory.Exists(Dir(run, "00_Alpha")));
			// A title that cleans to the same folder name keeps the folder and its info file.
			run.Do("type Canvas/TitleInput Gamma!");
			Assert.Contains("Canvas/TitleText: Gamma!", run.Look());
			Assert.True(File.Exists(Path.Combine(Dir(run, "00_Gamma"), "00_Gamma.json")));
			run.Do("type Canvas/DescriptionInput About it");
			// Option 1 is the second scene, Outro, which the publish click writes as
			// initial_scene.
			run.Do("choose Canvas/InitialSceneDropdown 1");
			run.Do("click Canvas/PublishButton");
			string info = Read(run, "00_Gamma/00_Gamma.json");
			Assert.Contains("\"description\":\"About it\"", info);
			Assert.Contains("\"initial_scene\":\"Outro\"", info);
			Assert.Contains("\"published\":\"true\"", info);
			// Leaving with Escape saves again, so last_edit no longer holds the Never it was
			// written with.
			run.Do("key Escape");
			Assert.StartsWith("scene: titleScreen", run.Look());
			Assert.DoesNotContain("Never", Read(run, "00_Gamma/00_Gamma.json"));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void ScenesAreDuplicatedRenamedDeletedAndCreated()
	{
		using (var run = new GameRun(Alpha, "projectScreen"))
		{
			run.Do("click " + Holder + "SceneButton(Clone)[0]/DuplicateButton");
			// The copy is placed right after Intro, so Outro's file moves from 02 to 03.
			Assert.Contains("SceneButton(Clone)[1]/TitleText: Intro copy 1", run.Look());
			Assert.True(File.Exists(Path.Combine(Dir(run, "00_Alpha"), "03_Outro.json")));

			// The empty title, the project's own title Alpha and the existing Outro are each
			// refused, which the check at the top of the next pass sees as Intro still shown; Open
			// Day is accepted, and its file name drops the space.
			foreach (string title in new[] { "", "Alpha", "Outro", "Open Day" })
			{
				Assert.Contains("SceneButton(Clone)[0]/TitleText: Intro", run.Look());
				run.Do("click " + Holder + "SceneButton(Clone)[0]/EditNameButton");
				run.Do("type " + Holder + "SceneButton(Clone)[0]/TitleInput " + title);
			}
			Assert.True(File.Exists(Path.Combine(Dir(run, "00_Alpha"), "01_OpenDay.json")));
			Assert.Contains("\"nextScript\": \"Open Day\"", Read(run, "00_Alpha/03_Outro.json"));
			Assert.Contains("\"initial_scene\":\"Open Day\"", Read(run, "00_Alpha/00_Alpha.json"));

			// Deleting the copy at 02 moves Outro back from 03 to 02; deleting Open Day, the
			// initial scene, empties initial_scene.
			run.Do("click " + Holder + "SceneButton(Clone)[1]");
			run.Do("key Delete");
			run.Do("click Canvas/ConfirmPanel(Clone)/YesButton");
			Assert.False(File.Exists(Path.Combine(Dir(run, "00_Alpha"), "02_Introcopy1.json")));
			Assert.True(File.Exists(Path.Combine(Dir(run, "00_Alpha"), "02_Outro.json")));
			run.Do("click " + Holder + "SceneButton(Clone)[0]/DeleteButton");
			run.Do("click Canvas/ConfirmPanel(Clone)/YesButton");
			Assert.Contains("\"initial_scene\":\"\"", Read(run, "00_Alpha/00_Alpha.json"));
			Assert.Equal("", run.Errors);

			// With one scene left, the new one is named Scene 2 and filed as 02_Scene2.
			run.Do("click " + Holder + "NewSceneButton(Clone)");
			Assert.StartsWith("scene: sceneCreator", run.Look());
			Assert.Contains("\"title\": \"Scene 2\"", Read(run, "00_Alpha/02_Scene2.json"));
		}
	}

	[Fact]
	public void ScenesOpenInEachEditor()
	{
		// A new run for each button, since each button leaves the project screen; each must also
		// set GameControl's sceneName to the scene clicked.
		foreach (var (button, scene) in new[] { ("LayoutButton", "sceneCreator"), ("ScriptButton", "scriptor"), ("PlayButton", "ScenarioRunner") })
			using (var run = new GameRun(Alpha, "projectScreen"))
			{
				run.Do("click " + Holder + "SceneButton(Clone)[0]/" + button);
				Assert.StartsWith("scene: " + scene, run.Look());
				Assert.Equal("Intro", run.Get(run.Instance("GameControl"), "sceneName"));
			}
	}

	[Fact]
	public void GlobalVariablesAreAddedEditedAndDeleted()
	{
		using (var run = new GameRun(root => GameRun.WriteProject(root, "00_Alpha", "Alpha", "", "{\"name\":\"score\",\"value\":\"1\",\"type\":\"Int\",\"kind\":\"Independent\"}",
			"01_Intro", GameRun.Scene("Intro", "{\"0\":{\"type\":\"dialogue\",\"index\":\"0\",\"next\":\"-1\",\"content\":\"Hello {score}\",\"owner\":\"\"}}")), "projectScreen"))
		{
			const string V = "Canvas/VariablePanel/";
			// TypeDropdown option 1 is written as Int in the info file.
			run.Do("click " + V + "Buttons/AddVariableButton");
			run.Do("type " + V + "VariableEditor/NameInput lives");
			run.Do("choose " + V + "VariableEditor/TypeDropdown 1");
			run.Do("type " + V + "VariableEditor/ValueInput 3");
			run.Do("click " + V + "VariableEditor/SubmitButton");
			Assert.Contains("{\"name\":\"lives\",\"value\":\"3\",\"type\":\"Int\"", Read(run, "00_Alpha/00_Alpha.json"));
			Assert.Contains("LayerLine(Clone)[1]/GlobalVar/Name: lives", run.Look());
			run.Do("click " + V + "ScrollView/AtomHolder/LayerLine(Clone)[0]/GlobalVar");
			run.Do("click " + V + "ScrollView/AtomHolder/LayerLine(Clone)[0]/GlobalVar");
			run.Do("type " + V + "VariableEditor/ValueInput 7");
			run.Do("click " + V + "VariableEditor/SubmitButton");
			Assert.Contains("{\"name\":\"score\",\"value\":\"7\"", Read(run, "00_Alpha/00_Alpha.json"));
			run.Do("click " + V + "ScrollView/AtomHolder/LayerLine(Clone)[1]/GlobalVar");
			run.Do("key Delete");
			Assert.DoesNotContain("lives", Read(run, "00_Alpha/00_Alpha.json"));
			Assert.Contains("score", Read(run, "00_Alpha/00_Alpha.json"));
			// A rename changes the references in the scenes' text, through an emptied name too, and not the JSON's braces.
			run.Do("click " + V + "ScrollView/AtomHolder/LayerLine(Clone)[0]/GlobalVar");
			run.Do("click " + V + "ScrollView/AtomHolder/LayerLine(Clone)[0]/GlobalVar");
			run.Do("type " + V + "VariableEditor/NameInput");
			run.Do("type " + V + "VariableEditor/NameInput points");
			Assert.Contains("Hello {points}", Read(run, "00_Alpha/01_Intro.json"));
			Assert.Contains("\"characterManipulations\": {}", Read(run, "00_Alpha/01_Intro.json"));
			// The screen's delete button deletes the project through the confirm panel.
			run.Do("click Canvas/DeleteButton");
			run.Do("click Canvas/ConfirmPanel(Clone)/YesButton");
			Assert.StartsWith("scene: titleScreen", run.Look());
			Assert.False(Directory.Exists(Dir(run, "00_Alpha")));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void ProjectsOnDiskLoadRenumberedWithTitles()
	{
		using (var run = new GameRun(root => {
			// Folder 05 and scenes 03 and 07 are renumbered to 00, 01 and 02 on load; 03_Old has
			// no title, so it gets Old from its file name.
			GameRun.WriteProject(root, "05_Alpha", "Alpha", "", "{\"name\":\"score\",\"value\":\"3\",\"type\":\"Int\",\"kind\":\"Independent\"}",
				"03_Old", GameRun.Scene(null), "07_New", GameRun.Scene("New"));
			// The first scene's thumbnail (a 1x1 PNG) shows on the project's button and moves with its scene.
			File.WriteAllBytes(Path.Combine(root, "Assets/StreamingAssets/NewProjectSystem/05_Alpha/03_Old.png"), System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}))
		{
			Assert.Contains("ProjectButton(Clone)/CustomProjectThumbnail: image", run.Look());
			Assert.True(File.Exists(Path.Combine(Dir(run, "00_Alpha"), "01_Old.png")));
			Assert.Contains("TitleText: Alpha", run.Look());
			Assert.Contains("\"title\": \"Old\"", Read(run, "00_Alpha/01_Old.json"));
			Assert.True(File.Exists(Path.Combine(Dir(run, "00_Alpha"), "02_New.json")));
			object vars = GameRun.Call(run.GameType("VariableControl"), "getVariableAtom", "score");
			// The project's score variable is loaded with its stored value 3.
			Assert.Equal("3", vars.GetType().GetMethod("writeValue").Invoke(vars, null));
		}
	}

	[Fact]
	public void FoldersWhoseTitlesCleanAlikeKeepTheirFilesWhenOneIsInserted()
	{
		using (var run = new GameRun(root => {
			GameRun.WriteProject(root, "00_A", "A", "", null);
			// Both 01_MyGame (My Game) and 02_MyGame (MyGame) clean to MyGame, and My Game's
			// scenes Open Day and OpenDay clean alike too.
			GameRun.WriteProject(root, "01_MyGame", "My Game", "", null, "01_Intro", GameRun.Scene("Intro"), "02_OpenDay", GameRun.Scene("Open Day"), "03_OpenDay", GameRun.Scene("OpenDay"));
			GameRun.WriteProject(root, "02_MyGame", "MyGame", "", null, "01_Two", GameRun.Scene("Two"));
		}))
		{
			// After the duplicate is inserted, each project's files stay together under its
			// renumbered folder: Two under 03_MyGame, and My Game's scenes under 02_MyGame.
			run.Do("click " + Holder + "ProjectButton(Clone)[2]/DuplicateButton");
			Assert.True(File.Exists(Path.Combine(Dir(run, "03_MyGame"), "01_Two.json")));
			Assert.True(File.Exists(Path.Combine(Dir(run, "02_MyGame"), "03_OpenDay.json")));
			run.Do("click " + Holder + "ProjectButton(Clone)[1]/EditButton");
			// Duplicating Intro shifts 03_OpenDay to 04, and that scene keeps the title OpenDay,
			// apart from Open Day.
			run.Do("click " + Holder + "SceneButton(Clone)[0]/DuplicateButton");
			Assert.Contains("SceneButton(Clone)[1]/TitleText: Intro copy 1", run.Look());
			Assert.Contains("\"title\": \"OpenDay\"", Read(run, "02_MyGame/04_OpenDay.json"));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void PastedSceneJsonReplacesTheScene()
	{
		using (var run = new GameRun(Alpha, "projectScreen"))
		{
			// C is held through the click, and look afterwards shows no Intro copy; finishPaste
			// then gets Intro's JSON with its background changed, and the file takes the new JSON.
			GameRun.Call(run.GameType("UnityEngine.Input"), "Hold", run.GameType("UnityEngine.KeyCode").GetField("C").GetValue(null), true);
			run.Do("click " + Holder + "SceneButton(Clone)[0]/DuplicateButton");
			object canvas = GameRun.Call(run.GameType("UnityEngine.GameObject"), "Find", "Canvas");
			canvas.GetType().GetMethod("SendMessage", new[] { typeof(string), typeof(object) }).Invoke(canvas, new object[] { "finishPaste", GameRun.Scene("Intro").Replace("Background9", "Background3") });
			Assert.Contains("Background3", Read(run, "00_Alpha/01_Intro.json"));
			Assert.DoesNotContain("Intro copy", run.Look());
		}
	}

	[Fact]
	public void SaveToPrefsNamingRules()
	{
		using (var run = new GameRun(root => { Alpha(root); GameRun.WriteProject(root, "02_My_Game", "My_Game", "", null, "01_Start", GameRun.Scene("Start")); }))
		{
			System.Type s = run.GameType("SaveToPrefs");
			// Only a numeric suffix counts as a copy number: copy 2 is stripped, and copy x is
			// kept.
			Assert.Equal("Grey Jay", GameRun.Call(s, "getBaseName", "Grey Jay copy 2"));
			Assert.Equal("Jay copy x", GameRun.Call(s, "getBaseName", "Jay copy x"));
			// Alpha copy 7 reduces to Alpha, and the copy number it is given is 1.
			Assert.Equal("Alpha copy 1", GameRun.Call(s, "getDuplicateProjectName", "Alpha copy 7"));
			// Alpha has two scenes, so the default name is Scene 3.
			Assert.Equal("Scene 3", GameRun.Call(s, "getDefaultSceneName", "Alpha"));
			Assert.Equal("07_", GameRun.Call(s, "GetProjectPrefix", 7));
			// The space and the ! are dropped; removePrefix below strips only the leading 03_ and
			// keeps the underscore inside My_Scene.
			Assert.Equal("MyGame", GameRun.Call(s, "GetProjectPathTitle", "My Game!"));
			Assert.Equal("My_Scene", GameRun.Call(s, "removePrefix", "03_My_Scene"));
			// Start is the first scene of My_Game, at index 0; renaming Alpha to its own title
			// returns false.
			Assert.Equal(0, GameRun.Call(s, "grabSceneIntByName", "My_Game", "Start"));
			Assert.False((bool)GameRun.Call(s, "changeProjectTitle", "Alpha", "Alpha"));
		}
	}
}

/*
 * Drives the title and project screens through GameRun's click, key and look commands, checking
 * projects stored under StreamingAssets/NewProjectSystem. A project folder is named with a
 * two-digit position and its title without spaces, and holds an info file that starts with 00_.
 * The helpers reach game state by reflection on the run's own types, such as SaveToPrefs and
 * GameControl.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;

// The title and project screens: projects and scenes on disk.
public class TitleScreenTests
{
	const string Holder = "Canvas/ScrollView/ButtonHolder/";
	/// <summary>
	/// One Int variable, score.
	/// </summary>
	const string Var = "{\"name\":\"score\",\"value\":\"1\",\"type\":\"Int\",\"kind\":\"Independent\"}";
	/// <summary>
	/// A single end node that goes on to Intro.
	/// </summary>
	const string EndToIntro = "{\"0\":{\"type\":\"end\",\"index\":\"0\",\"next\":\"-1\",\"nextScript\":\"Intro\",\"transitionText\":\"None\"}}";

	static string Projects(GameRun run) { return run.Data("StreamingAssets/NewProjectSystem"); }

	// Alpha (scenes Intro, the initial one, and Outro, which ends by going to Intro; a variable) and My_Beta (no scenes).
	static void TwoProjects(string root)
	{
		// Alpha is stored first with two scenes and a variable; My_Beta follows with no initial
		// scene and no variables.
		GameRun.WriteProject(root, "00_Alpha", "Alpha", "Intro", Var, "01_Intro", GameRun.Scene("Intro"), "02_Outro", GameRun.Scene("Outro", EndToIntro));
		GameRun.WriteProject(root, "01_My_Beta", "My_Beta", "", null);
	}

	/// <summary>
	/// Reflectively calls SaveToPrefs.grabProjectByName on the run's copy of the type.
	/// </summary>
	static object Project(GameRun run, string title) { return GameRun.Call(run.GameType("SaveToPrefs"), "grabProjectByName", title); }
	static object Field(object o, string name) { return o.GetType().GetField(name).GetValue(o); }
	/// <summary>
	/// The info file is "00_" plus the folder name without its position; for example, 01_My_Beta
	/// gives 00_My_Beta.json.
	/// </summary>
	static string Info(GameRun run, string folder) { return File.ReadAllText(Path.Combine(Projects(run), folder, "00_" + folder.Substring(3) + ".json")); }

	[Fact]
	public void TitleScreenShowsVersionAndMakesNewProjects()
	{
		using (var run = new GameRun())
		{
			string look = run.Look();
			Assert.Contains("Canvas/VersionText: Version 2.3.5", look);
			Assert.Contains("NewProjectButton(Clone)/Label: New Project", look);
			// The second click gets "New Project 1", since the first name is taken.
			run.Do("click " + Holder + "NewProjectButton(Clone)");
			run.Do("click " + Holder + "NewProjectButton(Clone)");
			look = run.Look();
			// The newest project lists first, and its folder drops the spaces.
			Assert.Contains("ProjectButton(Clone)[0]/TitleText: New Project 1", look);
			Assert.Contains("ProjectButton(Clone)[1]/TitleText: New Project", look);
			Assert.Contains("ProjectButton(Clone)[1]/LastEditedText: Last Edited: Never", look);
			Assert.True(File.Exists(Path.Combine(Projects(run), "00_NewProject/00_NewProject.json")));
			Assert.True(File.Exists(Path.Combine(Projects(run), "01_NewProject1/00_NewProject1.json")));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void TitleScreenDuplicatesAndDeletesProjects()
	{
		using (var run = new GameRun(TwoProjects))
		{
			string look = run.Look();
			Assert.True(look.IndexOf("TitleText: My_Beta") < look.IndexOf("TitleText: Alpha"), "the last stored shows first");
			// Entry 1 is Alpha. Its copy takes position 01 with all its scenes, and My_Beta moves
			// to 02.
			run.Do("click " + Holder + "ProjectButton(Clone)[1]/DuplicateButton");
			Assert.Contains("ProjectButton(Clone)[1]/TitleText: Alpha copy 1", run.Look());
			Assert.True(File.Exists(Path.Combine(Projects(run), "01_Alphacopy1/02_Outro.json")));
			Assert.True(File.Exists(Path.Combine(Projects(run), "02_My_Beta/00_My_Beta.json")));
			// The copy's variables are its own: emptying them leaves the original's.
			Type atoms = typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(typeof(string), run.GameType("VariableAtom"));
			// Gives the copy an empty variable table; the original must still hold its one
			// variable.
			GameRun.Call(run.GameType("SaveToPrefs"), "changeProjectVariables", "Alpha copy 1", Activator.CreateInstance(atoms));
			Assert.Single((IList)Field(Project(run, "Alpha"), "globalVariables"));

			// Entry 0 is now My_Beta, and its deletion asks for confirmation first.
			run.Do("click " + Holder + "ProjectButton(Clone)[0]/DeleteButton");
			Assert.Contains("Canvas/ConfirmPanel(Clone)/ConfirmText: My_Beta", run.Look());
			run.Do("click Canvas/ConfirmPanel(Clone)/NoButton");
			Assert.True(Directory.Exists(Path.Combine(Projects(run), "02_My_Beta")));
			run.Do("click " + Holder + "ProjectButton(Clone)[0]/DeleteButton");
			run.Do("click Canvas/ConfirmPanel(Clone)/YesButton");
			Assert.False(Directory.Exists(Path.Combine(Projects(run), "02_My_Beta")));
			Assert.DoesNotContain("My_Beta", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void TitleScreenOpensPlaysAndQuits()
	{
		using (var run = new GameRun(TwoProjects))
		{
			// My_Beta has no scenes, so Play opens the project screen rather than running it.
			run.Do("click " + Holder + "ProjectButton(Clone)[0]/PlayButton");
			Assert.StartsWith("scene: projectScreen", run.Look());
			Assert.Contains("Canvas/TitleText: My_Beta", run.Look());
			run.Do("key Escape");
			run.Do("click " + Holder + "ProjectButton(Clone)[1]/EditButton");
			Assert.Contains("Canvas/TitleText: Alpha", run.Look());
			run.Do("click Canvas/BackButton");
			run.Do("click " + Holder + "ProjectButton(Clone)[1]/PlayButton");
			// Playing Alpha runs the scenario at its initial scene, Intro.
			Assert.StartsWith("scene: ScenarioRunner", run.Look());
			Assert.Equal("Intro", run.Get(run.Instance("GameControl"), "sceneName"));
		}
		using (var run = new GameRun())
		{
			run.Do("click Canvas/QuitButton");
			// Quitting only sets the player's QuitRequested flag, which is read here.
			Assert.True((bool)run.Player.GetField("QuitRequested").GetValue(null));
		}
	}
}

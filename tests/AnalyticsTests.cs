// Analytics platforms, the action logger's file log, and the bug report posted to stubs/AssetServer.
using System;
using System.IO;
using System.Linq;
using Xunit;

public class AnalyticsTests
{
	// The action log that the GameControl object's FileAdapter writes under the data root.
	static string LogFile(GameRun run) { return Directory.GetFiles(Path.Combine(run.Root, "PersistentData"), "actions-*.log").Single(); }

	[Fact]
	public void TypingResetRestartsAtTheGameTitleWithANewRunInTheLogThatQuittingCloses()
	{
		using (var run = new GameRun())
		{
			run.Do("keys res");
			run.Do("keys et");
			Assert.StartsWith("scene: RePresentTitle", run.Look());
			// While the game runs, the logger holds the file, so an exclusive open must fail with
			// IOException.
			Assert.Throws<IOException>(() => File.Open(LogFile(run), FileMode.Open, FileAccess.Read, FileShare.None));
			run.Do("quit");
			// After quit, the same exclusive open succeeds, which shows that quitting released the
			// file.
			using (File.Open(LogFile(run), FileMode.Open, FileAccess.Read, FileShare.None)) { }
			Assert.StartsWith("{\"event\":\"BeginRun\",\"run\":\"\",\"time\":", File.ReadAllLines(LogFile(run)).Single());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void SessionRunAndChoicesGoToTheConsoleAndTheLog()
	{
		using (var run = new GameRun())
		{
			// The game's types are reached by reflection, and dynamic lets the test call their
			// members without compile-time references.
			dynamic gc = run.GameType("GameControl").GetField("instance").GetValue(null), analytics = gc.analytics;
			var console = new StringWriter();
			// Redirecting the player's Output to a StringWriter lets the test read what the
			// console logging wrote.
			run.Player.GetField("Output").SetValue(null, console);
			analytics.useScooperLogger = false;
			analytics.useConsoleOutput = true;
			analytics.Initialize();
			analytics.BeginSession();
			gc.sceneName = "Hall";
			analytics.BeginRun();
			analytics.ChoiceHoverStart(0, 2, 1, "Yes");
			analytics.ChoiceHoverEnd(0, 2, 1, "Yes");
			analytics.ChoiceSelect(0, 2, 1, "Yes");
			analytics.ChoiceConfirm(0, 2, 1, "Yes");
			analytics.EndRun();
			// Substring(12) drops the 12-character "[Analytics] " prefix, and Split(" - ")[0]
			// keeps the event name; lines about platforms are filtered out.
			Assert.Equal(new[] { "Begin Session", "Begin Run", "Choice Hover Start", "Choice Hover End", "Choice Hover Select", "Choice Confirm", "End Run" },
				console.ToString().Split('\n').Where(l => l.StartsWith("[Analytics] ") && !l.Contains("Platform")).Select(l => l.Substring(12).Split(" - ")[0]));
			Assert.Contains("Choice Confirm - Scene: Hall At Node: 1 Choice Node: 2 Choice Position: 0 Text: Yes", console.ToString());
			string[] lines = File.ReadAllLines(LogFile(run));
			// The six lines are BeginRun, the four choice events as TakeAction, and EndRun, so the
			// session start writes no line to this log.
			Assert.Equal(6, lines.Length);
			Assert.StartsWith("{\"event\":\"BeginRun\",\"run\":\"\",", lines[0]);
			Assert.StartsWith("{\"event\":\"TakeAction\",\"run\":\"\",\"action\":\"3\",\"data\":{\"ChoiceString\":\"Yes\",\"ChoiceNode\":\"2\",\"AtNode\":\"1\",\"ChoicePosition\":\"0\",\"SceneName\":\"Hall\"},\"time\":", lines[4]);
			Assert.StartsWith("{\"event\":\"EndRun\"", lines[5]);
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void ExampleLoggerKeysLogARunAndItsActions()
	{
		using (var run = new GameRun())
		{
			((dynamic)Activator.CreateInstance(run.GameType("UnityEngine.GameObject"), "Player")).AddComponent(run.GameType("ExampleLogger"));
			foreach (string key in new[] { "UpArrow", "LeftArrow", "W", "A", "S", "D", "Space" }) run.Do("key " + key);
			// Nine lines are expected for seven keys: a BeginRun when the component is added,
			// seven entries for the keys, and a final BeginRun after EndRun.
			Assert.Equal(new[] { "BeginRun level", "TakeAction level 0 {\"key\":\"up\"}", "TakeAction level 0 {\"key\":\"left\"}", "TakeAction level 1 ", "TakeAction level 2 ",
				"TakeAction level 3 ", "TakeAction level 4 ", "EndRun level", "BeginRun level" }, File.ReadAllLines(LogFile(run)).Select(l =>
				{
					dynamic r = run.GameType("SimpleJSON.JSON").GetMethod("Parse").Invoke(null, new object[] { l });
					return (string)(r["event"].Value + " " + r["run"].Value + (r["event"].Value == "TakeAction" ? " " + r["action"].Value + " " + (r["data"] == null ? "" : r["data"].ToString()) : ""));
				}));
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void ABugReportFromTheNavBarReachesTheServer()
	{
		using (var s = new Served(null, null, "sceneCreator", true))
		{
			s.Run.Do("click Canvas/SharedNav/TopBar/BugButton");
			s.Run.Do("type GameControl/BugReporter/BugInput It froze");
			s.Run.Do("type GameControl/BugReporter/NameInput Ann");
			s.Run.Do("type GameControl/BugReporter/EmailInput ann@example.org");
			s.Run.Do("click GameControl/BugReporter/SubmitButton");
			Assert.DoesNotContain("BugReporter", s.Run.Look());
			// The uploaded body joins the bug text, name, email and version with the separators,
			// and it is the only file in uploads.
			Assert.Equal("It froze  --  Ann  --  ann@example.org -- 2.3.5", File.ReadAllText(Directory.GetFiles(Path.Combine(s.Folder, "uploads")).Single()));
			s.Run.Do("click Canvas/SharedNav/TopBar/BugButton");
			// Reopening the reporter shows an empty bug input, so a submit clears the form.
			Assert.Contains("GameControl/BugReporter/BugInput: input: \n", s.Run.Look());
			Assert.Equal("", s.Run.Errors);
		}
	}
}

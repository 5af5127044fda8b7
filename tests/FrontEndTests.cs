/*
 * Drives the title-screen front end with player commands and checks what look prints. The tests
 * cover the curtain and credits, the state choice leading into the tutorial and its end panel with
 * a tip, the in-game menu's resume and its return to the title with continue or restart, and the
 * mute button's icon and static flag. Each test starts its own GameRun, so statics such as
 * transitionText and isMuted begin fresh.
 */
using Xunit;

// The game front end: its title, the state choice, the in-game menu, the end panel, the mute button, "reset".
public class FrontEndTests
{
	// A project that sorts before the shipped state: picking the state must not play it.
	static GameRun Title() { return new GameRun(root => GameRun.WriteProject(root, "00_Alpha", "Alpha", "Intro", null, "01_Intro", GameRun.Scene("Intro")), "RePresentTitle", true); }

	/// <summary>
	/// Starts the game and picks Connecticut; the 3-second wait covers the transition until the
	/// scenario runner shows the tutorial.
	/// </summary>
	static void PlayConnecticut(GameRun run)
	{
		run.Do("click Canvas/MainPanel/StartButton");
		run.Do("click Canvas/StateSelectPanel/ConnecticutButton");
		run.Do("wait 3");
	}

	[Fact]
	public void TitleRaisesCurtainOpensCreditsAndStateChoice()
	{
		using (var run = Title())
		{
			run.Do("wait 1");
			// FindObjectsOfType is called through reflection because the type lives in the run's
			// context; the first title object holds the curtain, whose alpha is 0 once it has
			// risen after a second.
			object title = ((object[])GameRun.Call(run.GameType("UnityEngine.Object"), "FindObjectsOfType", run.GameType("RePresentTitleScene")))[0];
			object curtain = run.Get(title, "curtain");
			object color = curtain.GetType().GetProperty("color").GetValue(curtain);
			Assert.Equal(0f, run.Get(color, "a"));
			run.Do("click Canvas/MainPanel/CreditsButton");
			run.Do("wait 0.5");
			string look = run.Look();
			Assert.Contains("CreditsButton: image: CreditsHover", look);
			Assert.Contains("Canvas/CreditsPanel/CreditsText: Credits", look);
			run.Do("click Canvas/CreditsPanel/CloseButton");
			run.Do("wait 0.5");
			look = run.Look();
			Assert.DoesNotContain("CreditsPanel", look);
			// The newline makes sure the image is exactly Credits and not CreditsHover, which also
			// contains that text.
			Assert.Contains("CreditsButton: image: Credits\n", look);
			run.Do("click Canvas/MainPanel/StartButton");
			Assert.Contains("Canvas/StateSelectPanel/ConnecticutButton/Text: Connecticut", run.Look());
			run.Do("click Canvas/StateSelectPanel/BackButton");
			Assert.Contains("Canvas/MainPanel/StartButton: image: StartHover", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void PickedStatePlaysItsTutorialThenTheNextSceneWithATip()
	{
		using (var run = Title())
		{
			run.Do("click Canvas/MainPanel/StartButton");
			run.Do("click Canvas/StateSelectPanel/ConnecticutButton");
			// Right after the choice the title scene is still showing; the scenario runner arrives
			// only after the wait.
			Assert.StartsWith("scene: RePresentTitle", run.Look());
			run.Do("wait 3");
			string look = run.Look();
			Assert.StartsWith("scene: ScenarioRunner", look);
			Assert.Contains("Welcome to Connecticut.", look);
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 4");
			look = run.Look();
			Assert.Contains("GameControl/Transition/LeadInText: One week before the hearing", look);
			Assert.Contains("A week to go.", look);
			Assert.Contains("GameControl/EndScenePanel/TipText: Here's a tip", look);
			run.Do("click GameControl/EndScenePanel/ReplayButton");
			// Replay sets the static transitionText back to none and closes the end panel; the
			// next click reaches The End without the panel.
			Assert.Equal("none", run.GameType("GameControl").GetField("transitionText").GetValue(null));
			Assert.DoesNotContain("EndScenePanel", run.Look());
			run.Do("click SceneCanvas/ScreenClick");
			look = run.Look();
			Assert.Contains("SceneCanvas/GameEnd/Text: The End", look);
			Assert.DoesNotContain("EndScenePanel", look);
			Assert.Equal("", run.Errors);
		}
	}

	// The runner reports each node it reaches: node 25 of the tutorial gives a negative tip, which comes first.
	[Fact]
	public void ANodeHitInTheTutorialGivesItsTip()
	{
		// Dialogue 0 leads straight to end node 25, so one click after the scene starts reaches
		// node 25.
		const string Nodes = "{\"0\":{\"type\":\"dialogue\",\"index\":\"0\",\"next\":\"25\",\"content\":\"Hi\"},\"25\":{\"type\":\"end\",\"index\":\"25\",\"next\":\"-1\"}}";
		using (var run = new GameRun(root => GameRun.WriteProject(root, "00_Demo", "Demo", "0Tutorial 1", null, "01_Tutorial", GameRun.Scene("0Tutorial 1", Nodes))))
		{
			// No shipped projects are copied here, so the only project button is Demo's.
			run.Do("click Canvas/ScrollView/ButtonHolder/ProjectButton(Clone)/PlayButton");
			run.Do("wait 1");
			run.Do("click SceneCanvas/ScreenClick");
			Assert.Contains("GameControl/EndScenePanel/TipText: Here's a tip: you hit node 25", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void InGameMenuResumesAndGoesBackToTitleToContinueOrRestart()
	{
		using (var run = Title())
		{
			PlayConnecticut(run);
			run.Do("click SceneCanvas/InGameMenuButton");
			Assert.Contains("GameControl/InGameMenu/ResumeButton", run.Look());
			run.Do("click GameControl/InGameMenu/ResumeButton");
			Assert.DoesNotContain("InGameMenu/", run.Look());
			run.Do("click SceneCanvas/ScreenClick");
			run.Do("wait 4");
			// Next closes the end panel; back at the title a continue panel appears, where
			// Continue resumes at A week to go and Restart returns to the state choice.
			run.Do("click GameControl/EndScenePanel/NextButton");
			Assert.DoesNotContain("EndScenePanel", run.Look());
			run.Do("click SceneCanvas/InGameMenuButton");
			run.Do("click GameControl/InGameMenu/MenuButton");
			Assert.StartsWith("scene: RePresentTitle", run.Look());
			run.Do("click Canvas/MainPanel/StartButton");
			run.Do("click Canvas/ContinuePanel/ContinueButton");
			run.Do("wait 2");
			Assert.Contains("A week to go.", run.Look());
			run.Do("click SceneCanvas/InGameMenuButton");
			run.Do("click GameControl/InGameMenu/MenuButton");
			run.Do("click Canvas/MainPanel/StartButton");
			run.Do("click Canvas/ContinuePanel/RestartButton");
			Assert.Contains("Canvas/StateSelectPanel/ConnecticutButton", run.Look());
			Assert.Equal("", run.Errors);
		}
	}

	[Fact]
	public void MuteButtonTogglesMuteAndItsIconAndMenuButtonLeaves()
	{
		using (var run = Title())
		{
			PlayConnecticut(run);
			run.Do("click SceneCanvas/MuteButton");
			Assert.Contains("SceneCanvas/MuteButton: image: Muted", run.Look());
			// The mute flag is a static on SoundBox, read through reflection in the run's context.
			Assert.True((bool)run.GameType("SoundBox").GetField("isMuted").GetValue(null));
			run.Do("click SceneCanvas/MuteButton");
			Assert.Contains("SceneCanvas/MuteButton: image: Unmuted", run.Look());
			Assert.False((bool)run.GameType("SoundBox").GetField("isMuted").GetValue(null));
			run.Do("click SceneCanvas/MenuButton");
			Assert.StartsWith("scene: RePresentTitle", run.Look());
		}
	}
}

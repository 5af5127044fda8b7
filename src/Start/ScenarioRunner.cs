// The start (build scene 5: ScenarioRunner) and the prefabs that its scripts load.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program {

	// SceneControl holds SceneSaveLoadInstance before ScriptorSceneControl, so the scene is loaded when the runner
	// starts. SceneCanvas holds the full-screen click, the scene's objects (SceneHolder), the dialog box, GameEnd and the
	// nav bar.
	static void ScenarioRunner(){
		GameControl gc = GameControlObject();
		// The in-game menu is on the persistent GameControl object: the one kept from an earlier scene, if any.
		InGameMenuControl menu = (GameControl.instance != null ? GameControl.instance : gc).inGameMenu;
		Events();
		RectTransform canvas = Canvas("SceneCanvas");
		DialogBox db = canvas.gameObject.AddComponent<DialogBox>();
		db.thisCanvas = canvas.GetComponent<Canvas>();
		((RectTransform)Btn("ScreenClick", canvas, db, "mouseClickedScreen").transform).sizeDelta = canvas.sizeDelta;
		RectTransform holder = (RectTransform)Obj("SceneHolder", canvas).transform;

		CharacterSpeakBubble bubble = Add<CharacterSpeakBubble>("SpeakerPanel", canvas);
		bubble.bubble = bubble.gameObject.AddComponent<Image>();
		bubble.bubbleLayoutGroup = bubble.gameObject.AddComponent<VerticalLayoutGroup>();
		db.cSpeakBubble = bubble;
		db.speakerPanel = bubble.gameObject;
		db.dialogText = Label("SpeakerText", bubble.transform);
		db.speakerText = db.dialogText.gameObject;
		bubble.gameObject.SetActive(false);
		db.choiceLayout = Obj("ChoiceLayout", canvas);

		db.defaultInputText = Obj("OpenResponse", canvas);
		db.openResponseInput = db.inputTextField = Field("InputField", db.defaultInputText.transform);
		OpenResponseControl orc = db.openResponseInput.gameObject.AddComponent<OpenResponseControl>();
		orc.testText = Label("TestText", db.defaultInputText.transform);
		db.openResponseInput.onValueChanged.AddPersistentListener(orc, "field1Changed");
		db.openResponseInput.onEndEdit.AddPersistentListener(db, "endEditOpenResponse");
		db.defaultInputButton = Btn("SubmitButton", canvas, db, "Next", "Submit").gameObject;
		db.defaultInputText.SetActive(false);
		db.defaultInputButton.SetActive(false);
		// The menu, pause and mute buttons in the upper right corner.
		((RectTransform)Btn("MenuButton", canvas, db, "toMenuHit", "Menu").transform).anchoredPosition = new Vector2(Screen.width / 2f - 50f, Screen.height / 2f - 150f);
		((RectTransform)Btn("InGameMenuButton", canvas, menu, "showIt", "Pause").transform).anchoredPosition = new Vector2(Screen.width / 2f - 150f, Screen.height / 2f - 150f);
		Button muteButton = Btn("MuteButton", canvas, null, null);
		((RectTransform)muteButton.transform).anchoredPosition = new Vector2(Screen.width / 2f - 250f, Screen.height / 2f - 150f);
		MuteButtonControl mute = muteButton.gameObject.AddComponent<MuteButtonControl>();
		mute.theImage = muteButton.GetComponent<Image>();
		mute.muteSprite = Placeholder("Muted");
		mute.unmuteSprite = Placeholder("Unmuted");
		muteButton.onClick.AddPersistentListener(mute, "hitIt");

		GameObject end = Obj("GameEnd", canvas);
		Label("Text", end.transform, "The End");
		end.SetActive(false);

		SceneSaveLoadInstance ssli = new GameObject("SceneControl").AddComponent<SceneSaveLoadInstance>();
		ssli.canvasScene = holder;
		ssli.sceneObjects = new System.Collections.Generic.List<ObjectControl>();
		ssli.ols = ssli.gameObject.AddComponent<ObjectListSimu>();
		ssli.gameObject.AddComponent<ScriptorSceneControl>().dialogBox = db;
		ssli.sharedNav = SharedNav(canvas);
	}

	static void ScenarioRunnerPrefabs(){
		FurniturePrefabs();
		Player.AddPrefab("Velnefen_2017/ChoiceButton", () => {
			DialogChoiceTextButton choice = Add<DialogChoiceTextButton>("ChoiceButton", null);
			choice.gameObject.AddComponent<Image>();
			choice.gameObject.AddComponent<Button>().onClick.AddPersistentListener(choice, "setChosenText");
			choice.uiText = Label("Text", choice.transform);
		});
	}
}

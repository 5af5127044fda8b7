// The start: what the build scenes and prefabs of the Unity project held. Program.Main hands the engine
// stand-in's player one method per build scene (in build order) and one per prefab that a script loads with
// Resources.Load, then the player loads titleScreen (or the scene named on the command line) and reads commands.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Program {

	public static void Main(string[] args){
		// Setup has to run before Player.Main, because the player finds scenes and prefabs only by
		// the names registered here.
		Setup();
		Player.Main(args, Console.In);
	}

	/// <summary>
	/// Scenes are registered in build order. Each prefab name is the Resources path a script passes
	/// to Resources.Load, so renaming one breaks that load.
	/// </summary>
	public static void Setup(){
		Player.AddScene("titleScreen", TitleScreen);
		Player.AddScene("projectScreen", ProjectScreen);
		Player.AddScene("RePresentTitle", RePresentTitle);
		Player.AddScene("sceneCreator", SceneCreator);
		Player.AddScene("scriptor", Scriptor);
		Player.AddScene("ScenarioRunner", ScenarioRunner);
		// The same builder makes both buttons: true gives the full project button, false gives the
		// bare "New Project" variant.
		Player.AddPrefab("UI/ProjectButton", () => ProjectButton(true));
		Player.AddPrefab("UI/NewProjectButton", () => ProjectButton(false));
		ProjectScreenPrefabs();
		SceneCreatorPrefabs();
		ScriptorPrefabs();
		ScenarioRunnerPrefabs();
	}

	// ---- helpers -------------------------------------------------------------------------------------
	static GameObject Obj(string name, Transform parent){
		// Every object gets a RectTransform, which is why callers can cast transform to
		// RectTransform without a check.
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) {
			// Passing false keeps the child's local position, size and scale rather than adjusting
			// them to keep its world placement.
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component {
		return Obj(name, parent).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = ""){
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>
	/// A null target adds no click listener. Callers use this to attach their own listener with an
	/// argument, or none at all. A null label adds no Text child.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, string label = null){
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		if (target != null) {
			b.onClick.AddPersistentListener(target, method);
		}
		if (label != null) {
			Label("Text", go.transform, label);
		}
		return b;
	}

	static Dropdown DropdownWithLabel(string name, Transform parent){
		Dropdown d = Add<Dropdown>(name, parent);
		// The caption is a child Text, so the dropdown shows its selected option there.
		d.captionText = Label("Label", d.transform);
		return d;
	}

	static InputField Field(string name, Transform parent){
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		InputField f = go.AddComponent<InputField>();
		// Both the placeholder and the typed text are separate child Text objects under the field.
		f.placeholder = Label("Placeholder", go.transform);
		f.textComponent = Label("Text", go.transform);
		return f;
	}

	// An EventTrigger entry on go that calls target's method (with a fixed argument when one is given).
	static void On(GameObject go, EventTriggerType type, UnityEngine.Object target, string method, object arg = null){
		// An existing EventTrigger is reused, so several On calls on one object add entries to a
		// single trigger. FurnitureItem, for example, adds three entries to one.
		EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		// A null arg means a listener with no argument, so null can never be bound as a fixed
		// argument.
		if (arg == null) {
			entry.callback.AddPersistentListener(target, method);
		} else {
			entry.callback.AddPersistentListener(target, method, arg);
		}
		trigger.triggers.Add(entry);
	}

	static RectTransform Canvas(string name){
		GameObject go = Obj(name, null);
		go.AddComponent<Canvas>();
		go.AddComponent<CanvasScaler>();
		go.AddComponent<GraphicRaycaster>();
		RectTransform rt = (RectTransform)go.transform;
		// The canvas matches the screen and is centered on it. At 800 by 600 it is sized 800 by
		// 600 and placed at (400, 300).
		rt.sizeDelta = new Vector2(Screen.width, Screen.height);
		rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		return rt;
	}

	static EventSystem Events(){
		return new GameObject("EventSystem").AddComponent<EventSystem>();
	}

	// ---- the persistent GameControl object, as each scene held one -----------------------------------
	static GameControl GameControlObject(){
		// A fresh GameControl object is built each time a scene is built. Scenes that look up
		// GameControl.instance may therefore find an earlier one.
		GameObject go = new GameObject("GameControl", typeof(RectTransform));
		GameControl gc = go.AddComponent<GameControl>();
		ResourceLibrary rl = go.AddComponent<ResourceLibrary>();
		rl.myLoadImageControl = go.AddComponent<LoadImageControl>();
		rl.myLoadImageControl.rlib = rl;
		rl.myLoadSoundControl = go.AddComponent<LoadSoundControl>();
		rl.myLoadSoundControl.rlib = rl;
		rl.myLoadJSONControl = go.AddComponent<LoadJSONControl>();
		PaletteArt(rl);
		Sounds(rl);
		gc.resources = rl;
		gc.session = go.AddComponent<SessionVariables>();
		go.AddComponent<AnalyticsDataCollector>();
		LoggerStartup logger = go.AddComponent<LoggerStartup>();
		FileAdapter log = go.AddComponent<FileAdapter>();
		log.logfilePrefix = "actions-";
		// Because an adapter is assigned here, LoggerStartup.Begin hands this FileAdapter to the
		// logger rather than falling back to a NullAdapter.
		logger.adapter = log;
		gc.analytics = go.AddComponent<SolraVik.Analytics>();
		gc.analytics.logger = logger;

		SoundManager sound = Add<SoundManager>("Sound", go.transform);
		sound.themeSong = Add<AudioSource>("ThemeSong", sound.transform);
		// The theme song and first loop repeat. The click and one-shot sources play once per call.
		sound.themeSong.loop = true;
		sound.loop1 = Add<AudioSource>("Loop1", sound.transform);
		sound.loop1.loop = true;
		sound.click = Add<AudioSource>("Click", sound.transform);
		sound.oneShots = Add<AudioSource>("OneShots", sound.transform);
		gc.sound = sound;

		go.AddComponent<Canvas>();
		SceneTransition transition = Add<SceneTransition>("Transition", go.transform);
		transition.topLevelPanel = Add<Image>("TopLevelPanel", transition.transform);
		transition.topLevelPanel.type = Image.Type.Filled;
		transition.topLevelPanel.fillAmount = 0f; // open: Show covers the screen before its callback
		transition.messagePanel = Add<Image>("MessagePanel", transition.transform);
		transition.messagePanel.type = Image.Type.Filled;
		transition.leadInText = Label("LeadInText", transition.transform);
		transition.transitionImage = Obj("TransitionImage", transition.transform);
		gc.transition = transition;

		// The notice is assigned right after the component is added, before any Update can read
		// notice.activeSelf. It then starts hidden until showIt.
		gc.savingNoticeControl = go.AddComponent<SavingNoticeControl>();
		gc.savingNoticeControl.notice = Label("SavingNotice", go.transform, "Saving...").gameObject;
		gc.savingNoticeControl.notice.SetActive(false);

		gc.inGameMenu = Add<InGameMenuControl>("InGameMenu", go.transform);
		Btn("ResumeButton", gc.inGameMenu.transform, gc.inGameMenu, "resumeHit", "Resume");
		Btn("MenuButton", gc.inGameMenu.transform, gc.inGameMenu, "menuHit", "Menu");
		// The pause menu stays hidden until its showIt is called, for example from the runner's
		// Pause button.
		gc.inGameMenu.gameObject.SetActive(false);

		gc.endScenePanelControl = Add<EndScenePanelControl>("EndScenePanel", go.transform);
		gc.endScenePanelControl.tipText = Label("TipText", gc.endScenePanelControl.transform);
		Btn("NextButton", gc.endScenePanelControl.transform, gc.endScenePanelControl, "nextHit", "Next");
		Btn("ReplayButton", gc.endScenePanelControl.transform, gc.endScenePanelControl, "replayHit", "Replay");
		// The end panel stays hidden until the runner calls showPanel when an End node runs.
		gc.endScenePanelControl.gameObject.SetActive(false);

		BugReporterControl bug = Add<BugReporterControl>("BugReporter", go.transform);
		bug.bugIF = Field("BugInput", bug.transform);
		bug.nameIF = Field("NameInput", bug.transform);
		bug.emailIF = Field("EmailInput", bug.transform);
		Btn("SubmitButton", bug.transform, bug, "submitMe", "Submit");
		Btn("CloseButton", bug.transform, bug, "closeMe", "Close");
		// The bug reporter is built inactive, with three input fields and submit and close buttons
		// wired to its own methods.
		bug.gameObject.SetActive(false);
		gc.bugReporter = bug;

		gc.macErrorScreen = Obj("MacErrorScreen", go.transform);
		gc.macErrorScreen.SetActive(false);
		return gc;
	}

	// The sounds the game ships, blank placeholders under Resources/Sounds/<tag>, registered with their tag.
	static void Sounds(ResourceLibrary rl){
		// Each clip is registered under its own name with one tag, the folder it was loaded from.
		// A clip in Sounds/music gets the tag "music".
		foreach (string tag in new[] { "sfx", "ambient", "music" }) {
			foreach (AudioClip clip in Resources.LoadAll<AudioClip>("Sounds/" + tag)) {
				rl.AddSound(clip.name, clip, new[] { tag }, string.Empty);
			}
		}
	}

	// ---- build scene 0: titleScreen -------------------------------------------------------------------
	static void TitleScreen(){
		// GameControlObject and the event system come first. The canvas and its TitleScreenControl
		// are built after them.
		GameControlObject();
		Events();
		RectTransform canvas = Canvas("Canvas");
		TitleScreenControl tsc = canvas.gameObject.AddComponent<TitleScreenControl>();
		tsc.mainCanvas = canvas;
		tsc.versionText = Label("VersionText", canvas);
		tsc.scrollRect = Add<ScrollRect>("ScrollView", canvas);
		// The button holder is both the scroll view's content and the holder's own field, so
		// buttons added to it scroll.
		tsc.buttonHolder = (RectTransform)Obj("ButtonHolder", tsc.scrollRect.transform).transform;
		tsc.scrollRect.content = tsc.buttonHolder;
		tsc.quitButton = Btn("QuitButton", canvas, tsc, "quitHit", "Quit").gameObject;
		tsc.loadingText = Label("LoadingText", canvas, "Loading...").gameObject;
	}

	static void ProjectButton(bool withTitle){
		GameObject go = Obj(withTitle ? "ProjectButton" : "NewProjectButton", null);
		go.AddComponent<Image>();
		ProjectButtonControl pbc = go.AddComponent<ProjectButtonControl>();
		pbc.myRect = (RectTransform)go.transform;
		Button main = go.AddComponent<Button>();
		main.onClick.AddPersistentListener(pbc, "hitMe");
		// The new-project variant stops after its label. Its title, image and action-button fields
		// stay unset and only hitMe is wired.
		if (!withTitle) {
			Label("Label", go.transform, "New Project");
			return;
		}
		pbc.titleText = Label("TitleText", go.transform);
		pbc.lastEditedText = Label("LastEditedText", go.transform);
		pbc.sceneImage = Add<Image>("SceneImage", go.transform);
		pbc.sceneImageSVG = Add<SVGImporter.SVGImage>("SceneImageSVG", go.transform);
		Btn("PlayButton", go.transform, pbc, "playMe", "Play");
		Btn("EditButton", go.transform, pbc, "editMe", "Edit");
		Btn("DuplicateButton", go.transform, pbc, "duplicateMe", "Duplicate");
		Btn("DeleteButton", go.transform, pbc, "deleteMe", "Delete");
	}
}

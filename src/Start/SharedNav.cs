// The start: the nav bar (SharedNavControl) that the layout editor, the script editor and the runner each hold.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Program {

	// Under parent: the top bar with the menu buttons to the other screens and the data toggle; the scene picker
	// along the bottom (its atoms are Designer_2017/ScenePickerAtom), opened by hovering it, closed by UnHover.
	static SharedNavControl SharedNav(Transform parent){
		SharedNavControl nav = Add<SharedNavControl>("SharedNav", parent);
		nav.topBar = (RectTransform)Obj("TopBar", nav.transform).transform;
		nav.topBar.anchoredPosition = new Vector2(0f, Screen.height / 2f - 50f); // along the top of the screen
		nav.titleImage = Add<Image>("TitleImage", nav.topBar);
		nav.titleText = Label("TitleText", nav.topBar);
		nav.expandButton = Btn("ExpandButton", nav.topBar, null, null);
		On(nav.expandButton.gameObject, EventTriggerType.PointerEnter, nav, "hoverExpand");
		nav.projectButton = NavBarButton("ProjectButton", nav.topBar, nav, "projectHit", "Projects");
		nav.layoutButton = NavBarButton("LayoutButton", nav.topBar, nav, "layoutHit", "Layout");
		nav.scriptButton = NavBarButton("ScriptButton", nav.topBar, nav, "scriptHit", "Script");
		nav.playButton = NavBarButton("PlayButton", nav.topBar, nav, "playHit", "Play");
		nav.bugButton = NavBarButton("BugButton", nav.topBar, null, null, "Report a Bug");
		nav.bugButton.GetComponent<Button>().onClick.AddPersistentListener(nav.bugButton.gameObject.AddComponent<ReportBugButton>(), "hitMe");
		nav.dataToggle = Add<Toggle>("DataToggle", nav.topBar);
		Label("Label", nav.dataToggle.transform, "Collect Data");
		nav.dataToggle.onValueChanged.AddPersistentListener(nav, "dataToggleHit");
		nav.unHoverGO = Add<Image>("UnHover", nav.transform).gameObject;
		On(nav.unHoverGO, EventTriggerType.PointerEnter, nav, "unHoverExpand");
		nav.bottomBar = (RectTransform)Add<Image>("BottomBar", nav.transform).transform;
		On(nav.bottomBar.gameObject, EventTriggerType.PointerEnter, nav, "hoverExpandBottom");
		nav.sceneTitleText = Label("SceneTitle", nav.bottomBar);
		nav.sceneScrollRect = Add<ScrollRect>("ScenePicker", nav.bottomBar);
		nav.scenePickerHolder = (RectTransform)Obj("Holder", nav.sceneScrollRect.transform).transform;
		nav.sceneScrollRect.content = nav.scenePickerHolder;
		foreach (string side in new[] { "left", "right" }) {
			GameObject arrow = Btn(side + "Arrow", nav.bottomBar, null, null, side == "left" ? "<" : ">").gameObject;
			On(arrow, EventTriggerType.PointerDown, nav, side + "Pressed");
			On(arrow, EventTriggerType.PointerUp, nav, "arrowReleased");
		}
		return nav;
	}

	// A menu button: its Button calls the nav, its CustomButton shows whether it leads anywhere.
	static CustomButton NavBarButton(string name, Transform parent, Object target, string method, string label){
		Button b = Btn(name, parent, target, method, label);
		CustomButton cb = b.gameObject.AddComponent<CustomButton>();
		cb.buttonImage = b.GetComponent<Image>();
		cb.buttonText = b.GetComponentInChildren<Text>();
		cb.textUnlit = Color.black;
		cb.textLit = Color.white;
		cb.backUnlit = Color.white;
		cb.backLit = Color.gray;
		On(b.gameObject, EventTriggerType.PointerEnter, cb, "hoverOver");
		On(b.gameObject, EventTriggerType.PointerExit, cb, "unHoverOver");
		return cb;
	}
}

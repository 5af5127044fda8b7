// The start (build scene 4: scriptor, the script editor) and the prefabs that its scripts load.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Program {

	// StickerManager is made before SceneSaveLoadInstance so that its Start (which loads the scene
	// and builds the stickers through sceneSaveLoadInstance.setIt) runs first.
	static void Scriptor(){
		// This scene builds two canvases. SceneCanvas receives the loaded scene as
		// ssli.canvasScene, while Canvas holds the editor.
		GameControlObject();
		EventSystem es = Events();
		// The camera is tagged before Camera.main is read further down, since that lookup finds it
		// by the tag.
		new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		RectTransform sceneCanvas = Canvas("SceneCanvas");
		RectTransform canvas = Canvas("Canvas");
		ScriptorControl scriptorControl = canvas.gameObject.AddComponent<ScriptorControl>();
		// The same ObjectListSimu is handed to SceneSaveLoadInstance as ols.
		scriptorControl.objectList = canvas.gameObject.AddComponent<ObjectListSimu>();

		GameObject background = Obj("Background", canvas);
		background.AddComponent<Image>();
		((RectTransform)background.transform).sizeDelta = canvas.sizeDelta;
		RectTransform move = (RectTransform)Obj("MoveTransform", canvas).transform;
		// MoveTransform has zero size and only serves as a parent. Panning or zooming it moves
		// lines, stickers and the select box together.
		move.sizeDelta = Vector2.zero;
		// LineHolder comes before StickerHolder, so lines are drawn beneath the stickers.
		RectTransform lineHolder = (RectTransform)Obj("LineHolder", move).transform;
		RectTransform stickerHolder = (RectTransform)Obj("StickerHolder", move).transform;
		RectTransform selectBox = Add<Image>("SelectBox", move).rectTransform;
		// The select box starts hidden.
		selectBox.gameObject.SetActive(false);

		StickerManager sm = Add<StickerManager>("StickerManager", canvas);
		SceneSaveLoadInstance ssli = Add<SceneSaveLoadInstance>("SceneSaveLoad", canvas);
		// The manager and the save-load instance each get a reference to the other.
		ssli.sm = sm;
		ssli.canvasScene = sceneCanvas;
		ssli.sceneObjects = new List<ObjectControl>();
		ssli.ols = scriptorControl.objectList;
		ssli.mainCam = Camera.main;
		ssli.mainCanvas = canvas.GetComponent<Canvas>();
		ssli.sharedNav = SharedNav(canvas);
		sm.sceneSaveLoadInstance = ssli;
		sm.eventSystem = es;
		sm.canvasRect = canvas;
		sm.stickerHolder = stickerHolder;
		sm.lineHolder = lineHolder;
		// The three manager lists start empty here rather than null.
		sm.selectedStickers = new List<StickerControl>();
		sm.inputFieldsToCheck = new List<InputFieldLengthModifier>();
		sm.stickersToCheck = new List<StickerControl>();

		ScriptorDrag drag = background.AddComponent<ScriptorDrag>();
		drag.sm = sm;
		drag.moveTransform = move;
		drag.selectBox = selectBox;
		// A background press goes to drag.mouseDown. ClearHighlights, on the same object, is also
		// given the manager.
		On(background, EventTriggerType.PointerDown, drag, "mouseDown");
		background.AddComponent<ClearHighlights>().sm = sm;
		sm.scriptorDrag = drag;
		RectTransform zoom = (RectTransform)Obj("Zoom", canvas).transform;
		drag.zoomSlider = Add<Slider>("ZoomSlider", zoom);
		// The zoom slider ranges from 0.2 to 2 and passes itself to setScaleFromSlider whenever
		// its value changes.
		drag.zoomSlider.minValue = 0.2f;
		drag.zoomSlider.maxValue = 2f;
		drag.zoomSlider.onValueChanged.AddPersistentListener(drag, "setScaleFromSlider", drag.zoomSlider);
		// The zoom buttons have no click target. Their press and release are wired separately to
		// the drag's pressed and released methods.
		GameObject zoomIn = Btn("ZoomIn", zoom, null, null, "+").gameObject;
		On(zoomIn, EventTriggerType.PointerDown, drag, "pressedZoomIn");
		On(zoomIn, EventTriggerType.PointerUp, drag, "releasedZoomIn");
		GameObject zoomOut = Btn("ZoomOut", zoom, null, null, "-").gameObject;
		On(zoomOut, EventTriggerType.PointerDown, drag, "pressedZoomOut");
		On(zoomOut, EventTriggerType.PointerUp, drag, "releasedZoomOut");

		PopupStickerManager popup = Add<PopupStickerManager>("PopupSticker", canvas);
		popup.sm = sm;
		popup.myRT = (RectTransform)popup.transform;
		popup.myRT.sizeDelta = new Vector2(160f, 300f);
		popup.buttonList = new List<GameObject>();
		// Each kind names the button, its label and the method it calls. "Choice", for example,
		// gives ChoiceButton, labelled Choice, which calls createChoiceSticker.
		string[] kinds = { "Dialogue", "Action", "Choice", "If", "Variable", "Sound", "End", "Event", "CustomFunction", "CallFunction" };
		foreach (string kind in kinds) {
			Button b = Btn(kind + "Button", popup.transform, popup, "create" + kind + "Sticker", kind);
			Add<Image>("Image", b.transform);
			// buttonList keeps the buttons in the order of kinds, ten in all.
			popup.buttonList.Add(b.gameObject);
		}
		// The popup starts hidden.
		popup.gameObject.SetActive(false);
		sm.popUpSticker = popup;

		sm.nvpc = VariablesPanel(canvas, es);
		sm.nvpc.sm = sm;
		sm.nvpc.showObjectVariables = true;
		sm.variablePanelRT = (RectTransform)sm.nvpc.transform;
		sm.variablePanelRT.sizeDelta = new Vector2(200f, 720f);
		// The variables panel is 200 by 720 at plus 540, the same place the layout editor gives
		// its layer panel.
		sm.variablePanelRT.anchoredPosition = new Vector2(540f, 0f);
		sm.draggingVariable = Add<DraggingVariable>("DraggingVariable", canvas);
		sm.draggingVariable.sm = sm;
		sm.draggingVariable.myText = Label("Text", sm.draggingVariable.transform);
		// The dragging variable starts hidden and shows its name in myText.
		sm.draggingVariable.gameObject.SetActive(false);

		FindControl find = Add<FindControl>("Find", canvas);
		find.sm = sm;
		find.inputGO = Obj("Search", find.transform);
		find.inputField = Field("SearchInput", find.inputGO.transform);
		// Each change of the search text goes to onSearchChanged. The next, previous and close
		// buttons share the Search object with the input.
		find.inputField.onValueChanged.AddPersistentListener(find, "onSearchChanged");
		find.countAmt = Label("Count", find.inputGO.transform);
		Btn("NextButton", find.inputGO.transform, find, "nextHit", ">");
		Btn("PrevButton", find.inputGO.transform, find, "prevHit", "<");
		Btn("CloseButton", find.inputGO.transform, find, "closeHit", "x");

		// The older variables panel: nothing in the code opens it; its setIt and setToProject fill it.
		VariablePanelControl vpc = Add<VariablePanelControl>("OldVariablePanel", canvas);
		vpc.spotForButtons = Obj("Lines", vpc.transform).transform;
		vpc.variableEditor = Obj("Editor", vpc.transform);
		vpc.nameInput = Field("NameInput", vpc.variableEditor.transform);
		vpc.valueInput = Field("ValueInput", vpc.variableEditor.transform);
		vpc.typeInput = DropdownWithLabel("TypeDropdown", vpc.variableEditor.transform);
		vpc.kindInput = DropdownWithLabel("KindDropdown", vpc.variableEditor.transform);
		Btn("SetButton", vpc.variableEditor.transform, vpc, "setVariableFromEditPanel", "Set");
		Btn("DeleteButton", vpc.variableEditor.transform, vpc, "deleteVariableFromEditPanel", "Delete");
		Btn("CloseButton", vpc.variableEditor.transform, vpc, "closeVariableEditor", "Close");
		// The editor part starts hidden; its Set, Delete and Close buttons call the panel.
		vpc.variableEditor.SetActive(false);
	}

	static void ScriptorPrefabs(){
		Player.AddPrefab("Stickers/GenericSticker", GenericSticker);
		// Sticker parts are 230 wide, the same width as a sticker's content holder, so they fill
		// it.
		Player.AddPrefab("Stickers/Components/Text", () => Label("Text", null).rectTransform.sizeDelta = new Vector2(230f, 20f));
		Player.AddPrefab("Stickers/Components/InputField", StickerInputField);
		Player.AddPrefab("Stickers/Components/Dropdown", () => {
			Dropdown d = DropdownWithLabel("Dropdown", null);
			((RectTransform)d.transform).sizeDelta = new Vector2(230f, 24f);
			// Each interactive part carries SelectParentSticker.
			d.gameObject.AddComponent<SelectParentSticker>();
		});
		Player.AddPrefab("Stickers/Components/Toggle", () => {
			Toggle t = Add<Toggle>("Toggle", null);
			((RectTransform)t.transform).sizeDelta = new Vector2(230f, 20f);
			Label("Label", t.transform);
			t.gameObject.AddComponent<SelectParentSticker>();
		});
		Player.AddPrefab("Stickers/Components/Button", () => {
			Button b = Btn("Button", null, null, null, "");
			((RectTransform)b.transform).sizeDelta = new Vector2(230f, 24f);
			b.gameObject.AddComponent<SelectParentSticker>();
		});
		// The horizontal line is a 230 by 2 image.
		Player.AddPrefab("Stickers/Components/HorizontalLine", () => Add<Image>("HorizontalLine", null).rectTransform.sizeDelta = new Vector2(230f, 2f));
		Player.AddPrefab("Stickers/Components/StringNode", () => ScrStringNode("StringNode", null));
		Player.AddPrefab("Stickers/Components/DeleteNode", () => {
			DeleteNode dn = Add<DeleteNode>("DeleteNode", null);
			dn.myRT = (RectTransform)dn.transform;
			dn.myRT.sizeDelta = new Vector2(16f, 16f);
			dn.myImage = dn.gameObject.AddComponent<Image>();
			dn.gameObject.AddComponent<SelectParentSticker>();
			// A press on the delete node goes to its own mouseDown.
			On(dn.gameObject, EventTriggerType.PointerDown, dn, "mouseDown");
		});
		Player.AddPrefab("Stickers/Components/Line", () => {
			LineControl lc = Add<LineControl>("Line", null);
			lc.myRT = (RectTransform)lc.transform;
			lc.myImage = lc.gameObject.AddComponent<Image>();
			On(lc.gameObject, EventTriggerType.PointerEnter, lc, "pointerHovered");
			On(lc.gameObject, EventTriggerType.PointerExit, lc, "pointerUnhovered");
			// Line hover, unhover and click go to the LineControl itself.
			On(lc.gameObject, EventTriggerType.PointerClick, lc, "pointerClick");
		});
		Player.AddPrefab("Velnefen_2017/StartAnimation", () => {
			StartAnimationControl sac = Add<StartAnimationControl>("StartAnimation", null);
			sac.nodeImage = Add<Image>("Node", sac.transform);
			sac.mouseImage = Add<Image>("Mouse", sac.transform);
			sac.fade1 = Color.white;
			// fade2 is the same colour value as StringNode's fullColor.
			sac.fade2 = new Color(0.8392157f, 0.8392157f, 0);
		});
		Player.AddPrefab("UI/LayerLine", LayerLine);
		// The same builder gives both lines of the older panel; the flag decides whether the texts
		// are added.
		Player.AddPrefab("UI/VariableLine", () => VariableLine(true));
		Player.AddPrefab("UI/AddVariableLine", () => VariableLine(false));
	}

	static StringNode ScrStringNode(string name, Transform parent){
		StringNode sn = Add<StringNode>(name, parent);
		sn.myRT = (RectTransform)sn.transform;
		sn.myRT.sizeDelta = new Vector2(16f, 16f);
		// The Image is required because StringNode.setColor reads its colour through
		// GetComponent<Image>.
		sn.gameObject.AddComponent<Image>();
		return sn;
	}

	// The card: its own rect is the sticker box (pivot at the top, as the select box takes it),
	// pressed to select; the input connector on the left, the default output on the right, the
	// contents laid out one under the other from 50 below its top (the header that resetHeight counts).
	static void GenericSticker(){
		StickerControl sc = Add<StickerControl>("GenericSticker", null);
		sc.stickerBox = (RectTransform)sc.transform;
		// With the pivot at (0.5, 1), the box grows downward from its top edge as its height
		// changes.
		sc.stickerBox.pivot = new Vector2(0.5f, 1f);
		sc.stickerBox.sizeDelta = new Vector2(250f, 60f);
		// The box starts 250 by 60, with its top 40 above the anchor.
		sc.stickerBox.anchoredPosition = new Vector2(0f, 40f);
		sc.gameObject.AddComponent<Image>();
		// A press anywhere on the card body goes to selectMeFromDrag.
		On(sc.gameObject, EventTriggerType.PointerDown, sc, "selectMeFromDrag");
		sc.topBarImg = Add<Image>("TopBar", sc.transform);
		sc.topBarImg.rectTransform.anchoredPosition = new Vector2(0f, -15f);
		sc.titleText = Label("Title", sc.topBarImg.transform);
		sc.hoverObject = Add<Image>("Hover", sc.transform).gameObject;
		sc.hoverWithLineObject = Add<Image>("HoverWithLine", sc.transform).gameObject;
		sc.verticalGroup = Add<VerticalLayoutGroup>("Content", sc.transform);
		sc.contentHolder = (RectTransform)sc.verticalGroup.transform;
		sc.contentHolder.sizeDelta = new Vector2(230f, 0f);
		// Content starts 50 below the top, 230 wide inside the 250 box, leaving 10 on each side.
		sc.contentHolder.anchoredPosition = new Vector2(0f, -50f);
		sc.inputNode = ScrStringNode("InputNode", sc.transform);
		// The connectors sit at minus 125 and plus 125, half of the 250 width, so they lie on the
		// box's left and right edges, level with the top bar at minus 15.
		sc.inputNode.myRT.anchoredPosition = new Vector2(-125f, -15f);
		// Each node gets sc because StringNode.OnPointerDown compares itself with sc.inputNode and
		// addConnection calls sc.updateNodeConnection.
		sc.inputNode.sc = sc;
		StringNode output = ScrStringNode("OutputNode", sc.transform);
		output.myRT.anchoredPosition = new Vector2(125f, -15f);
		output.sc = sc;
		// The default output is the only one in the list; more can be added to the same list.
		sc.outputNodes = new List<StringNode> { output };
	}

	static void StickerInputField(){
		InputField f = Field("InputField", null);
		((RectTransform)f.transform).sizeDelta = new Vector2(230f, 24f);
		f.gameObject.AddComponent<SelectParentSticker>();
		InputFieldLengthModifier lm = f.gameObject.AddComponent<InputFieldLengthModifier>();
		lm.theInputField = f;
		// The measuring label is kept disabled, so it is not drawn. checkHeight runs on every
		// change of the text.
		lm.shownTextTrick = Label("Measure", f.transform);
		lm.shownTextTrick.rectTransform.sizeDelta = new Vector2(230f, 20f);
		lm.shownTextTrick.enabled = false;
		f.onValueChanged.AddPersistentListener(lm, "checkHeight");
	}

	// One line of a layer or variables panel, with all five groups that LayerPanelAtoms turns on and off.
	static void LayerLine(){
		LayerPanelAtoms lpa = Add<LayerPanelAtoms>("LayerLine", null);
		GameObject go = lpa.gameObject;
		// The line's own rect, background and border images are shared by all five groups.
		lpa.myRT = (RectTransform)go.transform;
		lpa.myBackground = go.AddComponent<Image>();
		lpa.topLine = Add<Image>("TopLine", go.transform);
		lpa.bottomLine = Add<Image>("BottomLine", go.transform);
		lpa.sideLines = Obj("SideLines", go.transform);

		lpa.objGO = Obj("Object", go.transform);
		((RectTransform)lpa.objGO.transform).sizeDelta = new Vector2(179f, 17f); // an object line's size
		On(lpa.objGO, EventTriggerType.PointerDown, lpa, "pointerDown");
		On(lpa.objGO, EventTriggerType.PointerExit, lpa, "pointerExit");
		lpa.nameField = Field("NameField", lpa.objGO.transform);
		lpa.nameFieldImage = lpa.nameField.GetComponent<Image>();
		// Both the name field and the variable value field end their edits in the same endEdit.
		lpa.nameField.onEndEdit.AddPersistentListener(lpa, "endEdit");
		// Each toggle is added onto its own Image object. Visibility changes go to clickVisibility
		// and lock changes to clickLock.
		lpa.visibilityToggle = Add<Image>("VisibilityToggle", lpa.objGO.transform).gameObject.AddComponent<Toggle>();
		lpa.visibilityToggle.onValueChanged.AddPersistentListener(lpa, "clickVisibility");
		lpa.lockedToggle = Add<Image>("LockedToggle", lpa.objGO.transform).gameObject.AddComponent<Toggle>();
		lpa.lockedToggle.onValueChanged.AddPersistentListener(lpa, "clickLock");
		// The var button holds two images and a "var" label for the line to switch between.
		Button varButton = Btn("VarButton", lpa.objGO.transform, lpa, "clickVar");
		lpa.varButtonBlack = Add<Image>("Black", varButton.transform);
		lpa.varButtonLight = Add<Image>("Light", varButton.transform);
		lpa.varButtonText = Label("Text", varButton.transform, "var");

		lpa.varGO = Obj("Variable", go.transform);
		lpa.varNameText = Label("Name", lpa.varGO.transform);
		lpa.varValueField = Field("ValueField", lpa.varGO.transform);
		lpa.varValueField.onEndEdit.AddPersistentListener(lpa, "endEdit");

		// The dropdown group is itself a button that calls clickedDropdown.
		lpa.dropdownGO = Btn("Dropdown", go.transform, lpa, "clickedDropdown").gameObject;
		lpa.dropdownTitleText = Label("Title", lpa.dropdownGO.transform);
		lpa.upDownArrow = Add<Image>("Arrow", lpa.dropdownGO.transform);

		lpa.globalVarGO = Obj("GlobalVar", go.transform);
		// A global variable line reacts to press and exit like an object line, but through
		// clickedGlobalVar.
		On(lpa.globalVarGO, EventTriggerType.PointerDown, lpa, "clickedGlobalVar");
		On(lpa.globalVarGO, EventTriggerType.PointerExit, lpa, "pointerExit");
		lpa.globalVarText = Label("Name", lpa.globalVarGO.transform);
		lpa.globalValueText = Label("Value", lpa.globalVarGO.transform);

		lpa.variableEditorGO = Obj("VariableEditor", go.transform);
		// Each editor input reports to its own method: name, type, initial value and kind.
		lpa.nameInputField = Field("NameInput", lpa.variableEditorGO.transform);
		lpa.nameInputField.onEndEdit.AddPersistentListener(lpa, "editedVariableName");
		lpa.typeDropdown = DropdownWithLabel("TypeDropdown", lpa.variableEditorGO.transform);
		lpa.typeDropdown.onValueChanged.AddPersistentListener(lpa, "editedVariableType");
		lpa.initialValueField = Field("ValueInput", lpa.variableEditorGO.transform);
		lpa.initialValueField.onEndEdit.AddPersistentListener(lpa, "editedVariableValue");
		lpa.kindDropdown = DropdownWithLabel("KindDropdown", lpa.variableEditorGO.transform);
		lpa.kindDropdown.onValueChanged.AddPersistentListener(lpa, "editedVariableKind");
		Btn("DeleteButton", lpa.variableEditorGO.transform, lpa, "deletedVariable", "Delete");
	}

	// A line of the older variables panel; the add line has no texts (setIt stops at a missing nameText).
	static void VariableLine(bool withTexts){
		// With texts, the line is named VariableLine and has no label; without them, it is
		// AddVariableLine with a plus sign.
		Button b = Btn(withTexts ? "VariableLine" : "AddVariableLine", null, null, null, withTexts ? null : "+");
		VariablePanelAtoms vpa = b.gameObject.AddComponent<VariablePanelAtoms>();
		// Clicking either kind of line calls clickToEdit.
		b.onClick.AddPersistentListener(vpa, "clickToEdit");
		if (withTexts) {
			// Only lines built with texts get the name, value, type and tag children.
			vpa.nameText = Label("Name", b.transform);
			vpa.valText = Label("Value", b.transform);
			vpa.typeText = Label("Type", b.transform);
			vpa.nameField = Field("Tag", b.transform);
		}
	}
}

// The start (build scene 1: projectScreen) and the prefabs that its scripts load.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Program {

	/// <summary>
	/// One event system is created and handed both to the screen control and to the variables
	/// panel, so both refer to the same one.
	/// </summary>
	static void ProjectScreen(){
		GameControlObject();
		EventSystem es = Events();
		RectTransform canvas = Canvas("Canvas");
		ProjectScreenControl psc = canvas.gameObject.AddComponent<ProjectScreenControl>();
		psc.mainCanvas = canvas;
		psc.eventSystem = es;
		psc.titleText = Label("TitleText", canvas);
		psc.titleInput = Field("TitleInput", canvas);
		// The title and description are passed on when editing ends, not on every keystroke.
		psc.titleInput.onEndEdit.AddPersistentListener(psc, "projectTitleSet");
		psc.descriptionInput = Field("DescriptionInput", canvas);
		psc.descriptionInput.onEndEdit.AddPersistentListener(psc, "projectDescriptionSet");
		psc.initialSceneTitleText = Label("InitialSceneTitle", canvas, "Initial scene:");
		psc.initialSceneDropdown = DropdownWithLabel("InitialSceneDropdown", canvas);
		psc.initialSceneDropdown.onValueChanged.AddPersistentListener(psc, "initialSceneDropDownChanged");
		psc.scrollRect = Add<ScrollRect>("ScrollView", canvas);
		psc.buttonHolder = (RectTransform)Obj("ButtonHolder", psc.scrollRect.transform).transform;
		psc.scrollRect.content = psc.buttonHolder;
		// The publish button is made without a label. Its own Text becomes publishText, and the
		// Image that Btn added becomes publishBack, so the screen can change both.
		Button publish = Btn("PublishButton", canvas, psc, "hitPublishButton");
		psc.publishBack = publish.GetComponent<Image>();
		psc.publishText = Label("Text", publish.transform);
		Btn("BackButton", canvas, psc, "hitBackButton", "Back");
		Btn("DeleteButton", canvas, psc, "hitDeleteProject", "Delete Project");
		// The panel and screen control are linked both ways: the screen holds the panel, and the
		// panel holds the screen back.
		psc.nvpc = VariablesPanel(canvas, es);
		psc.nvpc.psc = psc;
		// The block panel is the canvas's last child, so under UGUI's sibling order it draws over
		// everything built before it.
		psc.blockPanel = Obj("BlockPanel", canvas);
	}

	// The global-variables panel with its variable editor (project screen and script editor).
	static NewVariablePanel VariablesPanel(Transform parent, EventSystem es){
		// The panel starts set to show global variables. Its scroll content, content panel and
		// atom holder are one object.
		NewVariablePanel nvpc = Add<NewVariablePanel>("VariablePanel", parent);
		nvpc.eventSystem = es;
		nvpc.showGlobalVariables = true;
		nvpc.scrollRect = Add<ScrollRect>("ScrollView", nvpc.transform);
		nvpc.atomHolder = (RectTransform)Obj("AtomHolder", nvpc.scrollRect.transform).transform;
		nvpc.contentPanel = nvpc.atomHolder;
		nvpc.scrollRect.content = nvpc.atomHolder;
		nvpc.myScrollbar = Add<Scrollbar>("Scrollbar", nvpc.transform);
		nvpc.spotForButtons = Obj("Buttons", nvpc.transform).transform;
		Btn("AddVariableButton", nvpc.spotForButtons, nvpc, "addVariableClicked", "+");

		// The editor and panel point at each other. Name and value fields report on end of edit,
		// and the two dropdowns report on every change.
		VariableEditorControl vec = Add<VariableEditorControl>("VariableEditor", nvpc.transform);
		vec.nvpc = nvpc;
		nvpc.variableEditorControl = vec;
		vec.nameInputField = Field("NameInput", vec.transform);
		vec.nameInputField.onEndEdit.AddPersistentListener(vec, "editedVariableName");
		vec.typeDropdown = DropdownWithLabel("TypeDropdown", vec.transform);
		vec.typeDropdown.onValueChanged.AddPersistentListener(vec, "editedVariableType");
		vec.kindDropdown = DropdownWithLabel("KindDropdown", vec.transform);
		vec.kindDropdown.onValueChanged.AddPersistentListener(vec, "editedVariableKind");
		vec.initialValueField = Field("ValueInput", vec.transform);
		vec.initialValueField.onEndEdit.AddPersistentListener(vec, "editedVariableValue");
		Btn("SubmitButton", vec.transform, vec, "submitHit", "OK");
		Btn("CancelButton", vec.transform, vec, "cancelHit", "Cancel");
		Btn("DeleteButton", vec.transform, vec, "deletedVariable", "Delete");
		return nvpc;
	}

	/// <summary>
	/// Both scene-button prefabs come from one builder, the flag picking the titled or new-scene
	/// variant.
	/// </summary>
	static void ProjectScreenPrefabs(){
		Player.AddPrefab("UI/SceneButton", () => SceneButton(true));
		Player.AddPrefab("UI/NewSceneButton", () => SceneButton(false));
		Player.AddPrefab("UI/ConfirmPanel", ConfirmPanel);
	}

	static void SceneButton(bool withTitle){
		GameObject go = Obj(withTitle ? "SceneButton" : "NewSceneButton", null);
		SceneButtonControl sbc = go.AddComponent<SceneButtonControl>();
		sbc.myRect = (RectTransform)go.transform;
		sbc.backgroundImage = go.AddComponent<Image>();
		// The background Image is kept with a basic and a highlight color, so the control can
		// switch between them.
		sbc.backgroundBasic = Color.white;
		sbc.backgroundHighlight = new Color(0.2f, 0.4f, 0.8f);
		// Only the new-scene variant gets a Button. The titled one reacts through a PointerDown
		// trigger to highlightMe instead.
		if (!withTitle) {
			go.AddComponent<Button>().onClick.AddPersistentListener(sbc, "hitMe");
			Label("Label", go.transform, "New Scene");
			return;
		}
		On(go, EventTriggerType.PointerDown, sbc, "highlightMe");
		sbc.titleText = Label("TitleText", go.transform);
		sbc.lastEditedText = Label("LastEditedText", go.transform);
		sbc.sceneImage = Add<Image>("SceneImage", go.transform);
		sbc.sceneImageSVG = Add<SVGImporter.SVGImage>("SceneImageSVG", go.transform);
		sbc.sceneTitleButton = Btn("EditNameButton", go.transform, sbc, "hitEditName", "Rename").gameObject;
		sbc.sceneTitleInput = Field("TitleInput", go.transform);
		sbc.sceneTitleInput.onEndEdit.AddPersistentListener(sbc, "finishEditName");
		// The title input starts hidden; the Rename button and finishEditName handle it.
		sbc.sceneTitleInput.gameObject.SetActive(false);
		Btn("LayoutButton", go.transform, sbc, "layoutHit", "Layout");
		Btn("ScriptButton", go.transform, sbc, "scriptHit", "Script");
		Btn("PlayButton", go.transform, sbc, "playHit", "Play");
		Btn("DuplicateButton", go.transform, sbc, "duplicateMe", "Duplicate");
		Btn("DeleteButton", go.transform, sbc, "deleteMe", "Delete");
	}

	/// <summary>
	/// The confirm panel holds both a raster and an SVG image slot beside its text and the Yes and
	/// No buttons.
	/// </summary>
	static void ConfirmPanel(){
		GameObject go = Obj("ConfirmPanel", null);
		go.AddComponent<Image>();
		ConfirmPanelControl cpc = go.AddComponent<ConfirmPanelControl>();
		cpc.confirmText = Label("ConfirmText", go.transform);
		cpc.regImage = Add<Image>("Image", go.transform);
		cpc.svgImage = Add<SVGImporter.SVGImage>("SVGImage", go.transform);
		Btn("YesButton", go.transform, cpc, "yesHit", "Yes");
		Btn("NoButton", go.transform, cpc, "noHit", "No");
	}
}

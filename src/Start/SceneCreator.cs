// The start (build scene 3: sceneCreator, the layout editor) and the prefabs that its scripts load.
// The left panel (BookNavigation's own rect) holds the palette, the right one the layer panel; between them the
// zoomed SceneHolder holds CanvasScene with the scene's objects and the selection and hover frames.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Program {

	// CSVReaderWriter and BookNavigation are made before SceneSaveLoadInstance: BookNavigation.Start saves the CSV,
	// and SceneSaveLoadInstance.Start (loading the scene) sets up the view through BookNavigation.instance.
	static void SceneCreator(){
		// GameControlObject and Events run before anything else is built, and the EventSystem they
		// return is kept so the same instance can be handed to BookNavigation below.
		GameControlObject();
		EventSystem es = Events();
		Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
		// The MainCamera tag is what Camera.main looks up; this scene also passes cam directly to
		// SceneSaveLoadInstance and ScreenShotControl.
		cam.tag = "MainCamera";
		RectTransform canvas = Canvas("Canvas");
		// CSVReaderWriter sits on the canvas GameObject itself. Its file name is set in the same
		// call, before any Start runs, because Unity calls Start later than AddComponent.
		canvas.gameObject.AddComponent<CSVReaderWriter>().fileName = "ObjectTags";

		// SceneBack is the first child of the canvas, so Unity UI draws every later sibling over
		// it. It is the surface that catches presses and hovers outside the scene, as wired below.
		GameObject back = Obj("SceneBack", canvas);
		back.AddComponent<Image>();
		((RectTransform)back.transform).sizeDelta = canvas.sizeDelta;
		// CanvasScene is a child of SceneHolder, so moving the holder (drag.moveTransform) carries
		// the scene and every frame placed in the holder along with it.
		RectTransform holder = (RectTransform)Obj("SceneHolder", canvas).transform;
		RectTransform scene = (RectTransform)Obj("CanvasScene", holder).transform;
		// Holder and scene get the same 960 by 540 size, so the scene fills its holder exactly.
		holder.sizeDelta = scene.sizeDelta = new Vector2(960f, 540f);
		ScriptorDrag drag = back.AddComponent<ScriptorDrag>();
		drag.moveTransform = holder;
		// The select box is placed in the holder rather than on the canvas, so it moves together
		// with the scene. It stays hidden until a drag shows it.
		drag.selectBox = Add<Image>("SelectBox", holder).rectTransform;
		drag.selectBox.gameObject.SetActive(false);
		CoordinateBitsControl coords = scene.gameObject.AddComponent<CoordinateBitsControl>();
		// The Coordinates object is a child of the canvas, not of the holder, so dragging the
		// holder does not move it.
		coords.coordinateGO = Obj("Coordinates", canvas);
		coords.coordinateText = Label("Text", coords.coordinateGO.transform);
		// Only the scene's own enter and exit events reach coords; the background around the scene
		// does not.
		On(scene.gameObject, EventTriggerType.PointerEnter, coords, "hoveredOver");
		On(scene.gameObject, EventTriggerType.PointerExit, coords, "hoveredOut");

		// The palette panel is 200 by 720 and sits 540 left of the canvas centre, mirroring the
		// layer panel at plus 540.
		BookNavigation book = Add<BookNavigation>("ObjectPanel", canvas);
		((RectTransform)book.transform).sizeDelta = new Vector2(200f, 720f);
		((RectTransform)book.transform).anchoredPosition = new Vector2(-540f, 0f);
		book.eventSystem = es;
		book.scriptorDrag = drag;
		// ScriptorDrag and BookNavigation hold references to each other, and both links are set
		// here.
		drag.bookNavigation = book;
		// A press on the background is registered twice, once to drag.mouseDown and once to
		// book.hitBackground, so both react to the same press.
		On(back, EventTriggerType.PointerDown, drag, "mouseDown");
		On(back, EventTriggerType.PointerDown, book, "hitBackground");
		On(back, EventTriggerType.PointerEnter, book, "hoverBackground");
		On(back, EventTriggerType.PointerExit, book, "unHoverBackground");
		// Palette builds everything under book.transform and returns the control, which is stored
		// on the book.
		book.objectPanelControl = Palette(book);
		AdjustmentControlHover hover = Add<AdjustmentControlHover>("AdjustmentControlHover", holder);
		// The hover frame gets a null target, so none of its handles receive press events; it only
		// shows where the pointer is. Handles returns the groups in the order corners, sides,
		// rotation, lines.
		RectTransform[][] h = Handles(hover.myRT = (RectTransform)hover.transform, null);
		hover.sceneHolder = holder;
		hover.cornerList = h[0];
		hover.sideList = h[1];
		hover.rotateList = h[2];
		hover.lineList = h[3];
		// The hover frame starts hidden.
		hover.gameObject.SetActive(false);
		book.adjustmentControlHover = hover;
		AdjustmentControl adjust = Add<AdjustmentControl>("AdjustmentControl", holder);
		// The selection frame passes itself as the target, so pressing its corners, sides or
		// rotation handle calls hitCorner, hitSide or hitRotation on it.
		h = Handles(adjust.myRT = (RectTransform)adjust.transform, adjust);
		adjust.sceneHolder = holder;
		adjust.cornerList = h[0];
		adjust.sideList = h[1];
		adjust.rotateList = h[2];
		adjust.lineList = h[3];
		adjust.bookNavigation = book;
		book.adjustmentControl = adjust;
		// DraggingFurniture lives in the holder and keeps the scene as baseWorldParent. It is
		// hidden until used.
		book.draggingFurniture = Add<DraggingFurniture>("DraggingFurniture", holder);
		book.draggingFurniture.bookNavigation = book;
		book.draggingFurniture.baseWorldParent = scene;
		book.draggingFurniture.myRT = (RectTransform)book.draggingFurniture.transform;
		book.draggingFurniture.gameObject.SetActive(false);

		LayerPanelControl lpc = Add<LayerPanelControl>("LayerPanel", canvas);
		((RectTransform)lpc.transform).sizeDelta = new Vector2(200f, 720f);
		((RectTransform)lpc.transform).anchoredPosition = new Vector2(540f, 0f);
		lpc.bookNavigation = book;
		// The list is created here so it is not null when the panel first adds to it.
		lpc.layerAtomList = new List<LayerPanelAtoms>();
		lpc.atomHolder = (RectTransform)Add<VerticalLayoutGroup>("Atoms", lpc.transform).transform;
		lpc.atomHolder.sizeDelta = new Vector2(187f, 720f); // the lines from the panel's top, beside the scroll bar
		// spotForButtons and atomHolder are the same transform, so both fields refer to one
		// object.
		lpc.spotForButtons = lpc.atomHolder;
		lpc.floatingLine = Add<FloatingLine>("FloatingLine", lpc.transform);
		lpc.floatingLine.lpc = lpc;
		lpc.floatingLine.myRT = (RectTransform)lpc.floatingLine.transform;
		lpc.floatingLine.myText = Label("Text", lpc.floatingLine.transform);
		// The floating line is given the same atom holder as the panel, and it starts hidden.
		lpc.floatingLine.lpaHolder = lpc.atomHolder;
		lpc.floatingLine.gameObject.SetActive(false);
		book.layerPanelControl = lpc;

		RectTransform tools = (RectTransform)Obj("Toolbar", canvas).transform;
		// Each toolbar string serves as the button's name, the method called on book and the
		// label. For example, "copyHit" makes a button named copyHit, labelled copyHit, that calls
		// book.copyHit.
		foreach (string m in new[] { "moveToFront", "moveForward", "moveBackward", "moveToBack", "copyHit", "pasteHit", "deleteHit" }) {
			Btn(m, tools, book, m, m);
		}
		RightClickBoxControl rc = Add<RightClickBoxControl>("RightClickBox", canvas);
		rc.bookNavigation = book;
		rc.myRT = (RectTransform)rc.transform;
		// The right-click box is 120 by 160 and holds seven buttons.
		rc.myRT.sizeDelta = new Vector2(120f, 160f);
		rc.gameObject.AddComponent<Image>();
		foreach (string m in new[] { "rotate90cwHit", "rotate90ccwHit", "rotate180Hit", "horizontalHit", "verticalHit", "duplicateHit", "deleteHit" }) {
			// These buttons target rc, not book, so the deleteHit here and the one in the toolbar
			// reach different objects.
			Btn(m, rc.transform, rc, m, m);
		}
		book.rightClickBoxControl = rc;
		book.quickTutorialControl = Add<QuickTutorialControl>("QuickTutorial", canvas);
		// The tutorial's only button, labelled "Got it", calls amClicked on the tutorial control.
		Btn("CloseButton", book.quickTutorialControl.transform, book.quickTutorialControl, "amClicked", "Got it");

		SceneSaveLoadInstance ssli = Add<SceneSaveLoadInstance>("SceneSaveLoad", canvas);
		ssli.book = book;
		ssli.canvasScene = scene;
		ssli.sceneObjects = new List<ObjectControl>();
		ssli.mainCam = cam;
		ssli.mainCanvas = canvas.GetComponent<Canvas>();
		// The nav bar is built under the canvas. The ScreenShotControl below reuses its GameObject
		// through ssli.sharedNav rather than building a second one.
		ssli.sharedNav = SharedNav(canvas);

		// ScreenShotControl is on its own root GameObject, outside the canvas.
		ScreenShotControl ssc = new GameObject("ScreenShotControl").AddComponent<ScreenShotControl>();
		ssc.mainCamera = cam;
		ssc.backgroundTransform = holder;
		ssc.layerPanel = lpc.gameObject;
		ssc.objectPanel = book.gameObject;
		// LayerButton and ObjectButton are bare objects created here, with no components added.
		ssc.layerButton = Obj("LayerButton", canvas);
		ssc.objectButton = Obj("ObjectButton", canvas);
		ssc.sharedNav = ssli.sharedNav.gameObject;
		ssc.thisCanvas = ssli.mainCanvas;
		ssc.facade = Add<SpriteRenderer>("Facade", canvas);
		// The facade SpriteRenderer starts hidden.
		ssc.facade.gameObject.SetActive(false);
		ssc.book = book;
	}

	// The palette: tabs, category dropdown, search, pages and the template of its twelve buttons.
	static ObjectPanelControl Palette(BookNavigation book){
		ObjectPanelControl opc = Add<ObjectPanelControl>("Palette", book.transform);
		opc.bookNavigation = book;
		opc.buttonList = new List<FurnitureButtonControl>();
		// The search string starts empty rather than null.
		opc.searchString = string.Empty;
		opc.yellowColor = Color.yellow;
		// Each tab keeps its Image and Text, so the panel can recolour the active tab using
		// yellowColor.
		Button assets = Btn("AssetsTab", book.transform, opc, "assetsHit", "Assets");
		opc.assetButton = assets.GetComponent<Image>();
		opc.assetButtonText = assets.GetComponentInChildren<Text>();
		Button characters = Btn("CharactersTab", book.transform, opc, "charactersHit", "Characters");
		opc.characterButton = characters.GetComponent<Image>();
		opc.characterButtonText = characters.GetComponentInChildren<Text>();
		opc.categoryDropdown = DropdownWithLabel("CategoryDropdown", book.transform);
		opc.categoryDropdown.onValueChanged.AddPersistentListener(opc, "dropdownChanged");
		// Search typing goes to BookNavigation.SearchObjects, not to the palette control, while
		// the dropdown goes to opc.
		Field("Search", book.transform).onValueChanged.AddPersistentListener(book, "SearchObjects");

		PaginationControl pc = Add<PaginationControl>("Pages", book.transform);
		pc.opc = opc;
		pc.leftArrow = Btn("LeftArrow", pc.transform, pc, "prevHit", "<").gameObject;
		// The three page circles start labelled 1 to 3. Each keeps its Image and its child Text.
		pc.back1 = Btn("Page1", pc.transform, pc, "hitLeftCircle", "1").GetComponent<Image>();
		pc.back2 = Btn("Page2", pc.transform, pc, "hitMiddleCircle", "2").GetComponent<Image>();
		pc.back3 = Btn("Page3", pc.transform, pc, "hitRightCircle", "3").GetComponent<Image>();
		pc.text1 = pc.back1.GetComponentInChildren<Text>();
		pc.text2 = pc.back2.GetComponentInChildren<Text>();
		pc.text3 = pc.back3.GetComponentInChildren<Text>();
		pc.rightArrow = Btn("RightArrow", pc.transform, pc, "nextHit", ">").gameObject;
		opc.paginationControl = pc;

		// The furniture button template is built under the book, hidden, and stored as
		// book.buttonPrefab. It is not returned.
		FurnitureButtonControl fbc = Add<FurnitureButtonControl>("FurnitureButton", book.transform);
		fbc.backgroundSprite = Add<Image>("Back", fbc.transform);
		fbc.foregroundSprite = Add<Image>("Image", fbc.transform);
		fbc.foregroundSVG = Add<SVGImporter.SVGImage>("SVG", fbc.transform);
		fbc.buttonTextHolder = Obj("TextHolder", fbc.transform);
		fbc.buttonText = Label("Text", fbc.buttonTextHolder.transform);
		// Press, release, enter and exit on the button all go to the button's own control.
		On(fbc.gameObject, EventTriggerType.PointerDown, fbc, "hitMe");
		On(fbc.gameObject, EventTriggerType.PointerUp, fbc, "onMouseUp");
		On(fbc.gameObject, EventTriggerType.PointerEnter, fbc, "onHoverOver");
		On(fbc.gameObject, EventTriggerType.PointerExit, fbc, "onHoverOut");
		fbc.gameObject.SetActive(false);
		book.buttonPrefab = fbc.gameObject;
		return opc;
	}

	// A selection or hover frame's handles, anchored to its edges: corners in ring order (top right, bottom right,
	// bottom left, top left, as FurnitureControl's drag signs take them), sides (right, bottom, left, top), the
	// rotation handle above, lines (top, bottom, left, right); with a target, each handle pressed goes to it.
	static RectTransform[][] Handles(RectTransform frame, Object target){
		// Four groups of handles: four corners, four sides, one rotation handle and four lines.
		// The callers read them back by these indices.
		RectTransform[][] h = { new RectTransform[4], new RectTransform[4], new RectTransform[1], new RectTransform[4] };
		// The anchors are (1,1) top right, (1,0) bottom right, (0,0) bottom left and (0,1) top
		// left, giving the ring order.
		Vector2[] corners = { Vector2.one, Vector2.right, Vector2.zero, Vector2.up };
		Vector2[] sides = { new Vector2(1f, 0.5f), new Vector2(0.5f, 0f), new Vector2(0f, 0.5f), new Vector2(0.5f, 1f) };
		// Lines reuse the side anchors reordered: sides[3] is top, sides[1] bottom, sides[2] left
		// and sides[0] right.
		Vector2[] lines = { sides[3], sides[1], sides[2], sides[0] };
		for (int i = 0; i < 4; i++) {
			h[0][i] = Handle("Corner" + i, frame, corners[i], Vector2.zero);
			h[1][i] = Handle("Side" + i, frame, sides[i], Vector2.zero);
			h[3][i] = Handle("Line" + i, frame, lines[i], Vector2.zero);
			if (target != null) {
				// Each corner and side handle passes its own RectTransform as the argument, so the
				// target can tell which of the four was pressed.
				On(h[0][i].gameObject, EventTriggerType.PointerDown, target, "hitCorner", h[0][i]);
				On(h[1][i].gameObject, EventTriggerType.PointerDown, target, "hitSide", h[1][i]);
			}
		}
		// The rotation handle is anchored at the top middle and raised 20 above the frame's top
		// edge.
		h[2][0] = Handle("Rotate", frame, sides[3], new Vector2(0f, 20f));
		if (target != null) {
			On(h[2][0].gameObject, EventTriggerType.PointerDown, target, "hitRotation");
		}
		return h;
	}

	static RectTransform Handle(string name, RectTransform frame, Vector2 anchor, Vector2 at){
		RectTransform rt = Add<Image>(name, frame).rectTransform;
		// With anchorMin equal to anchorMax, the handle stays a fixed 10 by 10 square pinned to
		// that point of the frame, whatever size the frame takes.
		rt.anchorMin = rt.anchorMax = anchor;
		rt.anchoredPosition = at;
		rt.sizeDelta = new Vector2(10f, 10f);
		return rt;
	}

	static void SceneCreatorPrefabs(){
		Player.AddPrefab("Designer_2017/ScenePickerAtom", () => {
			// The picker atom is built without a parent, and the button gets its listener from the
			// added control.
			Button b = Btn("ScenePickerAtom", null, null, null);
			ScenePickerAtomControl spac = b.gameObject.AddComponent<ScenePickerAtomControl>();
			b.onClick.AddPersistentListener(spac, "hitMe");
			spac.titleText = Label("Title", b.transform);
			spac.sceneImage = Add<Image>("Image", b.transform);
			spac.sceneImageSVG = Add<SVGImporter.SVGImage>("SVG", b.transform);
		});
	}

	// The palette's art, as the ResourceLibrary of the GameControl prefab listed it: Resources/Palette/<tags>/<name>.
	static void PaletteArt(ResourceLibrary rl){
		// A tag path with a slash becomes several tags: "Interface/Meter" gives the tags Interface
		// and Meter.
		foreach (string tags in new[] { "Backgrounds", "Characters", "Objects", "Interface/Button", "Interface/Panel", "Interface/Meter" }) {
			foreach (Texture2D t in Resources.LoadAll<Texture2D>("Palette/" + tags)) {
				// Each sprite covers the whole texture with a centre pivot. A 64 by 32 texture,
				// for example, becomes a Rect of 0, 0, 64, 32 with pivot (0.5, 0.5).
				Sprite s = Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), new Vector2(0.5f, 0.5f));
				s.name = t.name;
				// The sprite keeps the texture's name, which is also its library key.
				rl.Add(t.name, s, tags.Split('/'), string.Empty);
			}
		}
	}
}

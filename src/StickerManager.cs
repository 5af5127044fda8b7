/*
 * Runs a node-graph editor canvas in which each sticker object wraps a StateNode and lines join
 * output nodes to input nodes. Start loads the component prefabs, registers the singleton and
 * builds the one reusable drag line, and loadJson rebuilds stickers and lines from SceneStates
 * using each node's next and choices indexes. Each frame, Update runs the timed autosave, finishes
 * or updates a connection being dragged, and handles copy, paste and variable deletion.
 * PasteStickers gives copied nodes fresh StateFactory indexes and rewires links among them.
 * LateUpdate then settles input-field heights before moving the lines of queued stickers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene-wide manager reached through the static instance set in Start; the stickers, selection and
/// drag fields below are shared by all of its input handling.
/// </summary>
public class StickerManager : MonoBehaviour {

    private Vector2 startPos;
    
    public Color variableLineColor;
    public EventSystem eventSystem;


    public SceneSaveLoadInstance sceneSaveLoadInstance;

    public RectTransform variablePanelRT;
    public DraggingVariable draggingVariable;
    public Text textFieldForTest;

    public ScriptorDrag scriptorDrag;

    [HideInInspector]
    Vector3 movableFieldCopiedPosition;

    public NewVariablePanel nvpc;
    bool hasCalledUndo;
    /// <summary>
    /// Every sticker made by createStickerGO is appended here, so the order is creation order.
    /// centerOnStart focuses element 0, and PasteStickers borrows it as a positioning helper.
    /// </summary>
    public List<StickerControl> stickers;
    
    public RectTransform stickerHolder;
    public RectTransform lineHolder;

    [HideInInspector]
    public bool canDrag = true;

    ObjectListSimu ols;

    private int count;

    Vector2 startPosScreen;
    /// <summary>
    /// Assigned in Start, so it is not set before this component's Start has run.
    /// </summary>
    public static StickerManager instance;

    public bool selectedSomething;

    public PopupStickerManager popUpSticker;
    /// <summary>
    /// A single line reused for every drag. It follows the pointer while active and is hidden again
    /// when the drag ends or is cancelled.
    /// </summary>
    LineControl dragLine;
    /// <summary>
    /// The output node a connection is being dragged from. While it is non-null and dragWaiting is
    /// false, Update watches for the mouse release.
    /// </summary>
    StringNode draggingNode;

    /// <summary>
    /// The current selection. unselectAllButMe toggles membership while Shift or
    /// forceSelectMultiple is active, and otherwise replaces the list with one sticker.
    /// </summary>
    public List<StickerControl> selectedStickers;
    List <StickerControl> copiedStickers;

    bool savedThisFrame;

    /// <summary>
    /// The clipboard, stored as node dictionaries. Because it is static it outlives this component,
    /// so a later StickerManager can paste what an earlier one copied.
    /// </summary>
    static List<Dictionary<string, string>> copiedStickerStatic;

    public Object dropdownObject;
    public Object textObject;
    public Object inputFieldObject;

    /// <summary>
    /// Makes unselectAllButMe toggle as if Shift were held. Only SelectAllInSelected sets it, and
    /// only for the length of its loop.
    /// </summary>
    bool forceSelectMultiple = false;
    /// <summary>
    /// True while the creation popup is open after a long drag ended on empty canvas. Update skips
    /// drag handling until createStickerFromClick (with connectOnCreation) or cancelLine clears it.
    /// </summary>
    bool dragWaiting;

    List<string> undoList = new List<string>();

    float timeSinceSaved;

    /// <summary>
    /// Set by any click or key press. Update then counts time and saves once the count passes 60
    /// seconds.
    /// </summary>
    [HideInInspector]
    public bool needToSave_timed;

    // Use this for initialization
    void Start() {

        // Prefabs are loaded first so dropdownObject, textObject and inputFieldObject are ready
        // for anything that runs later.
        generateBaseObjects();
        SaveToPrefs.setIt();

        needToSave_timed = false;

        selectedSomething = false;
        StateNode sn = new StateNode();
        sn.done = true;

        stickers = new List<StickerControl>();

        // Registers with GameControl and as the singleton before any stickers exist, so code
        // reached through those references sees this manager.
        GameControl.instance.stickerManager = this;
        instance = this;

        // The drag line is built once with no endpoints and stays hidden until setDraggingNode
        // shows it.
        dragLine = createLine();
        dragLine.setIt(null, null);

        dragLine.gameObject.SetActive(false);

        sceneSaveLoadInstance.setIt();
        
        nvpc.populateList();

    }

    /// <summary>
    /// Resources.Load returns null for a path with no asset, so a missing prefab leaves the
    /// matching field null.
    /// </summary>
    void generateBaseObjects() {
        dropdownObject = Resources.Load("Stickers/Components/Dropdown");
        textObject = Resources.Load("Stickers/Components/Text");
        inputFieldObject = Resources.Load("Stickers/Components/InputField");
    }

    public RectTransform canvasRect;
    public RectTransform helperObject;

    /// <summary>
    /// Moving the line to the last sibling draws it above every other line under lineHolder during
    /// the drag.
    /// </summary>
    public void setDraggingNode(StringNode sn) {
        draggingNode = sn;

        dragLine.transform.SetAsLastSibling();
        dragLine.setIt(sn, null);
        dragLine.gameObject.SetActive(true);
    }

    /// <summary>
    /// With a sticker and Shift (or forceSelectMultiple), only that sticker's membership flips and
    /// the method returns at once, leaving the others selected. Otherwise it calls unselectMe on
    /// every other sticker and resets the list to just theSC. For example, if A and B are selected
    /// and C is clicked without Shift, A and B are unselected and the list becomes [C]. Both paths
    /// clear the variable panel highlight.
    /// </summary>
    public void unselectAllButMe(StickerControl theSC) {
        if (theSC != null) {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || forceSelectMultiple) {
                nvpc.setHighlighted("");
                if (selectedStickers.Contains(theSC)) {
                    selectedStickers.Remove(theSC);
                }
                else {
                    selectedStickers.Add(theSC);
                }
                return;
            }
        }
        // A null sticker clears every selection; clearStickerHighlights depends on this path.
        for (int i = 0; i < stickers.Count; i++) {
            if (theSC != stickers[i]) {
                stickers[i].unselectMe();
            }
        }
        nvpc.setHighlighted("");
        selectedStickers.Clear();
        if (theSC != null) selectedStickers.Add(theSC);
    }

    /// <summary>
    /// The old selection is copied and the list is cleared first, because toggling a sticker that
    /// is still in the list would remove it. With forceSelectMultiple set, each selectMeFromDrag
    /// that reaches unselectAllButMe adds its sticker instead of clearing the others.
    /// </summary>
    void SelectAllInSelected() {
        List<StickerControl> oldSelected = new List<StickerControl>(this.selectedStickers);
        this.selectedStickers.Clear();
        forceSelectMultiple = true;
        foreach (StickerControl scToSelect in oldSelected) {
            scToSelect.selectMeFromDrag();
        }
        forceSelectMultiple = false;
    }

    /// <summary>
    /// Returns false only while the pointer is inside the variable panel rectangle. Every other
    /// point counts as the main window.
    /// </summary>
    public bool mouseIsOverMainWindow() {

        if (RectTransformUtility.RectangleContainsScreenPoint(variablePanelRT, Input.mousePosition)) {
            return false;
        }

        return true;

    }

    /// <summary>
    /// Walks children from last to first because later siblings draw on top, so the topmost sticker
    /// under the pointer wins. Inactive children are skipped. For each sticker, its own rectangle
    /// is tested before its inputNode, which can lie outside the sticker's rectangle; a hit on the
    /// node returns the node's owning sticker.
    /// </summary>
    public StickerControl whichStickerAmIOver() {

        for (int i = stickerHolder.childCount-1; i >= 0; i--) {
            if (stickerHolder.GetChild(i).gameObject.activeSelf) {
                if (RectTransformUtility.RectangleContainsScreenPoint(stickerHolder.GetChild(i).GetComponent<RectTransform>(), Input.mousePosition)) {
                    return stickerHolder.GetChild(i).GetComponent<StickerControl>();
                }

                StringNode sn = stickerHolder.GetChild(i).GetComponent<StickerControl>().inputNode;

                if (sn != null && sn.gameObject.activeSelf && RectTransformUtility.RectangleContainsScreenPoint(sn.myRT, Input.mousePosition)) {
                    return sn.sc;
                }
            }
            
        }

        return null;
    }

    public void clearStickerHighlights() {
        unselectAllButMe(null);
    }

    public void recheckAllVariableStickers() {
        for (int i = 0; i < stickers.Count; i++) {
            stickers[i].recheckVariables();
        }
    }

    /// <summary>
    /// Each call instantiates a new line under lineHolder, and the caller must call setIt on it.
    /// The local scale is reset because SetParent keeps world scale by default.
    /// </summary>
    LineControl createLine() {
        GameObject lineGO = GameObject.Instantiate(Resources.Load("Stickers/Components/Line")) as GameObject;
        RectTransform lineRT = lineGO.GetComponent<RectTransform>();
        lineRT.SetParent(this.lineHolder);
        lineRT.localScale = Vector3.one;

        LineControl myLC = lineGO.GetComponent<LineControl>();

        return myLC;
    }

    // Update is called once per frame
    void Update() {
        // Time accumulates only while a save is pending, and the counter resets only when a save
        // happens. A click at t=0 therefore produces one save at about t=60, however many inputs
        // follow.
        if (needToSave_timed) {
            timeSinceSaved += Time.deltaTime;
            if (timeSinceSaved>60) {
                timeSinceSaved = 0;
                SceneSaveLoadInstance.handleSaving();
                needToSave_timed = false;
            }
        }
        // The flag is raised after the timer check, so input in this frame counts toward the next
        // save.
        if (Input.GetMouseButtonDown(0) || Input.anyKeyDown) {
            needToSave_timed = true;
        }
        savedThisFrame = false;
        // While dragWaiting is set, the popup owns the pending connection, so this block leaves it
        // alone.
        if (draggingNode != null && !dragWaiting) {
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
                StickerControl sc = whichStickerAmIOver();

                // Releasing on the source sticker, or on a Start, Event or CustomFunction sticker,
                // cancels the drag. addConnection(null) clears whatever the dragged node was
                // linked to.
                if (sc == draggingNode.sc || (sc != null && (sc.myType == StickerType.Start || sc.myType == StickerType.Event || sc.myType == StickerType.CustomFunction))) {
                    draggingNode.addConnection(null);
                    draggingNode = null;
                    dragLine.gameObject.SetActive(false);
                } else if (sc == null) {
                    draggingNode.addConnection(null);
                    if (dragLine.myRT.sizeDelta.x > 30) {
                        popUpSticker.lineExistsAfterPopup = true;

                        popUpSticker.PopupAtMouse();
                        
                        dragWaiting = true;
                    }
                    else {
                        draggingNode = null;
                        dragLine.gameObject.SetActive(false);
                    }

                }
                else {
                    // On a valid target, a separate permanent line is created from the dragged
                    // node to the target's input, and the drag line is hidden.
                    createLine().setIt(draggingNode, sc.inputNode);
                    draggingNode = null;
                    dragLine.gameObject.SetActive(false);
                }

                // Clears every hover highlight, because none applies once the drag has ended.
                for (int i = 0; i < stickers.Count; i++) {
                     if (stickers[i].hoverWithLineObject.activeSelf) {
                        stickers[i].hoverWithLineObject.SetActive(false);
                    }
                }


            }
            else {
                // While the button is held, the line follows the pointer and only a sticker that
                // could accept the connection is highlighted. All other stickers lose their
                // highlight.
                dragLine.updatePosition();
                StickerControl sc = whichStickerAmIOver();
                if (sc != null && sc != draggingNode.sc && sc.myType!= StickerType.Start && sc.myType != StickerType.Event && sc.myType != StickerType.CustomFunction) {
                    sc.hoverWithLineObject.SetActive(true);
                }
                for (int i = 0; i < stickers.Count; i++) {
                    if (stickers[i] != sc) {
                        if (stickers[i].hoverWithLineObject.activeSelf) {
                            stickers[i].hoverWithLineObject.SetActive(false);
                        }
                    }
                }

            }
        }


        // True while an InputField has focus. Copy still runs before the return below, but Delete,
        // Backspace and paste are ignored so typing cannot delete a variable or paste stickers.
        bool blockingUndoRedo = eventSystem.currentSelectedGameObject != null && eventSystem.currentSelectedGameObject.GetComponent<UnityEngine.UI.InputField>() != null;

        bool ctrlCmd = Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand) ||
                    Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);

        if (ctrlCmd && Input.GetKeyDown(KeyCode.C)) {
            CopyStickers();
        }

        if (blockingUndoRedo) return;


        if (Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace)) {
            // Only the first highlighted variable in the panel is deleted per key press.
            for (int i = 0; i < nvpc.layerAtomList.Count; i++) {
                if (nvpc.layerAtomList[i].highlit) {
                    nvpc.layerAtomList[i].deletedVariable();
                    break;
                }
            }
        }

        if (ctrlCmd && Input.GetKeyDown(KeyCode.V)) {
            PasteStickers();
        }

    }

    /// <summary>
    /// Linear search by node index that returns null when no sticker has it, so callers check the
    /// result. Each lookup scans all stickers, which makes relinking in loadJson quadratic.
    /// </summary>
    StickerControl GetStickerFromIndex(int index) {
        for (int i = 0; i < stickers.Count; i++) {
            if (index == stickers[i].myStateNode.index) {
                return stickers[i];
            }
        }
        return null;
    }

    // Create from JSON
    public void loadJson() {


        bool firstFound = true;
        if (SceneStates.instance.dictNodes.Values.Count == 0) {
            StateNode sn = new ActionStateNode();
            sn.done = true;
            createStickerGO(sn as ActionStateNode);
            StateFactory.index = Mathf.Max(sn.index, StateFactory.index);
        }

        foreach (StateNode stateNode in SceneStates.instance.dictNodes.Values) {

            StateNode sn = stateNode;
            if (firstFound) {
                if (sn == null) {
                    sn = new ActionStateNode();
                }

                sn.done = true;
                createStickerGO(sn as ActionStateNode);
            } else {
                if (sn != null) {
                    createStickerGO(sn);
                }
            }
            firstFound = false;
            if (sn != null)
            {
                StateFactory.index = Mathf.Max(sn.index, StateFactory.index);
            }
        }
        StateFactory.index++;

        // Lines are rebuilt from stored indexes, where a negative next means no link.
        // Single-output stickers use next. An open_response Choice joins next to output 0. Other
        // Choices and Ifs join choices[j] to outputNodes[j]. Links to indexes that match no
        // sticker draw nothing.
        for (int i = 0; i < stickers.Count; i++) {
            StickerControl stickerControl = stickers[i];
            if (stickerControl.myStateNode.next >= 0 && stickerControl.myType != StickerType.Choice && stickerControl.myType != StickerType.If && stickerControl.outputNodes.Count == 1)
            {
                StickerControl sc2 = GetStickerFromIndex(stickerControl.myStateNode.next);
                if (sc2 != null && sc2.inputNode != null)
                {
                    createLine().setIt(stickerControl.outputNodes[0], sc2.inputNode);
                }
            }
            if (stickerControl.myType == StickerType.Choice)
            {
                ChoiceStateNode choiceStateNode = stickerControl.myStateNode as ChoiceStateNode;
                if (choiceStateNode.choiceType == "open_response")
                {
                    StickerControl sc3 = GetStickerFromIndex(stickerControl.myStateNode.next);
                    if (sc3 != null && sc3.inputNode != null)
                    {
                        createLine().setIt(stickerControl.outputNodes[0], sc3.inputNode);
                    }
                }
                else
                {
                    for (int j = 0; j < choiceStateNode.choices.Count; j++)
                    {
                        IndexAndContent indexAndContent = choiceStateNode.choices[j];
                        StickerControl sc4 = GetStickerFromIndex(indexAndContent.index);
                        if (sc4 != null && sc4.inputNode != null)
                        {
                            createLine().setIt(stickerControl.outputNodes[j], sc4.inputNode);
                        }
                    }
                }
            }
            if (stickerControl.myType == StickerType.If)
            {
                IfStateNode ifStateNode = stickerControl.myStateNode as IfStateNode;
                for (int k = 0; k < ifStateNode.choices.Count; k++)
                {
                    IndexAndContent indexAndContent2 = ifStateNode.choices[k];
                    StickerControl sc5 = GetStickerFromIndex(indexAndContent2.index);
                    if (sc5 != null && sc5.inputNode != null)
                    {
                        createLine().setIt(stickerControl.outputNodes[k], sc5.inputNode);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the clicked type to a new node with a fresh index. The sticker is placed at the popup
    /// position, raised 100 canvas units, and its canvas position is converted back and stored as
    /// posX/posY so a save keeps the placement.
    /// </summary>
    public void createStickerFromClick(StickerType stickerType, bool connectOnCreation = false) {

        StateNode sn = null;
        if (stickerType == StickerType.Dialogue) {
            sn = new DialogStateNode();
        } else if (stickerType == StickerType.Choice) {
            sn = new ChoiceStateNode();
        } else if (stickerType == StickerType.Action) {
            sn = new ActionStateNode();
        } else if (stickerType == StickerType.If) {
            sn = new IfStateNode();
        } else if (stickerType == StickerType.Variable) {
            sn = new VariableStateNode();
        } else if (stickerType == StickerType.Sound) {
            sn = new SoundStateNode();
        } else if (stickerType == StickerType.End) {
            sn = new EndStateNode();
        } else if (stickerType == StickerType.Event) {
            sn = new EventStateNode();
        } else if (stickerType == StickerType.CallFunction) {
            sn = new CallFunctionStateNode();
        } else if (stickerType == StickerType.CustomFunction) {
            sn = new CustomFunctionStateNode();
        }
        if (sn != null) {
            sn.index = StateFactory.ReturnAndIncrementIndex();
        }

        count++;
        GameObject holdSticker = createStickerGO(sn);

        holdSticker.transform.position = popUpSticker.transform.position;

        Vector2 newPos = holdSticker.GetComponent<RectTransform>().anchoredPosition;
        newPos.y += 100f;
        holdSticker.GetComponent<RectTransform>().anchoredPosition = newPos;

        Vector2 savePos = canvasToGame(holdSticker.GetComponent<RectTransform>().anchoredPosition);
        sn.posX = savePos.x;
        sn.posY = savePos.y;

        // A pending drag is joined to the new sticker unless it is an Event or CustomFunction,
        // which receive no incoming line. Drag state is then reset and the popup closed whether or
        // not a line was made.
        if (connectOnCreation) {
            if (draggingNode != null && (stickerType != StickerType.Event && stickerType != StickerType.CustomFunction)) {
                createLine().setIt(draggingNode, holdSticker.GetComponent<StickerControl>().inputNode);
            }
            dragLine.gameObject.SetActive(false);
            dragWaiting = false;
            draggingNode = null;
            popUpSticker.FinishedPopup();
        }
    }

    /// <summary>
    /// Ends a pending drag without making a connection, including one held open for the popup.
    /// </summary>
    public void cancelLine() {
        dragLine.gameObject.SetActive(false);
        dragWaiting = false;
        draggingNode = null;
    }

    /// <summary>
    /// Instantiates the generic sticker, gives it this manager before setIt runs, parents it under
    /// stickerHolder and places it from the node's stored game coordinates. Local scale is reset
    /// after parenting for the same reason as in createLine.
    /// </summary>
    GameObject createStickerGO(StateNode sn) {

        GameObject holdSticker = (GameObject)Instantiate(Resources.Load("Stickers/GenericSticker"));

        StickerControl sc = holdSticker.GetComponent<StickerControl>();
        sc.sm = this;
        sc.setIt(sn);

        RectTransform sRT = holdSticker.GetComponent<RectTransform>();

        sRT.SetParent(stickerHolder);

        sRT.anchoredPosition = gameToCanvas(new Vector2(sn.posX, sn.posY));

        sRT.localScale = Vector3.one;

        
        stickers.Add(sc);

        return holdSticker;
    }

    /// <summary>
    /// World point to viewport (0 to 1), then to an offset from the canvas centre. On a 1920x1080
    /// canvas, viewport (0.75, 0.5) becomes (480, 0).
    /// </summary>
    public Vector2 gameToCanvas(Vector2 incomingV) {

        Vector2 uitlPos = Camera.main.WorldToViewportPoint(incomingV);
        Vector2 worldO = new Vector2(uitlPos.x * canvasRect.sizeDelta.x - (canvasRect.sizeDelta.x * 0.5f), uitlPos.y * canvasRect.sizeDelta.y - (canvasRect.sizeDelta.y * 0.5f));
        return worldO;

    }

    /// <summary>
    /// The centring term is multiplied by zero, so the input is divided by the canvas size as an
    /// offset from the lower-left corner. On 1920x1080, (960, 540) maps to viewport (0.5, 0.5).
    /// </summary>
    public Vector2 canvasToGame2(Vector2 incomingV) {


        Vector2 uitlPos = new Vector2((incomingV.x + 0 * canvasRect.sizeDelta.x * 0.5f) / canvasRect.sizeDelta.x, (incomingV.y + 0 * canvasRect.sizeDelta.y * 0.5f) / canvasRect.sizeDelta.y);
        Vector2 worldO = Camera.main.ViewportToWorldPoint(uitlPos);
        return worldO;
    }

    /// <summary>
    /// Inverse of gameToCanvas: a centre-based offset is shifted by half the canvas and normalised
    /// to a viewport point. On 1920x1080, (480, 0) becomes (0.75, 0.5) before conversion to world
    /// space.
    /// </summary>
    public Vector2 canvasToGame(Vector2 incomingV) {

        Vector2 uitlPos = new Vector2((incomingV.x + canvasRect.sizeDelta.x * 0.5f) / canvasRect.sizeDelta.x, (incomingV.y + canvasRect.sizeDelta.y * 0.5f) / canvasRect.sizeDelta.y);
        Vector2 worldO = Camera.main.ViewportToWorldPoint(uitlPos);
        return worldO;

    }


    /// <summary>
    /// Copies a node by writing it to a fresh dictionary and reading that into a new node of the
    /// class that matches its type string. An unrecognised type returns null.
    /// </summary>
    public StateNode duplicateStateNode(StateNode incoming) {


        if (incoming.type == "dialogue") {
            StateNode temp1 = new DialogStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        } else if (incoming.type == "choice") {
            StateNode temp1 = new ChoiceStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        } else if (incoming.type == "if") {
            StateNode temp1 = new IfStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        } else if (incoming.type == "action") {
            StateNode temp1 = new ActionStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        } else if (incoming.type == "sound") {
            StateNode temp1 = new SoundStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        } else if (incoming.type == "end") {
            StateNode temp1 = new EndStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        }

        else if (incoming.type == "variable") {
            StateNode temp1 = new VariableStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        }
        else if (incoming.type == "event") {
            StateNode temp1 = new EventStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        }
        else if (incoming.type == "callfunction") {
            StateNode temp1 = new CallFunctionStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        } else if (incoming.type == "customfunction") {
            StateNode temp1 = new CustomFunctionStateNode();
            temp1.fromDict(incoming.toDict(new Dictionary<string, string>()));
            return temp1;
        }
        return null;

    }

    /// <summary>
    /// Snapshots the selected nodes as dictionaries, so later edits to those stickers do not change
    /// the clipboard. An empty selection stores an empty list, which paste ignores.
    /// </summary>
    void CopyStickers() {
        copiedStickerStatic = new List<Dictionary<string, string>>();

        for (int i = 0; i < selectedStickers.Count; i++) {
            copiedStickerStatic.Add(selectedStickers[i].myStateNode.toDict(new Dictionary<string, string>()));
        }
    }

    void PasteStickers() {
        if (copiedStickerStatic == null || copiedStickerStatic.Count == 0) {
            return;
        }

        StoreSceneStateInUndo();

        List<StickerControl> copiedStickers = new List<StickerControl>();

        //Dictionary with <from the save, to the new number I have to change it to>
        Dictionary<int, int> updatingIndexList = new Dictionary<int, int>();


        // The first sticker is borrowed to find where the pointer falls in game space. Its
        // position is saved, it is moved to the pointer and raised 100 units, and that spot is
        // converted before the original position is restored. At least one sticker must exist.
        helperObject = stickers[0].GetComponent<RectTransform>();

        popUpSticker.transform.position = Input.mousePosition;

        Vector2 newPos = helperObject.GetComponent<RectTransform>().anchoredPosition;

        helperObject.transform.position = popUpSticker.transform.position;

        Vector2 newPos2 = helperObject.GetComponent<RectTransform>().anchoredPosition;
        newPos2.y += 100f;
        helperObject.GetComponent<RectTransform>().anchoredPosition = newPos2;

        Vector2 uniOffset = canvasToGame(helperObject.GetComponent<RectTransform>().anchoredPosition);
        helperObject.GetComponent<RectTransform>().anchoredPosition = newPos;

        // Computes the average stored position of the copied nodes. A missing or unparsable
        // coordinate adds 0 but still counts in the division.
        Vector2 sum = Vector2.zero;
        for (int i = 0; i < copiedStickerStatic.Count; i++) {
            float temp;
            if (copiedStickerStatic[i].ContainsKey("posX") && float.TryParse(copiedStickerStatic[i]["posX"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out temp)) {
                sum.x += temp;
            }
            if (copiedStickerStatic[i].ContainsKey("posY") && float.TryParse(copiedStickerStatic[i]["posY"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out temp)) {
                sum.y += temp;
            }
        }

        sum /= copiedStickerStatic.Count;

        // Each node is moved by the pointer position minus the average, so the group lands centred
        // on the pointer. With copies at (0,0) and (4,2) the average is (2,1), and with uniOffset
        // (10,10) they land at (8,9) and (12,11).
        for (int i = 0; i < copiedStickerStatic.Count; i++) {
            StateNode sn = SceneStates.NodeFromDict(copiedStickerStatic[i]);

            if (sn != null) {

                sn.posX += (uniOffset.x - sum.x);
                sn.posY += (uniOffset.y - sum.y);

                // The counter is raised before use, so the new index is the incremented value. The
                // old index is recorded against it before the node takes the new one.
                StateFactory.index++;

                var holdSticker = createStickerGO(sn);
                StickerControl sc = holdSticker.GetComponent<StickerControl>();

                copiedStickers.Add(sc);

                Debug.Log(sc.myStateNode.index);

                updatingIndexList.Add(sc.myStateNode.index, StateFactory.index);

                sc.myStateNode.index = StateFactory.index;
            }
        }

        // Links are remapped only inside the pasted group. A target outside the group becomes -1,
        // so pasted stickers never link back to the originals, and a next of -1 stays unchanged.
        foreach (StickerControl stickerControl in copiedStickers) {
            if (stickerControl.myStateNode.next >= 0) {
                if (updatingIndexList.ContainsKey(stickerControl.myStateNode.next)) {
                    stickerControl.myStateNode.next = updatingIndexList[stickerControl.myStateNode.next];
                } else {
                    stickerControl.myStateNode.next = -1;
                }
            }

            if (stickerControl.myStateNode.getType() == "choice") {
                ChoiceStateNode tempSn = stickerControl.myStateNode as ChoiceStateNode;
                foreach (IndexAndContent kvp in tempSn.choices) {
                    if (updatingIndexList.ContainsKey(kvp.index)) {
                        kvp.index = updatingIndexList[kvp.index];
                    } else {
                        kvp.index = -1;
                    }
                }
                stickerControl.myStateNode = tempSn;
            }

            if (stickerControl.myStateNode.getType() == "if") {
                IfStateNode tempSn = stickerControl.myStateNode as IfStateNode;
                foreach (IndexAndContent kvp in tempSn.choices) {
                    if (updatingIndexList.ContainsKey(kvp.index)) {
                        kvp.index = updatingIndexList[kvp.index];
                    } else {
                        kvp.index = -1;
                    }
                }
                stickerControl.myStateNode = tempSn;
            }

        }

        // Every ordered pair of pasted stickers is compared, and a line is drawn wherever a
        // remapped next or choice index names the other sticker. Choice and If outputs use the
        // position of the matching choice.
        foreach (StickerControl stickerControl in copiedStickers) {
            foreach (StickerControl stickerControl2 in copiedStickers) {
                if (stickerControl != stickerControl2) {
                    if (stickerControl.myStateNode.next == stickerControl2.myStateNode.index) {
                        createLine().setIt(stickerControl.outputNodes[0], stickerControl2.inputNode);
                    }
                    if (stickerControl.myStateNode.getType() == "choice") {
                        ChoiceStateNode tempSn = stickerControl.myStateNode as ChoiceStateNode;
                        int ij = 0;
                        foreach (IndexAndContent kvp in tempSn.choices) {
                            if (kvp.index == stickerControl2.myStateNode.index) {
                                createLine().setIt(stickerControl.outputNodes[ij], stickerControl2.inputNode);
                            }
                            ij++;
                        }
                    }

                    if (stickerControl.myStateNode.getType() == "if") {
                        IfStateNode tempSn = stickerControl.myStateNode as IfStateNode;
                        int ij = 0;
                        foreach (IndexAndContent kvp in tempSn.choices) {
                            if (kvp.index == stickerControl2.myStateNode.index) {
                                createLine().setIt(stickerControl.outputNodes[ij], stickerControl2.inputNode);
                            }
                            ij++;
                        }
                    }

                }
            }
        }


        // The previous selection is cleared first so the pasted stickers end up as the only
        // selected ones.
        unselectAllButMe(null);

        this.selectedStickers = new List<StickerControl>(copiedStickers);

        SelectAllInSelected();

    }

    public void StoreSceneStateInUndo() {
    }

    /// <summary>
    /// Only active line objects are removed, so the hidden drag line under lineHolder survives for
    /// later drags. Lines are gathered into a list before being destroyed.
    /// </summary>
    public void DeleteAllStickers() {
        foreach (StickerControl sc in stickers) {
            Destroy(sc.gameObject);
        }

        List<GameObject> linesToDelete = new List<GameObject>();

        for (int i = 0; i < lineHolder.childCount; i++) {
            GameObject go = lineHolder.GetChild(i).gameObject;
            if (go.activeSelf) {
                linesToDelete.Add(go);
            }
        }

        foreach (GameObject go in linesToDelete) {
            Destroy(go);
        }

        stickers.Clear();
        selectedStickers.Clear();

    }

    public void centerOnSticker(StickerControl whichSticker) {
        this.scriptorDrag.moveToCenterOnObject(whichSticker.gameObject);
    }

    /// <summary>
    /// Does nothing when there are no stickers. Otherwise it focuses element 0, which is the first
    /// sticker created.
    /// </summary>
    public void centerOnStart() {
        if (stickers.Count < 1) {
            return;
        }

        centerOnSticker(stickers[0]);
    }


    /// <summary>
    /// Queues filled elsewhere and drained in every LateUpdate, so each entry is handled once.
    /// </summary>
    public List<InputFieldLengthModifier> inputFieldsToCheck;
    public List<StickerControl> stickersToCheck;

    /// <summary>
    /// The canvas is refreshed so input fields report their current layout, their heights are
    /// finalised, and the canvas is refreshed again so sticker sizes reflect those heights before
    /// lines are fitted to them. Reversing the order would place lines against stale sizes.
    /// </summary>
    void LateUpdate() {
        Canvas.ForceUpdateCanvases();
        for (int i=0; i<inputFieldsToCheck.Count; i++) {
            inputFieldsToCheck[i].finishHeight();
        }
        Canvas.ForceUpdateCanvases();

        // After the StickerControls have all been initialized, update the size and position of lines
        for (int i=0; i<stickersToCheck.Count; i++) {
            stickersToCheck[i].updateRelevantLines();
        }
        stickersToCheck.Clear();
        inputFieldsToCheck.Clear();
    }


}

/*
 * Shows one StateNode as a draggable card in a node-graph editor and keeps the node's next and
 * choice indices in step with the lines drawn between the card's StringNode connectors. setIt must
 * run first. It picks the sticker type, adds the matching StickerControl_* component, colours the
 * header, names the GameObject after the title and readies the connectors. The add* helpers create
 * controls inside contentHolder for those components, and resetHeight sizes the card to fit them.
 * Selection, deletion and undo snapshots go through the StickerManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StickerControl : MonoBehaviour
{
	/// <summary>
	/// Gives access to the shared sticker and selection lists, the event system, the dropdown,
	/// input-field and text prefabs, and the stickersToCheck queue.
	/// </summary>
	public StickerManager sm;

	public Text titleText;
	public Image topBarImg;

	public GameObject hoverObject;
	public GameObject hoverWithLineObject;

	public RectTransform stickerBox;
	public RectTransform contentHolder;
	public VerticalLayoutGroup verticalGroup;
	
	/// <summary>
	/// inputNode is the single incoming connector. An output connector's position i in outputNodes
	/// is the index updateNodeConnection writes into choices[i].
	/// </summary>
	public StringNode inputNode;
	public List<StringNode> outputNodes;

	/// <summary>
	/// Set by selectMeFromDrag and cleared by unselectMe. Delete and Backspace in Update only act
	/// while it is set.
	/// </summary>
	private bool selected = false;

	public StateNode myStateNode;
	public StickerType myType;

	private bool textSelected = false;

	/// <summary>
	/// Counts the coming frames on which Update repositions connected lines. Choice sets it to 1
	/// and If sets it to 2.
	/// </summary>
	public int linesNeedUpdate = 0;

	/// <summary>
	/// Header colours chosen by setTopColor, written as 0–255 channels divided by 255 because Color
	/// takes 0–1 floats. startColor and endColor hold the same values, as do eventColor and
	/// customFunctionColor.
	/// </summary>
	public static Color startColor = new Color(   96.0f / 255.0f, 155.0f / 255.0f, 168.0f / 255.0f);
	public static Color dialogueColor = new Color(96.0f / 255.0f, 166.0f / 255.0f, 96.0f / 255.0f);
	public static Color actionColor = new Color(  230.0f / 255.0f,  82.0f / 255.0f,  82.0f / 255.0f);
	
	public static Color choiceColor = new Color(  220.0f / 255.0f, 157.0f / 255.0f,  74.0f / 255.0f);
	public static Color ifColor = new Color(      132.0f / 255.0f,  96.0f / 255.0f, 168.0f / 255.0f);
	public static Color variableColor = new Color(155.0f / 255.0f, 155.0f / 255.0f,   0.0f / 255.0f);
	public static Color soundColor = new Color(   168.0f / 255.0f,  96.0f / 255.0f, 103.0f / 255.0f);
	public static Color endColor = new Color(     96.0f / 255.0f, 155.0f / 255.0f, 168.0f / 255.0f);
	public static Color eventColor = new Color(76.0f/255.0f, 115.0f/ 255.0f, 128.0f/ 255.0f);
	public static Color customFunctionColor = new Color(76.0f/255.0f, 115.0f/ 255.0f, 128.0f/ 255.0f);
	public static Color callFunctionColor = new Color(16.0f/255.0f, 75.0f/ 255.0f, 88.0f/ 255.0f);

	public void setIt(StateNode nodeIs){
		myStateNode = nodeIs;

		// The done flag is tested before any type cast, so a done node becomes a Start sticker
		// whatever its class. Its input connector is hidden so nothing can link into it.
		if (myStateNode.done) {
			inputNode.gameObject.SetActive(false);
			myType = StickerType.Start;
			StickerControl_Start scs = this.gameObject.AddComponent<StickerControl_Start>();
			scs.setItUp(myStateNode);
		}else if (myStateNode as DialogStateNode != null) {
			myType = StickerType.Dialogue;
			StickerControl_Dialogue scd = this.gameObject.AddComponent<StickerControl_Dialogue>();
			scd.setItUp(myStateNode as DialogStateNode);
		}else if (myStateNode as ActionStateNode != null) {
			myType = StickerType.Action;
			StickerControl_Action sca = this.gameObject.AddComponent<StickerControl_Action>();
			sca.setItUp(myStateNode as ActionStateNode);
		}else if (myStateNode as ChoiceStateNode != null) {
			// Choice, If and End drop the prefab's default output connector and empty the list.
			// outputNodes then holds only connectors appended later, for example through
			// addStringNode.
			Destroy(this.outputNodes[0].gameObject);
			this.outputNodes.Clear();
			myType = StickerType.Choice;
			StickerControl_Choice scc = this.gameObject.AddComponent<StickerControl_Choice>();
			scc.setItUp(myStateNode as ChoiceStateNode);
			// Defers repositioning of connected lines to the next Update instead of doing it while
			// the sticker is still being built.
			linesNeedUpdate = 1;
		}else if (myStateNode as IfStateNode != null) {
			Destroy(this.outputNodes[0].gameObject);
			this.outputNodes.Clear();
			myType = StickerType.If;
			StickerControl_If sci = this.gameObject.AddComponent<StickerControl_If>();
			sci.setItUp(myStateNode as IfStateNode);
			linesNeedUpdate = 2;
		}else if (myStateNode as VariableStateNode != null) {
			myType = StickerType.Variable;
			StickerControl_Variable scv = this.gameObject.AddComponent<StickerControl_Variable>();
			scv.setItUp(myStateNode as VariableStateNode);
		}else if (myStateNode as SoundStateNode != null) {
			myType = StickerType.Sound;
			StickerControl_Sound scs = this.gameObject.AddComponent<StickerControl_Sound>();
			scs.setItUp(myStateNode as SoundStateNode);
		}else if (myStateNode as EndStateNode != null) {
			Destroy(this.outputNodes[0].gameObject);
			this.outputNodes.Clear();
			myType = StickerType.End;
			StickerControl_End sce = this.gameObject.AddComponent<StickerControl_End>();
			sce.setItUp(myStateNode as EndStateNode);
		}else if (myStateNode as EventStateNode != null) {
			// Event and CustomFunction stickers also hide their input connector, like Start.
			inputNode.gameObject.SetActive(false);
			myType = StickerType.Event;
			StickerControl_Event sce = this.gameObject.AddComponent<StickerControl_Event>();
			sce.setItUp(myStateNode as EventStateNode);
		} else if(myStateNode as CallFunctionStateNode != null) {
			myType = StickerType.CallFunction; 
			StickerControl_CallFunction scf = this.gameObject.AddComponent<StickerControl_CallFunction>();
			scf.setItUp(myStateNode as CallFunctionStateNode);
		} else if(myStateNode as CustomFunctionStateNode != null) {
			inputNode.gameObject.SetActive(false);
			myType = StickerType.CustomFunction; 
			StickerControl_CustomFunction scf = this.gameObject.AddComponent<StickerControl_CustomFunction>();
			scf.setItUp(myStateNode as CustomFunctionStateNode);
		}

		// The colour is chosen from myType, so this call must follow the type selection above.
		setTopColor();

		// Uses the title text as set by the type component's setItUp.
		this.gameObject.name = titleText.text;

		// Clears the selection flags and hides both hover highlights, so every new sticker starts
		// unselected.
		unselectMe();
		hoverWithLineObject.SetActive(false);

		//setup for node clicking
		inputNode.setUp();
		// Runs after outputNodes has its final contents, so connectors added by the type component
		// are set up as well.
		for(int i = 0; i < outputNodes.Count; i++){
			outputNodes[i].setUp();
		}

		// Records an undo snapshot once the sticker is fully built.
		StickerManager.instance.StoreSceneStateInUndo();
	}

	/// <summary>
	/// Only Variable and Choice stickers have their component's redoDependencies called. Other
	/// types do nothing here.
	/// </summary>
	public void recheckVariables(){
		if (myType == StickerType.Variable) {
			this.gameObject.GetComponent<StickerControl_Variable> ().redoDependencies ();
		}
		if(myType == StickerType.Choice){
			this.gameObject.GetComponent<StickerControl_Choice>().redoDependencies();
		}
	}

	public void setTopColor(){
		if (myType == StickerType.Action) {
			topBarImg.color = actionColor;
		} else if (myType == StickerType.Dialogue) {
			topBarImg.color = dialogueColor;
		} else if (myType == StickerType.Choice) {
			topBarImg.color = choiceColor;
		} else if (myType == StickerType.If) {
			topBarImg.color = ifColor;
		} else if (myType == StickerType.Variable) {
			topBarImg.color = variableColor;
		} else if (myType == StickerType.End) {
			topBarImg.color = endColor;
		} else if (myType == StickerType.Start) {
			topBarImg.color = startColor;
		} else if (myType == StickerType.Sound) {
			topBarImg.color = soundColor;
		} else if (myType == StickerType.Event) {
			topBarImg.color = eventColor;
		} else if (myType == StickerType.CallFunction) {
			topBarImg.color = callFunctionColor;
		} else if (myType == StickerType.CustomFunction) {
			topBarImg.color = customFunctionColor;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The counter drops after each redraw, so a value of 2 repositions lines on two
		// consecutive frames.
		if (linesNeedUpdate > 0) {
			updateRelevantLines ();
			linesNeedUpdate--;
		}

		if (selected && !textSelected) {
			if (Input.GetKeyDown (KeyCode.Delete) || Input.GetKeyDown (KeyCode.Backspace)) {
				// While an InputField has focus, the keys edit its text and the sticker is kept.
				if (sm.eventSystem.currentSelectedGameObject != null && sm.eventSystem.currentSelectedGameObject.GetComponent<InputField>() != null) {
					return;
				}
				// Start stickers cannot be deleted from the keyboard.
				if (myType == StickerType.Start) {
					return;
				}

				deleteMe ();
			}
		}
	}
	
	public void selectMe(){
	}

	/// <summary>
	/// Moving to the last sibling draws the sticker above the others, even when it is already
	/// selected. The early return skips a repeated unselectAllButMe.
	/// </summary>
	public void selectMeFromDrag(){
		this.transform.SetAsLastSibling ();

		if (selected) {
			return;
		}
		this.textSelected = false;
		selected = true;
		hoverObject.SetActive (selected);

		sm.unselectAllButMe (this);
	}

	public void unselectMe(){
		textSelected = false;
		selected = false;
		hoverObject.SetActive (selected);
	}

	/// <summary>
	/// Lines on every connector are cleared before the sticker leaves sm.stickers and
	/// sm.selectedStickers and is destroyed.
	/// </summary>
	public void deleteMe(){
		this.inputNode.clearLines ();
		for (int i = 0; i < outputNodes.Count; i++) {
			outputNodes[i].clearLines();
		}

		sm.stickers.Remove (this);

		if (sm.selectedStickers.Contains (this)) {
			sm.selectedStickers.Remove(this);
		}
		Destroy (this.gameObject);
	}

	/// <summary>
	/// newVal is the index of the target sticker's state node, or -1 when whichInput is null,
	/// meaning disconnected. For example, if the second output of an If sticker is linked to a node
	/// with index 7, the loop matches i = 1 and sets ifsn.choices[1].index = 7.
	/// </summary>
	public void updateNodeConnection(StringNode whichOutput, StringNode whichInput){
		int newVal = -1;
		if (whichInput != null) {
			newVal = whichInput.sc.myStateNode.index;
		}

		for (int i = 0; i < outputNodes.Count; i++) {
			if (outputNodes [i] == whichOutput) {
				if (myType == StickerType.If) {
					IfStateNode ifsn = this.myStateNode as IfStateNode;
					ifsn.choices [i].index = newVal;
				}else if (myType == StickerType.Choice){
					ChoiceStateNode csn = this.myStateNode as ChoiceStateNode;
					// An open_response choice stores every link in next, whichever output it came
					// from. Other choices write only when i is within choices, so surplus
					// connectors change nothing.
					if(csn.choiceType == "open_response"){
						csn.next = newVal;
					}else if (csn.choices.Count > i) {
						csn.choices [i].index = newVal;
					}
				}else{
					this.myStateNode.next = newVal;
				}
			} 
		}
	}

	/// <summary>
	/// Every add* helper resets localScale after SetParent, because SetParent keeps the world
	/// transform and would otherwise leave the child scaled relative to the canvas.
	/// </summary>
	public StringNode addStringNode(Transform placedInto){
		GameObject tempObj = Instantiate(Resources.Load("Stickers/Components/StringNode")) as GameObject;
		StringNode newNode = tempObj.GetComponent<StringNode>();
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		myRect.SetParent (placedInto);
		myRect.anchoredPosition = new Vector2(10.0f, 0.0f);
		myRect.localScale = Vector3.one;
		newNode.sc = this;
		newNode.setUp ();
		// The new connector joins outputNodes, so its list position decides which choice index it
		// updates.
		this.outputNodes.Add (newNode);
		return newNode;
	}

	/// <summary>
	/// The node goes under clc's title when clc is given, otherwise under ilc's. With both null it
	/// stays unparented.
	/// </summary>
	public DeleteNode addDeleteNode(ChoiceLineControl clc, IfLineControl ilc, StickerControl_Choice theSCC, StickerControl_If theSCI){
		GameObject tempObj = Instantiate(Resources.Load("Stickers/Components/DeleteNode")) as GameObject;
		DeleteNode newNode = tempObj.GetComponent<DeleteNode>();
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		if (clc != null) {
			myRect.SetParent (clc.titleIs.transform);
		}else if (ilc != null) {
			myRect.SetParent (ilc.titleIs.transform);
		}
		myRect.anchoredPosition = new Vector2(-16.0f, 0.0f);
		myRect.localScale = Vector3.one;
		newNode.scc = theSCC;
		newNode.sci = theSCI;
		newNode.clc = clc;
		newNode.ilc = ilc;
		tempObj.GetComponent<SelectParentSticker> ().sc = this;
		return newNode;
	}

	public Dropdown addDropdown(){
		GameObject tempObj = Instantiate(sm.dropdownObject) as GameObject;
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		myRect.SetParent (contentHolder);
		myRect.localScale = Vector3.one;
		Dropdown newDropdown = tempObj.GetComponent<Dropdown>();
		tempObj.GetComponent<SelectParentSticker> ().sc = this;

		return newDropdown;
	}

	public InputField addInputField(){
		GameObject tempObj = Instantiate(sm.inputFieldObject) as GameObject;
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		myRect.SetParent (contentHolder);
		myRect.localScale = Vector3.one;
		InputField newInput = tempObj.GetComponent<InputField>();
		// The input field's length modifier and its SelectParentSticker both get a reference back
		// to this sticker.
		InputFieldLengthModifier InputFieldLengthModifier = tempObj.GetComponent<InputFieldLengthModifier>();
		InputFieldLengthModifier.sc = this;
		tempObj.GetComponent<SelectParentSticker> ().sc = this;

		return newInput;
	}


	public Toggle addToggle(){
		GameObject tempObj = Instantiate(Resources.Load("Stickers/Components/Toggle")) as GameObject;
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		myRect.SetParent (contentHolder);
		myRect.localScale = Vector3.one;
		Toggle newToggle = tempObj.GetComponent<Toggle>();
		tempObj.GetComponent<SelectParentSticker> ().sc = this;

		return newToggle;
	}

	public Button addButton(){
		GameObject tempObj = Instantiate(Resources.Load("Stickers/Components/Button")) as GameObject;
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		myRect.SetParent (contentHolder);
		myRect.localScale = Vector3.one;
		Button newButton = tempObj.GetComponent<Button>();
		tempObj.GetComponent<SelectParentSticker> ().sc = this;
		
		return newButton;
	}

	public Text addText(){
		GameObject tempObj = Instantiate(sm.textObject) as GameObject;
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		myRect.SetParent (contentHolder);
		myRect.localScale = Vector3.one;
		Text newText = tempObj.GetComponent<Text>();
		newText.text = string.Empty;
		
		return newText;
	}

	public GameObject addHorizontalLine(){
		GameObject tempObj = Instantiate(Resources.Load("Stickers/Components/HorizontalLine")) as GameObject;
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		myRect.SetParent (contentHolder);
		myRect.localScale = Vector3.one;
		return tempObj;
	}

	/// <summary>
	/// Height is 10, plus the heights of active children, plus 6 for each gap between them, plus
	/// 50. For example, active children 30 and 40 high give 10 + 70 + 6 = 86, so the height is 136.
	/// Inactive children are ignored, and with none the height is 60.
	/// </summary>
	public void resetHeight(){
		float minStickerBoxSize = 0.0f;
		float buffer = 0.0f;

		int activeStickers = 0;

		float spacer = 10;
		float internalSpacing = 6;

		foreach (RectTransform child in contentHolder) {
			if(child.gameObject.activeSelf){
				activeStickers++;
				spacer += child.sizeDelta.y;
			}
		}


		if (activeStickers > 0) {
			spacer += internalSpacing * (activeStickers - 1);
		}

		float newHeight = Mathf.Max(spacer + 50, 50);

		stickerBox.sizeDelta = new Vector2(stickerBox.sizeDelta.x, newHeight);
	}

	/// <summary>
	/// The loop does not stop at a match, so the last matching option wins. With no match the first
	/// option is chosen, and an empty list leaves value unchanged.
	/// </summary>
	public void setDropDown(Dropdown theDD, string theVal){
		int counter = 0;
		int chosenOne = -1;
		foreach (Dropdown.OptionData data in theDD.options) {
			if (data.text == theVal) {
				chosenOne = counter;
			}
			counter++;
		}
		if (chosenOne >= 0) {
			theDD.value = chosenOne;
		} else if (counter > 0) {
			theDD.value = 0;
		}
	}

	/// <summary>
	/// Compares only the option text before the first StickerControl_Sound.divChar, so options
	/// carrying extra text after the divider still match a bare value.
	/// </summary>
	public void setDropDown_minusSound(Dropdown theDD, string theVal){
		int counter = 0;
		int chosenOne = -1;
		foreach (Dropdown.OptionData data in theDD.options) {
			if (data.text.Split(StickerControl_Sound.divChar)[0] == theVal) {
				chosenOne = counter;
			}
			counter++;
		}
		if (chosenOne >= 0) {
			theDD.value = chosenOne;
		} else if (counter > 0) {
			theDD.value = 0;
		}
	}

	/// <summary>
	/// Only "if" and "choice" nodes are queued on sm.stickersToCheck. Other types are ignored.
	/// </summary>
	public void changedSomethingCheckLines(){
		if (this.myStateNode.getType () == "if") {
			sm.stickersToCheck.Add(this);
		} else if (this.myStateNode.getType () == "choice") {
			sm.stickersToCheck.Add(this);
		}
	}

	/// <summary>
	/// Repositions every line attached to the input connector and to each output connector.
	/// </summary>
	public void updateRelevantLines(){
		for (int i = 0; i < this.inputNode.connectedLines.Count; i++) {
			this.inputNode.connectedLines [i].updatePosition ();
		}
		for(int i = 0; i < outputNodes.Count; i++){
			for(int n = 0; n < outputNodes[i].connectedLines.Count; n++){
				outputNodes[i].connectedLines[n].updatePosition();
			}
		}
	}


}

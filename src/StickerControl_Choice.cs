/*
 * Builds and maintains the editor panel for a player-choice node. setItUp creates the widgets
 * through the StickerControl sc, loads their values from the ChoiceStateNode sn, and wires
 * listeners that write edits straight back into sn. Each choice line in choiceList pairs by index
 * with sn.choices and with sc.outputNodes, so adding and deleting must keep all three aligned.
 * Most edits then call redoDependencies, which shows or hides widgets for the current choice type,
 * moves output node 0 to the right line and resizes the panel. The settingUp flag holds
 * redoDependencies off until construction ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class StickerControl_Choice : MonoBehaviour{
	public StickerControl sc;
	public ChoiceStateNode sn;

		Dropdown whichTypeDropdown;
		/// <summary>
		/// Paired by index with choiceOptions_readable: the type dropdown's index selects the
		/// stored string here, so both arrays must keep the same order and length.
		/// </summary>
		public static string[] choiceOptions_json = new string[]{"simple","object","advanced","open_response"};
		public static string[] choiceOptions_readable = new string[]{"Simple Choice","Object Choice","Advanced Choice","Open Response"};
		InputField variableToChange;
		Button addChoiceButton;
		Text textInputDropdownTitle;
		Dropdown textInputDropdown;
		Text buttonInputDropdownTitle;
		Dropdown buttonInputDropdown;

		Text variableTitle;
		Text variableTypeTitle;
		/// <summary>
		/// Filled only when the type is open response, from the variable currently named in
		/// sn.variableToChange.
		/// </summary>
		VarType variableType;

		/// <summary>
		/// Entry i edits sn.choices[i] and owns output node i; the handlers find a line's index by
		/// scanning this list.
		/// </summary>
		List<ChoiceLineControl> choiceList;
		ChoiceLineControl openResponseLine;
		Toggle inputMultilineToggle;

		/// <summary>
		/// True while setItUp builds the panel, so that redoDependencies, which is triggered by the
		/// listeners and by AddChoice, does nothing until every widget it touches exists.
		/// </summary>
		bool settingUp;

	/// <summary>
	/// The value is a dropdown index, e.g. 3 stores "open_response". Existing lines are refreshed
	/// before redoDependencies hides or shows them for the new type.
	/// </summary>
	public void choiceTypeChanged(int value){
		string newValue = choiceOptions_json[value];
		sn.choiceType = newValue;
		recheckChoices();
		redoDependencies();
		sc.changedSomethingCheckLines();
	}

	public void setItUp(ChoiceStateNode csn){
		sc = GetComponent<StickerControl>(); 
		sn = csn;

		settingUp = true;

		sc.titleText.text = "Player Choice";

		whichTypeDropdown = sc.addDropdown();
		List<string> dropDownArray = new List<string>();
			for(int i = 0; i < choiceOptions_readable.Length; i++){
				dropDownArray.Add (choiceOptions_readable[i]);
			}
		whichTypeDropdown.ClearOptions();
		whichTypeDropdown.AddOptions(dropDownArray);
		// The stored json value and both arrays go to jsonVsReadable so the dropdown opens on the
		// matching readable label.
		sc.setDropDown(whichTypeDropdown,StickerControl_Action.jsonVsReadable(sn.choiceType,choiceOptions_json,choiceOptions_readable));
		whichTypeDropdown.onValueChanged.AddListener(delegate{choiceTypeChanged(whichTypeDropdown.GetComponent<Dropdown>().value);});

		sc.addHorizontalLine();

		createDialoguePortion();

		sc.addHorizontalLine();


		// Built before any choice line. Its title is the place output node 0 is parented to when
		// there are no choices or the type is open response.
		openResponseLine = AddOpenResponse();

		choiceList = new List<ChoiceLineControl>();

		addChoiceButton = sc.addButton();
		addChoiceButton.transform.GetChild(0).GetComponent<Text>().text = "Add Another";
		addChoiceButton.onClick.AddListener(delegate{AddBlankChoice();});


		variableTitle = sc.addText();
		variableTitle.alignment = TextAnchor.UpperLeft;
		variableTitle.GetComponent<RectTransform>().sizeDelta = new Vector2(variableTitle.GetComponent<RectTransform>().sizeDelta.x,110);
		variableTitle.verticalOverflow = VerticalWrapMode.Overflow;
		variableTitle.text = "Player is given a text field, where they can type in a response. Optionally, you can save their input to a variable. \n\nVariable saved to:";
		variableToChange = sc.addInputField();
		variableToChange.text = sn.variableToChange;
		variableToChange.GetComponent<RectTransform>().sizeDelta = new Vector2(209,30);
		variableToChange.onValueChanged.AddListener(delegate{variableToChanged(variableToChange.text);});

		variableTypeTitle = sc.addText();

		inputMultilineToggle = sc.addToggle();
		inputMultilineToggle.isOn = sn.inputMultiline;
		inputMultilineToggle.transform.Find("Label").GetComponent<Text>().text = "Multi-line Input";
		inputMultilineToggle.onValueChanged.AddListener(delegate{multilineChanged(inputMultilineToggle.GetComponent<Toggle>().isOn);});

		textInputDropdownTitle = sc.addText();
		textInputDropdownTitle.text = "Custom text input object:";
		textInputDropdown = sc.addDropdown();
		ScriptorControl.instance.objectList.initObjectList(textInputDropdown,true,true);
		sc.setDropDown(textInputDropdown,sn.openResponseTextObject);
		textInputDropdown.onValueChanged.AddListener(delegate{openReponseTextInputChanged(textInputDropdown.value);});

		buttonInputDropdownTitle = sc.addText();
		buttonInputDropdownTitle.text = "Custom click-to-submit button:";
		buttonInputDropdown = sc.addDropdown();
		ScriptorControl.instance.objectList.initObjectList(buttonInputDropdown,false,true);
		sc.setDropDown(buttonInputDropdown,sn.openResponseButton);
		buttonInputDropdown.onValueChanged.AddListener(delegate{openReponseButtonChanged(buttonInputDropdown.value);});

		// Creates a line for each stored choice, with fromScript true so sn.choices gets no new
		// entries; the redoDependencies calls inside AddChoice return early because settingUp is
		// still true.
		recheckChoices();
		settingUp = false;
		// The first real layout pass, run only once every widget exists.
		redoDependencies();
	}


	Toggle promptToggle;
	Dropdown speakerDropdown;
	Toggle speakingToggle;
	InputField contentField;
	Text subtitleText1;
	Text subtitleText2;
	
	public void createDialoguePortion(){
		promptToggle = sc.addToggle();
		promptToggle.isOn = sn.prompted;
		promptToggle.transform.Find("Label").GetComponent<Text>().text = "Has Prompt";
		promptToggle.onValueChanged.AddListener(delegate{promptToggleChanged(promptToggle.GetComponent<Toggle>().isOn);});
		
		subtitleText1 = sc.addText();
		subtitleText1.text = "Speaker:";
		speakerDropdown = sc.addDropdown();
		ScriptorControl.instance.objectList.initObjectList(speakerDropdown);
		// The speaker is matched by option text; if no option equals sn.owner, the selection is
		// left as initObjectList set it.
		for(int i = 0; i < speakerDropdown.options.Count; i++){
			if(speakerDropdown.options[i].text == sn.owner){
				speakerDropdown.value = i;
				break;
			}
		}
		speakerDropdown.onValueChanged.AddListener(delegate{speakerChanged(speakerDropdown.value);});
		
		speakingToggle = sc.addToggle();
		speakingToggle.isOn = sn.speaking;
		speakingToggle.transform.Find("Label").GetComponent<Text>().text = "Speaking";
		speakingToggle.onValueChanged.AddListener(delegate{speakingChanged(speakingToggle.GetComponent<Toggle>().isOn);});
		
		contentField = sc.addInputField();
		contentField.text = sn.content;
		contentField.onValueChanged.AddListener(delegate{contentChanged(contentField.text);});
	}
	
	public void contentChanged(string value){
		sn.content = value;
		redoDependencies();
	}

	public void variableToChanged(string value){
		// The node keeps the cleaned name while the field still shows what was typed.
		sn.variableToChange = VariableControl.cleanVariableName(value);
		redoDependencies();
	}

	public void AddBlankChoice(){
		// A new line starts with empty text, no owner and the conditional "true".
		AddChoice(false,string.Empty,false,string.Empty,"true");
	}
	public void AddChoice(bool fromScript,string newContent,bool once,string choiceOwner,string conditional){
		// A user-added line needs a new sn.choices entry; a line built from stored data reuses the
		// entry it was read from.
		if(fromScript == false){
			sn.choices.Add(new IndexAndContent());
		}

		ChoiceLineControl clc = new ChoiceLineControl();
		choiceList.Add (clc); 
		clc.scc = this;
		clc.typeIs = 0;
		clc.titleIs = sc.addText();
		// Counted after the Add, so numbering is 1-based, e.g. the third line gets "3.".
		int titleNumber = choiceList.Count;
		clc.titleIs.text = titleNumber + ".";
		clc.textTitle = sc.addText();
		clc.textTitle.text = "Button Text:";
		clc.wordsInput = sc.addInputField();
		clc.wordsInput.text = newContent;
		clc.wordsInput.onValueChanged.AddListener(delegate{choiceWordsChanged(clc.wordsInput.text,clc);});
		// The inner Text child of the field is also given the content directly.
		clc.wordsInput.transform.Find ("Text").GetComponent<Text>().text = newContent;

		clc.objectTitle = sc.addText();
		clc.objectTitle.text = "On Object (defaults to button):";
		clc.choiceOwner = sc.addDropdown();
		ScriptorControl.instance.objectList.initObjectList(clc.choiceOwner);
		sc.setDropDown(clc.choiceOwner,choiceOwner);
		clc.choiceOwner.onValueChanged.AddListener(delegate{choiceOwnerChanged(clc.choiceOwner.value,clc);});

		clc.conditionalTitle = sc.addText();
		clc.conditionalTitle.text = "Shown if:";
		clc.choiceConditional = sc.addInputField();
		clc.choiceConditional.text = conditional;
		clc.choiceConditional.onValueChanged.AddListener(delegate{choiceConditionalChanged(clc.choiceConditional.text,clc);});

		clc.onceToggle = sc.addToggle();
		clc.onceToggle.isOn = once;
		clc.onceToggle.transform.Find("Label").GetComponent<Text>().text = "only pickable once";
		clc.onceToggle.onValueChanged.AddListener(delegate{onceToggleChanged(clc.onceToggle.isOn,clc);});

		// The first line adds no string node of its own; redoDependencies moves output node 0 onto
		// its input instead, so node i still belongs to choice i.
		if(choiceList.Count != 1){
			sc.addStringNode(clc.wordsInput.transform);
		}
			
		clc.deleteButton = sc.addDeleteNode(clc,null,this,null);
		clc.bottomLine = sc.addHorizontalLine();

		if(fromScript == false){
			// Pads sn.choices with blank entries, index -1, until it is as long as choiceList,
			// keeping the two lists in step.
			while(sn.choices.Count < choiceList.Count){
				if(sn.choices.Count == choiceList.Count){
					IndexAndContent iac = new IndexAndContent();
					iac.index = -1;
					iac.content = newContent;
					iac.once = once;
					sn.choices.Add(iac);
				}
				else{
					IndexAndContent iac = new IndexAndContent();
					iac.index = -1;
					iac.content = string.Empty;
					iac.once = false;
					sn.choices.Add(iac);
				}
			}
		}
		redoDependencies();
	}

	/// <summary>
	/// Syncs the UI with sn.choices: lines that exist are overwritten from their entry, and any
	/// entry past the end of choiceList gets a new line. Lines beyond sn.choices are left as they
	/// are.
	/// </summary>
	public void recheckChoices(){
		for(int i = 0; i < sn.choices.Count; i++){
			if(i < choiceList.Count){
				// This writes the field's displayed Text child rather than the field's own text.
				choiceList[i].wordsInput.transform.Find ("Text").GetComponent<Text>().text = sn.choices[i].content;
				sc.setDropDown(choiceList[i].choiceOwner,sn.choices[i].owner);
				choiceList[i].choiceConditional.text = sn.choices[i].conditional;
				choiceList[i].onceToggle.isOn = sn.choices[i].once;
			}
			else{
				// fromScript true stops AddChoice from appending a second entry for data that is
				// already stored.
				AddChoice(true,sn.choices[i].content,sn.choices[i].once,sn.choices[i].owner,sn.choices[i].conditional);
			}
		}
	}

	/// <summary>
	/// Builds a line with every widget a choice line has, so setVisible can treat both kinds alike;
	/// typeIs 1 keeps all but the title hidden.
	/// </summary>
	public ChoiceLineControl AddOpenResponse(){
		ChoiceLineControl clc = new ChoiceLineControl();
		clc.scc = this;
		clc.typeIs = 1;
		clc.titleIs = sc.addText();
		clc.titleIs.text = "Open Response Active";
		clc.textTitle = sc.addText();
		clc.wordsInput = sc.addInputField();
		clc.objectTitle = sc.addText();
		clc.choiceOwner = sc.addDropdown();
		clc.conditionalTitle = sc.addText();
		clc.choiceConditional = sc.addInputField();
		clc.onceToggle = sc.addToggle();

		// Gives the open response title its own string node.
		sc.addStringNode(clc.titleIs.transform);
		clc.deleteButton = sc.addDeleteNode(clc,null,this,null);
		clc.bottomLine = sc.addHorizontalLine();

		clc.setVisible(false);

		return clc;
	}



	void redoChoiceTitles(){
		for(int i = 0; i < choiceList.Count; i++){
			int titleNumber = i+1;
			choiceList[i].titleIs.text = titleNumber + ".";
		}
	}

	public void deleteChoice(ChoiceLineControl clc){

		// Walks backwards so the RemoveAt calls inside the loop do not shift entries that are
		// still to be checked.
		for (int i =choiceList.Count-1;i>=0;i--){
			if(choiceList[i] == clc){

				choiceList.RemoveAt(i);
				// Deleting line i removes output node i, which keeps nodes aligned with choices;
				// this includes the first line when others remain. Only when the last remaining
				// line goes is node 0 kept, since the open response title uses it; it loses its
				// lines and redoDependencies re-parents it.
				if(i != 0 || choiceList.Count > 0){
					StringNode sNodeToDestroy = sc.outputNodes[i];
					sc.outputNodes.RemoveAt(i);
					sNodeToDestroy.clearLines();
				}
				else{
					sc.outputNodes[0].clearLines();
					sc.outputNodes[0].myRT.SetParent(openResponseLine.titleIs.GetComponent<RectTransform>());
					sc.outputNodes[0].myRT.SetParent(variableTitle.GetComponent<RectTransform>());
				}

				// Destroy takes effect only at the end of the frame, so the widgets are hidden
				// first; the height reset in redoDependencies then no longer counts them.
				clc.wordsInput.gameObject.SetActive(false);
				clc.titleIs.gameObject.SetActive(false);
				clc.onceToggle.gameObject.SetActive(false);
				clc.choiceOwner.gameObject.SetActive(false);
				clc.choiceConditional.gameObject.SetActive(false);
				clc.bottomLine.SetActive(false);
				clc.textTitle.gameObject.SetActive(false);
				clc.objectTitle.gameObject.SetActive(false);
				clc.conditionalTitle.gameObject.SetActive(false);
				
				MonoBehaviour.Destroy (clc.wordsInput.gameObject);
				MonoBehaviour.Destroy (clc.deleteButton.gameObject);
				MonoBehaviour.Destroy (clc.titleIs.gameObject);
				MonoBehaviour.Destroy (clc.onceToggle.gameObject);
				MonoBehaviour.Destroy (clc.choiceOwner.gameObject);
				MonoBehaviour.Destroy (clc.choiceConditional.gameObject);
				MonoBehaviour.Destroy (clc.bottomLine);
				MonoBehaviour.Destroy (clc.textTitle.gameObject);
				MonoBehaviour.Destroy (clc.objectTitle.gameObject);
				MonoBehaviour.Destroy (clc.conditionalTitle.gameObject);
				
				// Same index as in choiceList, so line and stored entry leave together.
				sn.choices.RemoveAt(i);
			}
		}
		redoChoiceTitles();
		redoDependencies();
	}

	public void speakerChanged(int value){
		sn.owner = speakerDropdown.options[value].text;
		redoDependencies ();
	}
	/// <summary>
	/// This and the text input handler below only store the option text; they do not call
	/// redoDependencies, since neither changes the layout.
	/// </summary>
	public void openReponseButtonChanged(int value){
		sn.openResponseButton = buttonInputDropdown.options[value].text;
	}
	public void openReponseTextInputChanged(int value){
		sn.openResponseTextObject = textInputDropdown.options[value].text;
	}

	public void promptToggleChanged(bool value){
		if(value == true){
			// The prompt takes the field's text, which stays while the toggle is off; an empty field
			// is marked as present by content of two spaces, and an absent prompt by an empty string.
			sn.content = contentField.text != string.Empty ? contentField.text : "  ";
			sn.prompted = true;
		}
		else{
			sn.content = string.Empty;
			sn.prompted = false;
		}
		redoDependencies ();
	}
	
	public void speakingChanged(bool value){
		sn.speaking = value;
		redoDependencies ();
	}
	
	public void onceToggleChanged(bool value,ChoiceLineControl clc){
		// Scans for the line to find its index, which is also its index in sn.choices; the same
		// pattern is used by the handlers that follow.
		for(int i = 0; i < choiceList.Count; i++){
			if(choiceList[i] == clc){
				sn.choices[i].once = value;
			}
		}
	}
	
	public void choiceWordsChanged(string value,ChoiceLineControl clc){
		for(int i = 0; i < choiceList.Count; i++){
			if(choiceList[i] == clc){
				sn.choices[i].content = value;
			}
		}
		redoDependencies ();
	}
	
	public void choiceConditionalChanged(string value,ChoiceLineControl clc){
		for(int i = 0; i < choiceList.Count; i++){
			if(choiceList[i] == clc){
				sn.choices[i].conditional = value;
			}
		}
		redoDependencies ();
	}
	
	public void choiceOwnerChanged(int value,ChoiceLineControl clc){
		for(int i = 0; i < choiceList.Count; i++){
			if(choiceList[i] == clc){
				sn.choices[i].owner = clc.choiceOwner.options[value].text;
			}
		}
		redoDependencies ();
	}

	public void multilineChanged(bool value){
		sn.inputMultiline = value;
		redoDependencies ();
	}

	public void redoDependencies(){
		// Listeners fire while setItUp assigns initial values, before later widgets exist.
		if(settingUp){
			return;
		}
		if(promptToggle != null){
			bool isOn = promptToggle.isOn;
			subtitleText1.gameObject.SetActive(isOn);
			speakerDropdown.gameObject.SetActive(isOn);
			// The Speaking toggle also needs a speaker other than the first dropdown option.
			speakingToggle.gameObject.SetActive(isOn && speakerDropdown.value != 0);
			contentField.gameObject.SetActive(isOn);
		}


		bool openResponse = sn.choiceType == "open_response";

		// Output node 0 goes on the open response title when the type is open response or no
		// choice lines remain; otherwise it goes on the first line's text input. The other nodes
		// stay on the inputs they were created on.
		if(openResponse || choiceList.Count == 0){
			sc.outputNodes[0].myRT.SetParent(openResponseLine.titleIs.GetComponent<RectTransform>());
			sc.outputNodes[0].myRT.anchoredPosition = new Vector2(10,0);
		}
		else{
			sc.outputNodes[0].myRT.SetParent(choiceList[0].wordsInput.transform.GetComponent<RectTransform>());
			sc.outputNodes[0].myRT.anchoredPosition = new Vector2(10,0);
		}

		if(openResponseLine != null){
			openResponseLine.setVisible(openResponse);
		}

		for(int i = 0; i < choiceList.Count; i++){
			choiceList[i].setVisible(!openResponse);
		}

		// Open response has a single exit, so the links from nodes 1 and up are cleared.
		if(openResponse){
			for(int i = 1; i < sc.outputNodes.Count; i++){
				sc.outputNodes[i].clearLines();
			}
		}
		else if(sc.outputNodes.Count > choiceList.Count){
			sc.outputNodes[0].clearLines();
		}


		addChoiceButton.gameObject.SetActive(!openResponse);

		variableTitle.gameObject.SetActive(openResponse);
		variableToChange.gameObject.SetActive(openResponse);
		variableTypeTitle.gameObject.SetActive(openResponse);
				inputMultilineToggle.gameObject.SetActive(openResponse);
				buttonInputDropdown.gameObject.SetActive(openResponse);
				buttonInputDropdownTitle.gameObject.SetActive(openResponse);
				textInputDropdown.gameObject.SetActive(openResponse);
				textInputDropdownTitle.gameObject.SetActive(openResponse);

		if(openResponse){
			// Any type other than the four below keeps the label "doesn't exist".
			variableType = VariableControl.getVariableAtom(sn.variableToChange).type;
			string typeString = "doesn't exist";
			if(variableType == VarType.Boolean){
				typeString = "boolean";
			}
			if(variableType == VarType.Float){
				typeString = "float";
			}
			if(variableType == VarType.Int){
				typeString = "integer";
			}
			if(variableType == VarType.String){
				typeString = "string";
			}
			variableTypeTitle.text = "("+typeString+")";
		}

		// Keeps the Add Another button below lines that were added after it.
		addChoiceButton.transform.SetAsLastSibling();

		sc.changedSomethingCheckLines();

		sc.resetHeight();
	}





}

/// <summary>
/// Groups the widgets of one line so they can be shown, hidden or destroyed together. For an open
/// response line (typeIs 1) most of these are placeholders.
/// </summary>
public class ChoiceLineControl{
	public int typeIs;//0 is normal, 1 is open
	public StickerControl_Choice scc;
	public Text titleIs;
	public InputField wordsInput;
	public DeleteNode deleteButton;
	public Toggle onceToggle;
	public Dropdown choiceOwner;
	public InputField choiceConditional;
	public GameObject bottomLine;

	public Text textTitle;
	public Text objectTitle;
	public Text conditionalTitle;

	/// <summary>
	/// really switches the whole line on or off. Within it, the owner dropdown needs type "object"
	/// or "advanced" and the conditional needs "advanced"; with type "object", a normal line shows
	/// its owner dropdown but not its conditional. An open response line shows only its title.
	/// </summary>
	public void setVisible(bool really){

		bool objectStuff =typeIs == 0 &&  (scc.sn.choiceType == "object" || scc.sn.choiceType == "advanced");
		bool advancedStuff = typeIs == 0 && scc.sn.choiceType == "advanced";

		titleIs.gameObject.SetActive(really);
		deleteButton.gameObject.SetActive(really && typeIs == 0);

		textTitle.gameObject.SetActive(really && typeIs == 0);
		wordsInput.gameObject.SetActive(really && typeIs == 0);

		objectTitle.gameObject.SetActive(really && objectStuff);
		choiceOwner.gameObject.SetActive(really && objectStuff);

		conditionalTitle.gameObject.SetActive(really && advancedStuff);
		choiceConditional.gameObject.SetActive(really && advancedStuff);

		onceToggle.gameObject.SetActive(really && typeIs == 0);
		bottomLine.SetActive(really && typeIs == 0);
	}


}

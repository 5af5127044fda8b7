using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One prefab line that becomes an object line, a variable line under an object, a dropdown title,
/// a global variable line or the global variable editor. Each setIt method turns on exactly one of
/// the five child groups and turns off the rest.
/// </summary>
public class LayerPanelAtoms : MonoBehaviour {
	public LayerPanelControl lpc;
	public NewVariablePanel nvpc;

	public RectTransform myRT;

	//common to variable or object
	public Image myBackground;
	public bool isVariable;

	//used for objects
	public GameObject objGO;
	public GameObject myItem;
	public InputField nameField;
	public Image nameFieldImage;
	public Toggle visibilityToggle, lockedToggle;
	public bool highlit;

	//used for variables
	public GameObject varGO;
	public Text varNameText;
	public InputField varValueField;
	public string variableName;

	//used for dropdowns
	public GameObject dropdownGO;
	public Text dropdownTitleText;
	public Image upDownArrow; // arrow next to dropdown title

	//used for global variables
	public GameObject globalVarGO;
	public Text globalVarText;
	public Text globalValueText;
	private int evenOrOddLine;

	//used for global-variable-editor
	public GameObject variableEditorGO;
	public InputField nameInputField;
	public Dropdown typeDropdown;
	public InputField initialValueField;
	public Dropdown kindDropdown;
	/// <summary>
	/// Assigning InputField.text or Dropdown.value fires their change events. While this is true,
	/// the edited* handlers ignore those events so that filling the editor is not saved as a user
	/// edit.
	/// </summary>
	private bool duringSetup;

	private float timeLastClicked;
	private bool pointerIsDown;
	private bool globalVarLine;


	public Image topLine, bottomLine;
	public GameObject sideLines;
	public Image varButtonBlack, varButtonLight;
	public Text varButtonText;

	private Color blackLight = new Color(0.0f, 0.0f, 0.0f, 0.1f);

	private bool lockInteractable = true, visibleInteractable = true;

	public void setGlobalVariableEditor(string varName) {
		objGO.SetActive(true);
		varGO.SetActive(false);
		nameField.text = "edit field for "+varName;
	}

	//special Global Variable editor - new variable is global variable editor
	public void setItGlobalVariableEditor(string varNameIs, NewVariablePanel theNVPC) {
		//doing the global variable editor
		isVariable = true;
		variableName = varNameIs;
		objGO.SetActive(false);
		varGO.SetActive(false);
		dropdownGO.SetActive(false);
		globalVarGO.SetActive(false);
		variableEditorGO.SetActive(true);

		//set general apperances
		myBackground.color = Color.yellow;
		myRT.sizeDelta = new Vector2(myRT.sizeDelta.x, 142);
		
		// The option order is the VarType numbering: 0 Float, 1 Integer, 2 String, 3 Boolean, 4
		// None.
		typeDropdown.ClearOptions();
		List<string> tempOptions = new List<string>();
		tempOptions.Add("Float");
		tempOptions.Add("Integer");
		tempOptions.Add("String");
		tempOptions.Add("Boolean");
		tempOptions.Add("None");
		typeDropdown.AddOptions(tempOptions);

		kindDropdown.ClearOptions();
		tempOptions.Clear();
		tempOptions.Add("Independent");
		tempOptions.Add("Dependent");
		tempOptions.Add("None");
		tempOptions.Add("Null");
		kindDropdown.AddOptions(tempOptions);
		
		nvpc = theNVPC;
		highlit = false;

		setEditedVariableValues();
	}

	private void setEditedVariableValues() {
		// This must be set before the fields are written and cleared after, or each assignment
		// below triggers a save.
		duringSetup = true;

		VariableAtom tempVA = VariableControl.getVariableAtom(variableName);
		nameInputField.text = tempVA.name;
		initialValueField.text = tempVA.writeValueInitial();
		// The dropdown index is cast straight to and from the enums, so the option lists above
		// must stay in VarType and VarKind order.
		typeDropdown.value = (int)tempVA.type;
		kindDropdown.value = (int)tempVA.kind;

		duringSetup = false;

	}

	public void editedVariableName(string incoming) {
		//the name of a variable has been edited

		if (duringSetup) { return; } //done to stop bugs
		if (incoming == variableName) { return; } //no actual change, so return

		string tempName = VariableControl.cleanVariableName(incoming);
		// The cleaned name equals the current one, so the field is reset to drop the stray
		// whitespace.
		if (variableName == tempName) {
			nameInputField.text = variableName;
			return; //they didn't actually change it (other than whitespaces) so don't bother
		}

		// name will not be a duplicate of another global variable
		tempName = VariableControl.makeVariableNameUnique(tempName);


		VariableAtom tempVA = VariableControl.getVariableAtom(variableName);
		tempVA.name = tempName;

		// Re-keys the dictionary: the old key is removed before the new one is added. Add throws
		// on an existing key, so the name must already be unique here.
		VariableControl.globalVariables.Remove(variableName);
		VariableControl.globalVariables.Add(tempName,tempVA);

		//search for instances of this variable name  within { } and replace with new variable information

		if (nvpc.psc == null) {
			//doing the global variables panel

			//go through each state in the SceneStates
			foreach (KeyValuePair<int, StateNode> statePair in SceneStates.instance.dictNodes) {
				// Only brace-wrapped references change, so plain text that happens to contain the
				// name is left alone. Renaming "hp" to "health" turns "{hp}" into "{health}".
				statePair.Value.replaceVariableName("{"+variableName+"}","{"+tempName+"}");
			}

			//change variable name in the prefs saves
			SaveToPrefs.replaceVariableNames("{"+variableName+"}","{"+tempName+"}",GameControl.instance.projectName);

		} else {
			//doing a stacks variables panel

			SaveToPrefs.replaceVariableNames("{"+variableName+"}","{"+tempName+"}",GameControl.instance.projectName);

		}

		// Updated only after every replacement, because those calls still need the old name.
		variableName = tempName;
		nvpc.lastVariableHighlighted = variableName;

		if (StickerManager.instance != null) {
			StickerManager.instance.recheckAllVariableStickers();
		}

		//write the variables back to disk
		SaveToPrefs.changeProjectVariables(GameControl.instance.projectName,VariableControl.globalVariables);

		nvpc.clickedVar(variableName);
	}

	public void editedVariableType(int value) {
		//the type of a variable has been edited

		if (duringSetup) { return; } //done to stop bugs

		//get the edited var and change the value
		VariableAtom tempVA = VariableControl.getVariableAtom(variableName);
		tempVA.type = (VarType)value;

		// set the value back in VariableControl, for safe keeping
		VariableControl.globalVariables[variableName] = tempVA;
		//write the variables back to disk
		SaveToPrefs.changeProjectVariables(GameControl.instance.projectName,VariableControl.globalVariables);

		nvpc.populateList();
	}

	public void editedVariableKind(int value) {
		//the kind of a variable has been edited

		if (duringSetup) { return; } //done to stop bugs

		//get the edited var and change the value
		VariableAtom tempVA = VariableControl.getVariableAtom(variableName);
		tempVA.kind = (VarKind)value;

		// set the value back in VariableControl, for safe keeping
		VariableControl.globalVariables[variableName] = tempVA;
		//write the variables back to disk
		SaveToPrefs.changeProjectVariables(GameControl.instance.projectName,VariableControl.globalVariables);

		//reset the variable editor panel with new kinds
		setEditedVariableValues();
	}

	public void editedVariableValue(string incoming) {
		//the value of a variable has been edited

		if (duringSetup) { return; } //done to stop bugs

		//get the edited var and change the value
		VariableAtom tempVA = VariableControl.getVariableAtom(variableName);

		//set the value
		tempVA.setValueFromString(incoming);

		// set the value back in VariableControl, for safe keeping
		VariableControl.globalVariables[variableName] = tempVA;
		//write the variables back to disk
		SaveToPrefs.changeProjectVariables(GameControl.instance.projectName,VariableControl.globalVariables);

		nvpc.populateList();
	}

	public void deletedVariable() {
		
		//can't delete a variable that has "."s in it. That means it is a sub-variable of another.
		if (variableName.Contains(".")) {
			return;
		}

		VariableControl.deleteGlobalVariable(variableName);

		if (StickerManager.instance != null) {
			StickerManager.instance.recheckAllVariableStickers();
		}

		//write the variables back to disk
		SaveToPrefs.changeProjectVariables(GameControl.instance.projectName,VariableControl.globalVariables);

		nvpc.populateList();
	}

	public void setItGlobalVar(string varNameIs, GameObject theGO, bool isExpanded, int lineNum, NewVariablePanel theNVPC, bool isEven) {
		//doing variables at the bottom - the big list of variables from global, first, recent states etc

		isVariable = true;
		variableName = varNameIs;
		objGO.SetActive(false);
		varGO.SetActive(false);
		dropdownGO.SetActive(false);
		globalVarGO.SetActive(true);
		variableEditorGO.SetActive(false);

		//set general apperances
		myBackground.color = Color.yellow;
		if (isExpanded) { myBackground.color = Color.green; }

		// Kept so setHighlight can restore the stripe colour: 0 gives the lighter row, 1 the
		// darker.
		evenOrOddLine = lineNum%2;

		myItem = theGO;
		nvpc = theNVPC;
		highlit = false;
		
		globalVarText.text = varNameIs;
		//if it is the global variable display
		if (myItem == null) {
			globalValueText.text = VariableControl.getVariableAtom(varNameIs).writeValueInitial_withClue();
		//if it is an object variable
		} else {
			globalValueText.text = VariableControl.getVariableAtom_objectVariable(myItem.name+"."+varNameIs).writeValue();
		}
	}

	//clicked global variable line
	public void clickedGlobalVar() {
		//a second click within 300ms counts as a double tap
		pointerIsDown = true;
		float thisTimeClicked = Time.time;
		// Clicks at 5.10 s and 5.35 s are 0.25 s apart and count as a double tap. A double tap
		// opens the editor only for global lines (myItem null).
		bool isDoubleTap = thisTimeClicked - timeLastClicked < 0.3f;
		timeLastClicked = thisTimeClicked;
		if (isDoubleTap) {
			//got a double-tap

			if (myItem == null) {
				nvpc.clickedVar(variableName);
			}
		} else {
			//just got a regular tap - highlight the editor line
			nvpc.setHighlighted(this);
		}
	}

	public void pointerDown() {
		clickMe();
		pointerIsDown = true;
	}
	//need this so pointer down when not on a UI object still trigger pointerIsDown = true
	void OnMouseDown() {
		pointerIsDown = true;
	}

	/// <summary>
	/// A drag starts only if the left button is held, this line is highlighted and the press began
	/// on it. Clearing pointerIsDown means one exit starts one drag.
	/// </summary>
	public void pointerExit() {
		//this tests if the mouse is down and came from this layer
		//would have no idea if a mouse came back into this line with it down

		if (Input.GetMouseButton(0) && highlit && pointerIsDown) {
			
			pointerIsDown = false;

			if (myItem != null && BookNavigation.isThisABackground(myItem.GetComponent<ObjectControl>())) {
				//don't let backgrounds be dragged
				return;
			}

			if (nvpc != null && nvpc.sm != null) {
				// The variable panel drags the variable name. The layer panel drags the object
				// name.
				nvpc.sm.draggingVariable.setActiveWithString(variableName, myItem);
			}

			if (lpc != null) {
				lpc.floatingLine.setActiveWithString(myItem.name);
			}
		}
	}

	/// <summary>
	/// Releasing either button ends the press, so a later exit with no press does not start a drag.
	/// </summary>
	private void Update() {
		if (!pointerIsDown) { return; }
		//test for click release
		if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
			pointerIsDown = false;
		}
	}

	public void setItDropdownTitle(string titleIs, GameObject thisGO, bool isExpanded, NewVariablePanel theNVPC, bool isGlobalVar, bool isEven) {
		//doing the two dropdowns - object/global variables

		isVariable = false;
		objGO.SetActive(false);
		varGO.SetActive(false);
		dropdownGO.SetActive(true);
		globalVarGO.SetActive(false);
		variableEditorGO.SetActive(false);

		globalVarLine = isGlobalVar;

		if (isExpanded) {
			upDownArrow.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -90.0f));
		} else {
			upDownArrow.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
		}

		nvpc = theNVPC;
		highlit = false;
		myItem = thisGO;
		// With no myItem this is a top-level section header drawn dark with white text. Per-object
		// headers use alternating grey stripes.
		if (myItem == null) {
			myBackground.color = new Color(61.0f/255.0f, 61.0f/255.0f, 61.0f/255.0f);
			dropdownTitleText.color = Color.white;
			upDownArrow.color = Color.white;
		} else {
			if (isEven) {
				myBackground.color = new Color(161.0f/255.0f, 161.0f/255.0f, 161.0f/255.0f);
			} else {
				myBackground.color = new Color(148.0f/255.0f, 148.0f/255.0f, 148.0f/255.0f);
			}
			dropdownTitleText.color = Color.black;
			upDownArrow.color = Color.black;
		}

		dropdownTitleText.text = titleIs;
	}

	//clicked a dropdown title
	public void clickedDropdown() {


		//hierarchy
		if (myItem != null) {
			//dropdown belongs to an object (because there is a myItem in this line)
			nvpc.clickedVar(this);

		} else {
			//global variable line
			if (globalVarLine) {
				nvpc.toggleGlobalVariables();
			} else {
				//object line
				nvpc.toggleObjectVariables();
			}
		}
	}

	public void setIt(GameObject theGO, LayerPanelControl theLPC, bool isEven) {
		//regular object line
		isVariable = false;
		objGO.SetActive(true);
		varGO.SetActive(false);
		dropdownGO.SetActive(false);
		globalVarGO.SetActive(false);
		variableEditorGO.SetActive(false);

		myBackground.color = Color.white;

		lpc = theLPC;
		myItem = theGO;
		highlit = false;
		// Indents 4 units per nest level. At level 2 the name shifts 8 right and shrinks 8, so its
		// right edge stays put. Because the change is added to the current values, it assumes a
		// freshly instantiated line.
		int shift = myItem.GetComponent<ObjectControl>().nestLevel;
		nameField.GetComponent<RectTransform>().anchoredPosition += new Vector2(4*shift,0);
		nameField.GetComponent<RectTransform>().sizeDelta -= new Vector2(4*shift,0);
		myBackground.color = new Color(1, 1, 1, 0);
		
		setBoundaryLines(false, false,false);

		nameField.text = myItem.name;

		//can't change name of background items
		if (BookNavigation.isThisABackground(theGO.GetComponent<ObjectControl>())) {
			nameField.enabled = false;
		}

		// Uses activeSelf, so a child hidden only by its parent still shows as visible.
		visibilityToggle.isOn = theGO.activeSelf;

		// Every object given an object line must carry a FurnitureControl.
		lockedToggle.isOn = theGO.GetComponent<FurnitureControl>().getLocked();
	}

	public void setIt(GameObject theGO, string variableN, string variableValue, LayerPanelControl theLPC, bool isEven) {
		//variable line under an object
		isVariable = true;
		objGO.SetActive(false);
		varGO.SetActive(true);
		dropdownGO.SetActive(false);
		globalVarGO.SetActive(false);
		variableEditorGO.SetActive(false);

		lpc = theLPC;
		myItem = theGO;
		myBackground.color = new Color(0.9f, 0.9f, 0.9f);
		
		setBoundaryLines(false,false,false);

		varNameText.text = variableN;
		varValueField.text = variableValue;
		variableName = variableN;
	}

	public void setVariable(string goingTo) {
		varValueField.text = goingTo;
	}

	public void setHighlight(bool isOn) {
		highlit = isOn;
		if (globalVarGO.activeSelf) {
			//a global variable line, has a slightly different setup
			if (highlit) {
				myBackground.color = new Color(0.1f, 0.1f, 0.1f);
				globalVarText.color = Color.white;
				globalValueText.color = Color.white;
			} else {
				if (evenOrOddLine == 0) {
					myBackground.color = new Color(242.0f/255.0f, 242.0f/255.0f, 242.0f/255.0f);
				} else {
					myBackground.color = new Color(230.0f/255.0f, 230.0f/255.0f, 230.0f/255.0f);
				}
				globalVarText.color = new Color(0.1f, 0.1f, 0.1f);
				globalValueText.color = new Color(0.1f, 0.1f, 0.1f);
			}
		} else {
			if (highlit) {
				nameField.textComponent.color = Color.red;
			} else {
				nameField.textComponent.color = Color.black;
			}
			
			// The name field's image takes pointer hits only while the line is highlighted.
			nameFieldImage.raycastTarget = highlit;

		}
	}

	/// <summary>
	/// Both lines always show. Thick means 2 units of solid black; thin means 0.5 units at 10%
	/// black. ringAround forces both thick and adds the side lines.
	/// </summary>
	public void setBoundaryLines(bool topThick, bool bottomThick, bool ringAround) {
		topLine.gameObject.SetActive(true);
		bottomLine.gameObject.SetActive(true);
		sideLines.SetActive(ringAround);

		if (topThick || ringAround) {
			topLine.rectTransform.sizeDelta = new Vector2(topLine.rectTransform.sizeDelta.x, 2);
			topLine.color = Color.black;
		} else {
			topLine.rectTransform.sizeDelta = new Vector2(topLine.rectTransform.sizeDelta.x, 0.5f);
			topLine.color = blackLight;
		}
		if (bottomThick || ringAround) {
			bottomLine.rectTransform.sizeDelta = new Vector2(bottomLine.rectTransform.sizeDelta.x, 2);
			bottomLine.color = Color.black;
		} else {
			bottomLine.rectTransform.sizeDelta = new Vector2(bottomLine.rectTransform.sizeDelta.x, 0.5f);
			bottomLine.color = blackLight;
		}
	}

	public void setVarButtonActive(bool isShown) {
		varButtonBlack.gameObject.SetActive(isShown);
		varButtonLight.gameObject.SetActive(!isShown);
		if (isShown) {
			varButtonText.color = Color.white;
		} else {
			varButtonText.color = Color.black;
		}
	}

	public void clickMe() {
		// Acts only on layer panel lines whose item has a FurnitureControl.
		if (myItem != null && myItem.GetComponent<FurnitureControl>() != null && lpc != null) {
			lpc.bookNavigation.adjustmentControl.possiblySetObjectActive(myItem.GetComponent<FurnitureControl>());
			pointerIsDown = true;
		}
	}

	public void clickVisibility(bool visibilityTo) {
		//stops feed-back loop
		if (visibilityTo == myItem.activeSelf) { return; }
		if (!visibleInteractable) { return; }

		// sets multiple objects to true or false
		
		clickMe();
		// Applies to every object in the current target list, not just this line's item, and
		// updates each object's own toggle.
		for (int i = 0; i < lpc.bookNavigation.adjustmentControl.currentTargetList.Count; i++) {
			lpc.bookNavigation.adjustmentControl.currentTargetList[i].gameObject.SetActive(visibilityTo);
			// make sure visible button is right
			lpc.findLPA(lpc.bookNavigation.adjustmentControl.currentTargetList[i].gameObject).setVisibleButton(visibilityTo);
		}
	}

	public void clickLock(bool lockTo) {
		//stops feed-back loop
		if (myItem.GetComponent<FurnitureControl>().getLocked() == lockTo) { return; }
		if (!lockInteractable) { return; }

		clickMe();
		// locks or unlocks multiple objects
		for (int i = 0; i < lpc.bookNavigation.adjustmentControl.currentTargetList.Count; i++) {
			lpc.bookNavigation.adjustmentControl.currentTargetList[i].setLocked(lockTo);
			lpc.findLPA(lpc.bookNavigation.adjustmentControl.currentTargetList[i].gameObject).setLockButton(lockTo);
		}
	}

	/// <summary>
	/// The flag makes the toggle callback that isOn raises return early from clickLock.
	/// </summary>
	public void setLockButton(bool lockTo) {
		lockInteractable = false;
		lockedToggle.isOn = lockTo;
		lockInteractable = true;
	}

	public void setVisibleButton(bool visOn) {
		visibleInteractable = false;
		visibilityToggle.isOn = visOn;
		visibleInteractable = true;
	}

	public void clickVar() {
		clickMe();
		if (lpc != null) {
			lpc.clickedVar(this);
		}
	}

	public void endEdit() {
		//had to make this separate than SetObjectVariable, since SetObjectVariable gets called as users type.
		//	Only if the key is return or enter will this be called

		if (isVariable) {
			VariableControl.setVariableAtom_objectVariable(myItem.name+"."+variableName,varValueField.text);
		} else {
			string nameSee = nameField.text;

			//remove the (2), (3), etc if it exists, since it might have been added in previous duplication
			// also remove all spaces that begin or end the string
			string tempName = VariableControl.cleanVariableName(nameSee);
			
			if (tempName == myItem.name) {
				if (tempName != nameSee) {
					nameField.text = tempName;
				}
				return; //they didn't actually change it (other than whitespaces) so don't bother
			}

			// The check is case-sensitive: only "none", "None" and empty are refused, so "NONE"
			// passes.
			if (tempName == "none" || tempName == "None" || tempName == string.Empty) {
				//can't type "none" as a name, or spaces
				nameField.text = myItem.name;
				return;
			}

			//make sure it is unique
			int num = 0;
			bool isGood = true;
			bool changeName = (tempName != nameSee);
			nameSee = tempName;
			while (isGood) {
				//check this name
				isGood = false;
				for (int i = 0; i < SceneSaveLoadInstance.instance.sceneObjects.Count; i++) {
					if (SceneSaveLoadInstance.instance.sceneObjects[i].name == nameSee) {
						isGood = true;
					}
				}

				if (isGood) {
					//if it already is in the scene object list, give a new name
					num++;
					nameSee = tempName+"("+num+")";
					changeName = true;
				}
			}
			//set the new name
			if (changeName) {
				nameField.text = nameSee;
			}

			//change object name in state dictionary
			foreach (KeyValuePair<int, StateNode> statePair in SceneStates.instance.dictNodes) {
				// Needs the old name, so it must run before myItem.name is changed.
				statePair.Value.replaceObjectName(myItem.name, nameSee);
			}
			// The children's parent name follows the new name.
			foreach (ObjectControl child in SceneSaveLoadInstance.instance.sceneObjects) {
				if (child.myParentName == myItem.name) { child.myParentName = nameSee; }
			}
			
			myItem.name = nameSee;
		}
	}
}

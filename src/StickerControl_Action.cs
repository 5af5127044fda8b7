/*
 * Builds and drives the editor panel for one action node: it fills the sticker with dropdowns,
 * fields and toggles and writes each edit back into the node's target, action name, advance mode,
 * delay and named parameters. setItUp must run first, since it binds the node and creates the
 * fixed widgets that every handler and populateParameterLists use. Parameter widgets are pooled:
 * populateParameterLists hides all of them, then the getNext methods reactivate or create one per
 * action variable. redoDependencies runs after each structural change to show or hide the controls
 * that depend on other choices and to resize the sticker.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StickerControl_Action : MonoBehaviour {

	public StickerControl sc;
		
	/// <summary>
	/// Each _json array and its _readable partner are parallel: the same index names the same
	/// option, stored form first and display form second.
	/// </summary>
	public static string[] easeOptions_json = { "ease_in_out_quad", "linear", "ease_in_cubic", "ease_out_cubic", "ease_out_elastic", "ease_out_bounce" };
	public static string[] easeOptions_readable = { "Smoothed", "Linear", "Speeds Up", "Slows Down", "Elastic", "Bounce" };

	public static string[] zorder_json = { "none", "move_to_front", "move_to_back" };
	public static string[] zorder_readable = { "None", "Move to Front", "Move to Back" };

	public static string[] advanceMode_json = { StateNode.AdvanceMode.OnClick.ToString(), StateNode.AdvanceMode.WhenCompleted.ToString(), StateNode.AdvanceMode.Instantly.ToString(), StateNode.AdvanceMode.AfterTime.ToString() };
	public static string[] advanceMode_readable = { "On Click", "When Completed", "Instantly", "After Time" };			

	/// <summary>
	/// The options have to line up index by index with action_readable, because jsonVsReadable maps
	/// between the two arrays by position.
	/// </summary>
	public static string[] action_json = { ObjectControl.Actions.None.ToString(), ObjectControl.Actions.MoveTo.ToString(), ObjectControl.Actions.MoveBy.ToString(), ObjectControl.Actions.Flip.ToString(), ObjectControl.Actions.Visibility.ToString(), ObjectControl.Actions.RotateTo.ToString(), ObjectControl.Actions.RotateBy.ToString(), ObjectControl.Actions.ChangeSize.ToString(), ObjectControl.Actions.ChangeScaleBy.ToString(), ObjectControl.Actions.ChangeImage.ToString(), ObjectControl.Actions.ZOrder.ToString(), ObjectControl.Actions.ChangeParent.ToString(), ObjectControl.Actions.TypeText.ToString(), ObjectControl.Actions.ChangeFont.ToString(), ObjectControl.Actions.ChangeValue.ToString() };
	public static string[] action_readable = { "No Action", "Move To", "Move By", "Flip", "Set Visibility", "Rotate To", "Rotate By", "Change Size", "Change Size By", "Change Image", "Move Forward or Back", "Change Parent", "Type Text", "Change Font", "Change Value" };

	private ActionStateNode sn;

	private Dropdown objectDropdown;
	private Dropdown actionDropdown;

	private Dropdown advanceModeDropdown;

	private InputField advanceModeTimeField;
	
	private Text subtitleText1;
	private Text subtitleText2;
	private Text subtitleText3;

	private Text subtitle_advanceMode;
	private Text subtitle_advanceModeTime;
		
	private List<Text> paramList_title;
	private List<InputField> paramList_input;
	private List<Dropdown> paramList_dropdown;
	private List<Toggle> paramList_toggle;

	/// <summary>
	/// Looks up incoming in fromArr and returns the entry at the same index in toArr. For example,
	/// ("linear", easeOptions_json, easeOptions_readable) finds index 1 and returns "Linear". If
	/// nothing matches, incoming comes back unchanged. If there are duplicates, the last match
	/// wins, because the loop does not stop early.
	/// </summary>
	public static string jsonVsReadable(string incoming, string[] fromArr, string[] toArr) {
		int theIndex = -1;
		for (int i = 0; i < fromArr.Length; i++) {
			if (fromArr[i] == incoming) {
				theIndex = i;
			}
		}

		if (theIndex >= 0 && theIndex <= toArr.Length) {
			return toArr[theIndex];
		} else {
			return incoming;
		}
	}
		
	/// <summary>
	/// Creates the fixed widgets in display order, selects the node's stored values, and only then
	/// attaches listeners, so the initial selections are not written back to the node.
	/// </summary>
	public void setItUp(ActionStateNode asn) {

		// The StickerControl is taken from this GameObject, replacing whatever was assigned to the
		// public field.
		sc = GetComponent<StickerControl>();

		sn = asn;
		
		sc.titleText.text = "Action";

		subtitleText1 = sc.addText();
		subtitleText1.text = "Object:";
		objectDropdown = sc.addDropdown();
		ScriptorControl.instance.objectList.initObjectList(objectDropdown);			
		sc.setDropDown(objectDropdown, sn.actionTarget);		
		objectDropdown.onValueChanged.AddListener(delegate {
			objectChanged(objectDropdown.value);
		});
		
		subtitleText2 = sc.addText();
		subtitleText2.text = "Action:";
		actionDropdown = sc.addDropdown();
		ScriptorControl.instance.objectList.SetActionList_new(sn.actionTarget, actionDropdown);
		// The node keeps the enum name, such as "MoveTo", so it is converted to the display label
		// before the dropdown option is selected.
		sc.setDropDown(actionDropdown, jsonVsReadable(sn.actionName, action_json, action_readable));
		actionDropdown.onValueChanged.AddListener(delegate {
			actionChanged(actionDropdown.value);
		});

		// This dropdown is created before its subtitle; the reordering at the end of
		// populateParameterLists puts the subtitle back above it.
		advanceModeDropdown = sc.addDropdown();
		List<string> advModes = new List<string>();
		for (int i = 0; i < advanceMode_readable.Length; i++) {
			advModes.Add(advanceMode_readable[i]);				
		}
		advanceModeDropdown.ClearOptions();
		advanceModeDropdown.AddOptions(advModes);

		subtitle_advanceMode = sc.addText();
		subtitle_advanceMode.text = "Advances to next Node:";

		sc.setDropDown(advanceModeDropdown, jsonVsReadable(sn.advanceMode.ToString(), advanceMode_json, advanceMode_readable));
		advanceModeDropdown.onValueChanged.AddListener(delegate {
			advanceModeChanged(advanceModeDropdown.value);
		});

		subtitle_advanceModeTime = sc.addText();
		subtitle_advanceModeTime.text = "Delay (s):";
		advanceModeTimeField = sc.addInputField();
		advanceModeTimeField.text = sn.advanceTime;
		advanceModeTimeField.onValueChanged.AddListener(delegate {
			advanceTimeChanged(advanceModeTimeField.text);
		});


		// The pools must exist before populateParameterLists runs, because it walks them to hide
		// old widgets.
		paramList_title = new List<Text>();
		paramList_input = new List<InputField>();
		paramList_dropdown = new List<Dropdown>();
		paramList_toggle = new List<Toggle>();
		populateParameterLists();
		redoDependencies();
		
	}

	public void advanceTimeChanged(string value) {
		sn.advanceTime = value;
	}

	/// <summary>
	/// Rebuilds the parameter area for the current action. Hiding every pooled widget first lets
	/// the getNext calls hand them out again in the order of varList.
	/// </summary>
	public void populateParameterLists() {

		for (int i = 0; i < paramList_title.Count; i++) {
			paramList_title[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < paramList_input.Count; i++) {
			paramList_input[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < paramList_toggle.Count; i++) {
			paramList_toggle[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < paramList_dropdown.Count; i++) {
			paramList_dropdown[i].gameObject.SetActive(false);
		}

		List<VariableAtom> varList = ObjectControl.getActionVariables(ObjectControl.actionNameToEnum(sn.actionName));
		
		// thisVar is declared inside the loop body, so each listener delegate captures its own
		// variable and not the last one.
		for (int i = 0; i < varList.Count; i++) {
			VariableAtom thisVar = varList[i];

			// Boolean variables get only a toggle; the variable name goes on the toggle's "Label"
			// child instead of a separate title.
			if (thisVar.type == VarType.Boolean) {				
				Toggle theToggle = getNextToggle();
				theToggle.isOn = VariableParser.parseToBool(sn.getParameter(thisVar.name));					
				
				theToggle.transform.Find("Label").GetComponent<Text>().text = thisVar.readableName;
				theToggle.onValueChanged.AddListener(delegate {
					toggleChanged(theToggle.isOn, thisVar.name);
				});
			} else if (thisVar.name == "easing") {					
				Text theTitle = getNextTitle();
				theTitle.text = thisVar.readableName + ":";

				Dropdown theDropdown = getNextDropdown();
				List<string> easeVals = new List<string>();
				for (int j = 0; j < easeOptions_readable.Length; j++) {
					easeVals.Add(easeOptions_readable[j]);				
				}
				theDropdown.ClearOptions();
				theDropdown.AddOptions(easeVals);
				sc.setDropDown(theDropdown, jsonVsReadable(sn.getParameter(thisVar.name), easeOptions_json, easeOptions_readable));
				theDropdown.onValueChanged.AddListener(delegate {
					// The stored value is the _json entry at the selected index. This works
					// because the options were filled from the matching _readable array in the
					// same order; picking "Bounce" (index 5) stores "ease_out_bounce".
					dropdownChanged_fromArr(theDropdown.value, thisVar.name, easeOptions_json);
				});

			} else if (thisVar.name == "z-order") {					
				Text theTitle = getNextTitle();
				theTitle.text = thisVar.readableName + ":";

				Dropdown theDropdown = getNextDropdown();
				List<string> easeVals = new List<string>();
				for (int j = 0; j < zorder_readable.Length; j++) {
					easeVals.Add(zorder_readable[j]);				
				}
				theDropdown.ClearOptions();
				theDropdown.AddOptions(easeVals);
				sc.setDropDown(theDropdown, jsonVsReadable(sn.getParameter(thisVar.name), zorder_json, zorder_readable));
				theDropdown.onValueChanged.AddListener(delegate {
					dropdownChanged_fromArr(theDropdown.value, thisVar.name, zorder_json);
				});
			} else if (thisVar.type == VarType.String || thisVar.type == VarType.Float || thisVar.type == VarType.Int) {
				Text theTitle = getNextTitle();
				theTitle.text = thisVar.readableName + ":";

				InputField theInputField = getNextInputField();
				theInputField.text = sn.getParameter(thisVar.name);
				theInputField.onValueChanged.AddListener(delegate {
					inputFieldChanged(theInputField.text, thisVar.name);	
				});
			}
		}
		
		// Moves the advance-mode controls below the parameters, in this order: subtitle, dropdown,
		// delay subtitle, delay field.
		subtitle_advanceMode.transform.SetAsLastSibling();
		advanceModeDropdown.transform.SetAsLastSibling();
		subtitle_advanceModeTime.transform.SetAsLastSibling();
		advanceModeTimeField.transform.SetAsLastSibling();
		
	}
	
	/// <summary>
	/// Reuses the first inactive title and moves it to the end of the parent. When none is free, it
	/// creates a new one.
	/// </summary>
	public Text getNextTitle() {
		for (int i = 0; i < paramList_title.Count; i++) {
			if (!paramList_title[i].gameObject.activeSelf) {
				paramList_title[i].gameObject.SetActive(true);
				paramList_title[i].transform.SetAsLastSibling();
				return paramList_title[i];
			}
		}
		Text newTitle = sc.addText();
		paramList_title.Add(newTitle);
		return newTitle;
	}
	
	public InputField getNextInputField() {
		for (int i = 0; i < paramList_input.Count; i++) {
			if (!paramList_input[i].gameObject.activeSelf) {
				// Listeners are removed before the text is cleared, so the reset does not write an
				// empty value into the parameter the field used to edit.
				paramList_input[i].onValueChanged.RemoveAllListeners();
				paramList_input[i].gameObject.SetActive(true);
		paramList_input[i].text = string.Empty;
				paramList_input[i].transform.SetAsLastSibling();
				return paramList_input[i];
			}
		}
		InputField newInput = sc.addInputField();

		//CHANGE SIZE
		newInput.GetComponent<RectTransform>().sizeDelta = new Vector2(209f, 30f);//make it a bit thinner

		paramList_input.Add(newInput);
		return newInput;
	}

	public Toggle getNextToggle() {
		for (int i = 0; i < paramList_toggle.Count; i++) {
			if (!paramList_toggle[i].gameObject.activeSelf) {
				paramList_toggle[i].gameObject.SetActive(true);
				// Removing listeners before isOn is reset stops the reset from storing "False"
				// into the toggle's previous parameter.
				paramList_toggle[i].onValueChanged.RemoveAllListeners();
				paramList_toggle[i].isOn = false;
				paramList_toggle[i].transform.SetAsLastSibling();
				return paramList_toggle[i];
			}
		}
		Toggle newToggle = sc.addToggle();
		paramList_toggle.Add(newToggle);
		return newToggle;
	}
		
	public Dropdown getNextDropdown() {
		for (int i = 0; i < paramList_dropdown.Count; i++) {
			if (!paramList_dropdown[i].gameObject.activeSelf) {
				paramList_dropdown[i].gameObject.SetActive(true);
				// Old listeners are dropped here; the caller refills the options and selects a
				// value before it attaches a new listener.
				paramList_dropdown[i].onValueChanged.RemoveAllListeners();
				paramList_dropdown[i].transform.SetAsLastSibling();
				return paramList_dropdown[i];
			}
		}
		Dropdown newFont = sc.addDropdown();
		paramList_dropdown.Add(newFont);
		return newFont;
	}
		
	public void objectChanged(int value) {		
		// The target is stored as the option's displayed text. The action dropdown is then
		// refilled for that object, but sn.actionName is left as it is.
		sn.actionTarget = objectDropdown.options[value].text;
		Debug.Log(sn.actionTarget);
		ScriptorControl.instance.objectList.SetActionList_new(sn.actionTarget, actionDropdown);
		redoDependencies();		
	}

	public void actionChanged(int value) {
		// The display label is converted back to its enum name, and labels that match nothing are
		// stored unchanged. The parameter dictionary is set up before the parameter widgets are
		// rebuilt from it.
		sn.actionName = jsonVsReadable(actionDropdown.options[value].text, action_readable, action_json);
		sn.setUpParameterDictionary();
		populateParameterLists();
		redoDependencies();
	}

	public void advanceModeChanged(int value) {
		// The dropdown index is cast straight to the enum, so advanceMode_readable has to list the
		// modes in the enum's underlying order.
		sn.advanceMode = (StateNode.AdvanceMode)value;
		redoDependencies();
	}
	
	public void inputFieldChanged(string value, string varName) {
		sn.setParameter(varName, value);
	}
		
	public void toggleChanged(bool value, string varName) {
		sn.setParameter(varName, value.ToString());
	}
	
	/// <summary>
	/// Stores the displayed option text itself, unlike dropdownChanged_fromArr, which stores the
	/// mapped _json value.
	/// </summary>
	public void dropdownChanged(int value, string varName, Dropdown theDropdown) {
		string theText = theDropdown.options[value].text;
		sn.setParameter(varName, theText);
	}
	public void dropdownChanged_fromArr(int value, string varName, string[] nameArr) {
		string theText = nameArr[value];
		sn.setParameter(varName, theText);
	}
	
	/// <summary>
	/// The action controls appear only when a target other than null or "None" is set, and the
	/// delay controls only in AfterTime mode. resetHeight comes last so the sticker fits whatever
	/// is now visible.
	/// </summary>
	private void redoDependencies() {
		bool actioned = sn.actionTarget != null && sn.actionTarget != "None";
		
		actionDropdown.gameObject.SetActive(actioned);
		subtitleText2.gameObject.SetActive(actioned);
		
		subtitle_advanceModeTime.gameObject.SetActive(sn.advanceMode == StateNode.AdvanceMode.AfterTime);
		advanceModeTimeField.gameObject.SetActive(sn.advanceMode == StateNode.AdvanceMode.AfterTime);
		
		sc.resetHeight();
	}
	
	
}

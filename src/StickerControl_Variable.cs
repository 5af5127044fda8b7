/*
 * Fills the shared StickerControl with an editor for a set-variable node: a name field, a type
 * label, a new-value field, a usage hint and a Randomize button. The variable's type is looked up
 * by name through VariableControl.getVariableAtom, both when the name changes and again in
 * redoDependencies. redoDependencies sets the type label and shows Randomize only for boolean,
 * float and int variables. Randomize writes an expression built around VariableControl.randString
 * into both the value field and the node.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StickerControl_Variable : MonoBehaviour
{
	public StickerControl sc;

	VariableStateNode sn;

	InputField variableNameField;
	InputField variableValueField;

	Toggle firstToggle;

	Text variableTypeText;

	Button randomButton;

	VarType variableType = VarType.None;

	public void setItUp(VariableStateNode vsn)
	{
		sc = gameObject.GetComponent<StickerControl>();

		sn = vsn;

		sc.titleText.text = "Set Variable";

		variableType = VariableControl.getVariableAtom(sn.owner).type;
		
		sc.addText().text = "Variable Name:";
		variableNameField = sc.addInputField();
		variableNameField.text = sn.owner;
		variableNameField.onValueChanged.AddListener(delegate { variableChanged(value: variableNameField.text); });
		// Sets the field to 209 wide and 30 high, since Mathf.Max(30,0) is 30.
		variableNameField.GetComponent<RectTransform>().sizeDelta = new Vector2(209f, Mathf.Max(30,0));

		variableTypeText = sc.addText();
		variableTypeText.text = "()";

		sc.addText().text = "New Value:";
		variableValueField = sc.addInputField();

		if(sn != null)
		{
			variableValueField.text = sn.newValue;
		}
		else
		{
			variableValueField.text = "";
		}

		variableValueField.onValueChanged.AddListener(delegate { valueChanged(value: variableValueField.text); });
		variableValueField.GetComponent<RectTransform>().sizeDelta = new Vector2(209f, Mathf.Max(30, 0));

		Text tinfoText = sc.addText();
		tinfoText.alignment = TextAnchor.UpperLeft;
		// The hint keeps its width but is set to 60 high, and overflow lets the text run past that
		// height instead of being cut.
		tinfoText.rectTransform.sizeDelta = new Vector2(tinfoText.rectTransform.sizeDelta.x, 60f);
		tinfoText.verticalOverflow = VerticalWrapMode.Overflow;
		tinfoText.text = "Variables can be used in any field by typing {VARIABLE_NAME}";

		randomButton = sc.addButton();
		randomButton.onClick.AddListener(delegate { randomHit(); });
		randomButton.transform.GetChild(0).GetComponent<Text>().text = "Randomize";

		redoDependencies();
	}

	public void variableChanged(string value)
	{
		sn.owner = value;
		variableType = VariableControl.getVariableAtom(sn.owner).type;

		redoDependencies();
	}

	public void valueChanged(string value)
	{
		sn.newValue = value;
		redoDependencies();
	}

	public void randomHit()
	{
		// A boolean gets a comparison of the braced random variable against .5, and an int or
		// float gets it multiplied by 100. Other types leave the value field unchanged.
		if(variableType == VarType.Boolean)
		{
			variableValueField.text = "{" + VariableControl.randString + "} > .5";
			valueChanged(variableValueField.text);
		}

		if(variableType == VarType.Float || variableType == VarType.Int)
		{
			variableValueField.text = "{" + VariableControl.randString + "} * 100";
			valueChanged(variableValueField.text);
		}
	}

	public void redoDependencies()
	{
		// The type is looked up again here, so the label and the button follow whatever name is
		// currently in sn.owner.
		variableType = VariableControl.getVariableAtom(sn.owner).type;

		randomButton.gameObject.SetActive(variableType == VarType.Boolean || variableType == VarType.Float || variableType == VarType.Int);

		// Any type not checked below, including None, shows "(doesn't exist)".
		string titleString = "doesn't exist";
		if(variableType == VarType.Boolean)
		{
			titleString = "boolean";
		}
		if(variableType == VarType.Float)
		{
			titleString = "float";
		}
		if(variableType == VarType.Int)
		{
			titleString = "integer";
		}
		if(variableType == VarType.String)
		{
			titleString = "string";
		}

		variableTypeText.text = "(" + titleString + ")";
		sc.resetHeight();
	}
}

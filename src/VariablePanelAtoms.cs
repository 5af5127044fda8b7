/*
 * Drives one row of the variable list, showing a variable's name, type and initial value; a click
 * opens the editor for that variable or, on the add row, creates a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class VariablePanelAtoms : MonoBehaviour {
	public VariablePanelControl vpc;
	public VariableAtom myVA;

	public Text nameText;
	public Text valText;
	public Text typeText;
	public InputField nameField;

	public bool isNewButton = false;

	public VariablePanelAtoms () {
	}

	public void setIt(VariableAtom theVA, VariablePanelControl theVPC) {
		isNewButton = false;
		myVA = theVA;
		vpc = theVPC;
		if (nameText == null) {
			return;
		}
		nameText.text = myVA.name;
		nameField.text = '{' + myVA.name + '}';
		typeText.text = myVA.type.ToString();

		// Strings are shown in quotes, and a Float without a decimal point gets a trailing dot, so
		// 3 shows as "3.".
		if (myVA.type == VarType.String)
			valText.text = "\"" + myVA.writeValueInitial() + "\"";
		else if (myVA.type == VarType.Float) {
			if (!myVA.writeValueInitial().Contains(".")) {
				valText.text = myVA.writeValueInitial() + ".";
			} else {
				valText.text = myVA.writeValueInitial();
			}
		} else
			valText.text = myVA.writeValueInitial();
	}

	public void clickToEdit() {
		if (vpc == null)
			return;

		if (isNewButton)
			vpc.addVariable();
		else
			vpc.showEditPanel(this);
	}
}

/*
 * Runs the variable panel: it lists every registry variable as a row, followed by an add row, and
 * drives an editor for adding, renaming, retyping and deleting variables. Every change rebuilds
 * the rows from VariableControl.globalVariables, asks StickerManager to recheck variable stickers
 * when an instance exists, and saves the registry to the current project. showEditPanel must run
 * before the delete and set handlers, since both work on the row it records.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class VariablePanelControl : MonoBehaviour {

	public List<VariablePanelAtoms> panelAtomList;
	public Transform spotForButtons;

	public GameObject variableEditor;
	public InputField nameInput;
	public InputField valueInput;
	public Dropdown typeInput;
	public Dropdown kindInput;
	VariablePanelAtoms editingVPA;
	bool isSet = false;

	public VariablePanelControl () {
	}

	/// <summary>
	/// Runs once. showEditPanel and setVariableFromEditPanel treat a dropdown index as the enum's
	/// numeric value, so these lists must stay in the order of the values of VarType and VarKind.
	/// </summary>
	public void setIt() {
		if (isSet)
			return;

		isSet = true;
		VariableParser.parseTest();
		List<string> theMenuItems = new List<string>();
		theMenuItems.Add(VarType.Float.ToString());
		theMenuItems.Add(VarType.Int.ToString());
		theMenuItems.Add(VarType.String.ToString());
		theMenuItems.Add(VarType.Boolean.ToString());
		theMenuItems.Add(VarType.None.ToString());
		typeInput.ClearOptions();
		typeInput.AddOptions(theMenuItems);

		theMenuItems = new List<string>();
		theMenuItems.Add(VarKind.Independent.ToString());
		theMenuItems.Add(VarKind.Dependent.ToString());
		theMenuItems.Add(VarKind.None.ToString());
		theMenuItems.Add(VarKind.Null.ToString());
		kindInput.ClearOptions();
		kindInput.AddOptions(theMenuItems);

		variableEditor.SetActive(false);
	}

	public void setToProject(string projName) {
		VariableControl.setToProject();
		clearPanelAtoms();
		listAllGlobalVariables();
	}

	/// <summary>
	/// The first call only creates the list, which listAllGlobalVariables needs before it runs.
	/// </summary>
	public void clearPanelAtoms() {
		if (this.panelAtomList == null) {
			this.panelAtomList = new List<VariablePanelAtoms>();
			return;
		}
		while (this.panelAtomList.Count > 0) {
			Destroy(this.panelAtomList[0].gameObject);
			this.panelAtomList.RemoveAt(0);
		}
	}
	
	public void listAllGlobalVariables() {
		foreach(KeyValuePair<string,VariableAtom> kvp in VariableControl.globalVariables) {
			GameObject tempGO = Instantiate (Resources.Load ("UI/VariableLine")) as GameObject;
			RectTransform theRect = tempGO.GetComponent<RectTransform>();
			theRect.SetParent(this.spotForButtons);
			theRect.localScale = Vector3.one;
			// Rows stack downward 26 units apart starting at -37: with two rows already listed the
			// next sits at -89, and the add row goes right after the last variable.
			theRect.anchoredPosition = new Vector2(0.0f, -37f - 26f * panelAtomList.Count);
			VariablePanelAtoms theVPA = tempGO.GetComponent<VariablePanelAtoms>();
			theVPA.setIt(kvp.Value, this);
			
			panelAtomList.Add(theVPA);
		}
		
		GameObject tempAddGO = Instantiate (Resources.Load ("UI/AddVariableLine")) as GameObject;
		RectTransform theAddRect = tempAddGO.GetComponent<RectTransform>();
		theAddRect.SetParent(this.spotForButtons);
		theAddRect.localScale = Vector3.one;
		theAddRect.anchoredPosition = new Vector2(0.0f, -37f - 26f * panelAtomList.Count);
		VariablePanelAtoms theAddVPA = tempAddGO.GetComponent<VariablePanelAtoms>();
		theAddVPA.isNewButton = true;
		theAddVPA.vpc = this;
		panelAtomList.Add(theAddVPA);
	}

	/// <summary>
	/// Picks the first free "varN" starting from the current count: with three variables and var3
	/// taken, the new one is var4. It starts as Float 0, which is also its initial value.
	/// </summary>
	public void addVariable() {
		string varStart = "var";
		int aNum = VariableControl.globalVariables.Count;
		while (VariableControl.globalVariables.ContainsKey(varStart + aNum))
			aNum++;

		string newVarName = varStart + aNum;
		VariableControl.setGlobalVariable(0.0f, newVarName, true);


		clearPanelAtoms();
		listAllGlobalVariables();
		if (StickerManager.instance != null)
			StickerManager.instance.recheckAllVariableStickers();
		SaveToPrefs.changeProjectVariables(GameControl.instance.projectName, VariableControl.globalVariables);
	}

	public void showEditPanel(VariablePanelAtoms forAtom) {
		variableEditor.SetActive(true);
		nameInput.text = forAtom.myVA.name;
		// An enum's GetHashCode gives its numeric value, used here as the dropdown index.
		typeInput.value = forAtom.myVA.type.GetHashCode();
		valueInput.text = forAtom.myVA.writeValueInitial();
		kindInput.value = forAtom.myVA.kind.GetHashCode();
		editingVPA = forAtom;
	}

	public void deleteVariableFromEditPanel() {
		VariableControl.deleteGlobalVariable(editingVPA.myVA.name);
		clearPanelAtoms();
		listAllGlobalVariables();
		closeVariableEditor();

		if (StickerManager.instance != null)
			StickerManager.instance.recheckAllVariableStickers();
		SaveToPrefs.changeProjectVariables(GameControl.instance.projectName, VariableControl.globalVariables);

	}

	public void setVariableFromEditPanel() {
		string cleanName = VariableControl.cleanVariableName(nameInput.text);
		// A rename to a name another variable already uses gets a number added, as in the variable
		// editor, so that other variable is kept.
		if (editingVPA.myVA.name != cleanName) {
			cleanName = VariableControl.makeVariableNameUnique(cleanName);
			VariableControl.globalVariables.Remove(editingVPA.myVA.name);
			VariableControl.globalVariables.Remove(cleanName);
			VariableControl.globalVariables.Add(cleanName, editingVPA.myVA);
			editingVPA.myVA.name = cleanName;
		}

		// Type and kind are set before setValueFromString applies the text, the same order
		// setGlobalVariable uses.
		editingVPA.myVA.type = (VarType)typeInput.value;
		editingVPA.myVA.kind = (VarKind)kindInput.value;
		editingVPA.myVA.setValueFromString(valueInput.text);
		editingVPA.setIt(editingVPA.myVA, this);

		VariableControl.globalVariables[editingVPA.myVA.name] = editingVPA.myVA;
		clearPanelAtoms();
		listAllGlobalVariables();
		if (StickerManager.instance != null)
			StickerManager.instance.recheckAllVariableStickers();
		SaveToPrefs.changeProjectVariables(GameControl.instance.projectName, VariableControl.globalVariables);
		closeVariableEditor();
	}

	public void closeVariableEditor() {
		variableEditor.SetActive(false);
	}
}

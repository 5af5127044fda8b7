/*
 * Builds the layer list for the scene: populateList destroys all current lines, then creates one
 * "UI/LayerLine" line per scene object and, when that object's variablesShowing flag is set, one
 * extra line per object variable right below it. layerAtomList holds both kinds of line in display
 * order, and the other methods walk it, telling them apart by isVariable and myItem. After each
 * rebuild, highlighting follows the adjustment control's current target list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LayerPanelControl : MonoBehaviour {
	public List<LayerPanelAtoms> layerAtomList;
	public Transform spotForButtons;
	public RectTransform atomHolder;
	public BookNavigation bookNavigation;
	public FloatingLine floatingLine;

	/// <summary>
	/// With the shift, each line is 187 + (-8) = 179 wide.
	/// </summary>
	private float widthShift = -8; //to accomidate scroll bar so line length doesnt shrink

	/// <summary>
	/// Flipping the flag rebuilds the whole list, so the line passed in is destroyed and replaced
	/// too.
	/// </summary>
	public void clickedVar(LayerPanelAtoms lpa) {
		lpa.myItem.gameObject.GetComponent<FurnitureControl>().variablesShowing = !(lpa.myItem.gameObject.GetComponent<FurnitureControl>().variablesShowing);
		populateList();
	}

	public void populateList() {

		bool isEven = true;

		List<ObjectControl> theList = SceneSaveLoadInstance.instance.sceneObjects;

		//clear out the lines
		if (layerAtomList == null) {
			layerAtomList = new List<LayerPanelAtoms>(); }
		for (int i = 0; i < layerAtomList.Count; i++) {
			Destroy(layerAtomList[i].gameObject);
		}
		// Cleared right after the destroy calls so later lookups never see old lines.
		layerAtomList.Clear();
		for (int i = 0; i < theList.Count; i++) {
			GameObject lineGO = Instantiate(Resources.Load("UI/LayerLine")) as GameObject;
			LayerPanelAtoms newLine = lineGO.GetComponent<LayerPanelAtoms>();
			newLine.myRT.SetParent(atomHolder);
			lineGO.transform.localScale = Vector3.one;
			newLine.GetComponent<RectTransform>().sizeDelta = new Vector2(widthShift+187,17);
			newLine.setIt(theList[i].gameObject, this, isEven);
			layerAtomList.Add(newLine);
			// isEven alternates per object line only; variable lines keep their own insideIsEven,
			// restarting at true under each object.
			isEven = !isEven;

			bool isVariablesShowing = newLine.myItem.gameObject.GetComponent<FurnitureControl>().variablesShowing;
			newLine.setVarButtonActive(isVariablesShowing);

			if (isVariablesShowing) {
				bool insideIsEven = true;
				List<string> varList = VariableControl.getObjectVariableList(newLine.myItem.gameObject.GetComponent<ObjectControl>().myObjectType,true);
				for (int j = 0; j < varList.Count; j++) {
					//putting in variable line
					GameObject varGO = Instantiate(Resources.Load("UI/LayerLine")) as GameObject;
					LayerPanelAtoms varLine = varGO.GetComponent<LayerPanelAtoms>();
					varLine.myRT.SetParent(atomHolder);
					varGO.transform.localScale = Vector3.one;
					varLine.GetComponent<RectTransform>().sizeDelta = new Vector2(widthShift+187,14);
					// The value is read under the key "objectName.variableName", the same key
					// updateObjectVariables uses.
					varLine.setIt(newLine.myItem, varList[j], VariableControl.getVariableAtom_objectVariable(newLine.myItem.name+"."+varList[j]).writeValue(),this, insideIsEven);
					layerAtomList.Add(varLine);

					insideIsEven = !insideIsEven;
				}
			}
		}

		// Variable lines share their object's myItem, so they light up along with a targeted
		// object.
		setHighlighted(bookNavigation.adjustmentControl.currentTargetList);
	}
	
	public LayerPanelAtoms findLPA(GameObject theGO) {
		for (int i = 0; i < layerAtomList.Count; i++) {
			// Skips variable lines, which share myItem with their object line; returns null when
			// the object has no line.
			if (layerAtomList[i].isVariable == false && layerAtomList[i].myItem == theGO) {
				return layerAtomList[i];
			}
		}
		return null;
	}

	public void setHighlighted(List<FurnitureControl> itemGOList ) {
		//find all matching game objects to turn on

		for (int i = 0; i < layerAtomList.Count; i++) {
			bool turnOn = false;
			// A null list turns every line off.
			if (itemGOList != null) {
				for (int j = 0; j < itemGOList.Count; j++) {
					if ((itemGOList[j].gameObject == layerAtomList[i].myItem)) {
						turnOn = true;
						break;
					}
				}
			}
			
			layerAtomList[i].setHighlight(turnOn);
		}
	}

	public void clearBoundaryLines() {
		for (int i = 0; i < layerAtomList.Count; i++) {
			layerAtomList[i].setBoundaryLines(false,false,false);
		}
	}

	public void updateObjectVariables(FurnitureControl theFC) {
		for (int i = 0; i < layerAtomList.Count; i++) {
			if (layerAtomList[i].isVariable) {
				if (layerAtomList[i].myItem == theFC.gameObject) {
					layerAtomList[i].setVariable(VariableControl.getVariableAtom_objectVariable(theFC.gameObject.name+"."+layerAtomList[i].varNameText.text).writeValue());
				}
			}
		}
	}
}

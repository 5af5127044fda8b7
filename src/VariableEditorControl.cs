using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Panel for renaming, retyping, re-kinding, setting the initial value of, or deleting one
/// variable.
/// </summary>
public class VariableEditorControl : MonoBehaviour {
    public NewVariablePanel nvpc; //Pannel that is primary control over this one
    public InputField nameInputField; //Text we can edit
    public Dropdown typeDropdown; //What we are displaying, what to set it there
    public InputField initialValueField; //What we are looking up

    public Dropdown kindDropdown; //Independent, Dependent, etc.

    private string variableName; //The variable that we are editing

    private bool duringSetup; //So we can't edit something while we are setting it up.

    //What variable we are lookin at
    public void setItGlobalVariableEditor(string varNameIs)
    {
        variableName = varNameIs;
        this.gameObject.SetActive(true);
        typeDropdown.ClearOptions();
        List<string> options = new List<string>();

        // Order must match VarType, since the selected index is cast straight to VarType.
        options.Add("Float");
        options.Add("Integer");
        options.Add("String");
        options.Add("Boolean");
        options.Add("None");
        
        typeDropdown.AddOptions(options);

        kindDropdown.ClearOptions();
        options.Clear();
        // Order must match VarKind for the same reason.
        options.Add("Independent");
        options.Add("Dependent");
        options.Add("None");
        options.Add("Null");

        kindDropdown.AddOptions(options);

        setEditedVariableValues();

    }

    private void setEditedVariableValues()
    {
        // Assigning the fields below may fire the edit callbacks; this flag makes them return so
        // loading does not write back.
        duringSetup = true;
        VariableAtom vara = VariableControl.getVariableAtom(variableName);

        nameInputField.text = vara.name;
        initialValueField.text = vara.writeValueInitial();

        typeDropdown.value = (int)vara.type;
        kindDropdown.value = (int)vara.kind;

        duringSetup = false;
    }

    //When we edit it
    public void editedVariableName(string incoming)
    {
        if (duringSetup == true)
        {
            return;
        }
        if(incoming == variableName)
        {
            return;
        }

        string newName = VariableControl.cleanVariableName(incoming);

        //No sudden switches back and forth
        if (variableName == newName)
        {
            nameInputField.text = variableName;
            return;
        }

        //When we edit, check to make sure there is no overlap anywhere
        newName = VariableControl.makeVariableNameUnique(newName);
                
        VariableAtom vara = VariableControl.getVariableAtom(variableName);
        vara.name = newName;
        // The atom is moved to the new key by removing the old entry and then adding the new one.
        VariableControl.globalVariables.Remove(variableName);
        VariableControl.globalVariables.Add(newName, vara);

        //If this is a global variable, change its name in the project
        if (nvpc.psc == null)
        {
            //This var is a reference. Change it
            foreach (KeyValuePair<int, StateNode> node in SceneStates.instance.dictNodes)
            {
                // Braces limit the match to whole references, so renaming "hp" leaves "{hpMax}"
                // untouched.
                node.Value.replaceVariableName("{" + variableName + "}", "{" + newName + "}");
            }
            SaveToPrefs.replaceVariableNames("{" + variableName + "}", "{" + newName + "}", GameControl.instance.projectName);
        }
        else
        {
            //Renamed from the project screen: no script is open, so only the project's saved scenes change
            SaveToPrefs.replaceVariableNames("{" + variableName + "}", "{" + newName + "}", GameControl.instance.projectName);
        }
        // Updated only after the replacements above, which still need the old name.
        variableName = newName;
        nvpc.lastVariableHighlighted = variableName;

        if (StickerManager.instance != null)
        {
            StickerManager.instance.recheckAllVariableStickers();
        }
    }

    public void editedVariableType(int value)
    {
        if (duringSetup == true)
        {
            return;
        }
        VariableAtom vara = VariableControl.getVariableAtom(variableName);
        vara.type = (VarType)value;
        VariableControl.globalVariables[variableName] = vara;

    }

    public void editedVariableKind(int value)
    {
        if (duringSetup == true)
        {
            return;
        }
        VariableAtom vara = VariableControl.getVariableAtom(variableName);
        vara.kind = (VarKind)value;
        VariableControl.globalVariables[variableName] = vara;
    }

    public void editedVariableValue(string incoming)
    {
        if (duringSetup == true)
        {
            return;
        }
        VariableAtom vara = VariableControl.getVariableAtom(variableName);
        vara.setValueFromString(incoming);
        VariableControl.globalVariables[variableName] = vara;
    }

    public void deletedVariable()
    {
        // Names containing a dot are never deleted from this panel.
        if (variableName.Contains("."))
        {
            return;
        }
        VariableControl.deleteGlobalVariable(variableName);
        if (StickerManager.instance != null)
        {
            StickerManager.instance.recheckAllVariableStickers();
        }
        SaveToPrefs.changeProjectVariables(GameControl.instance.projectName, VariableControl.globalVariables);
        this.gameObject.SetActive(false);
        nvpc.populateList();
    }

    public void submitHit()
    {
        // Force the changes to actually register
		editedVariableValue(initialValueField.text);
		editedVariableKind (kindDropdown.value);
		editedVariableType (typeDropdown.value);
		editedVariableName (nameInputField.text);

        // Saved once, after all four edits are applied.
        SaveToPrefs.changeProjectVariables(GameControl.instance.projectName, VariableControl.globalVariables);
        nvpc.populateList();
        this.gameObject.SetActive(false);
    }
    public void cancelHit()
    {
        // Only hides the panel; edits the callbacks have already written to globalVariables stay.
        this.gameObject.SetActive(false);
    }
}

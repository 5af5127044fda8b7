/*
 * Holds one named variable as a value type, with current and initial fields for int, float, string
 * and bool, and type chooses which pair the methods use. setValueFromString sets both current and
 * initial values, and resetValue copies the initial values back into the current ones.
 */
using UnityEngine;
using UnityEngine.UI;

public struct VariableAtom{
	public string name;
	public string readableName;
	public VarType type;
	public float floatVal;
	public int intVal;
	public string stringVal;
	public bool boolVal;

	public float floatVal_initial;
	public int intVal_initial;
	public string stringVal_initial;
	public bool boolVal_initial;

	public VarKind kind;

	/// <summary>
	/// The string argument is not used. Every field is set to empty, zero or false, with kind Null
	/// and type None.
	/// </summary>
	public VariableAtom(string well = ""){
		name = string.Empty;
		readableName = string.Empty;
		kind = VarKind.Null;
		floatVal = 0;
		intVal = 0;
		stringVal = string.Empty;
		boolVal = false;

		floatVal_initial = 0;
		intVal_initial = 0;
		stringVal_initial = string.Empty;
		boolVal_initial = false;
		type = VarType.None;

	}

	public VariableAtom(string nameIs, VarKind kindIs){
		name = nameIs;
		readableName = string.Empty;
		kind = kindIs;
		floatVal = 0;
		intVal = 0;
		stringVal = string.Empty;
		boolVal = false;
		
		floatVal_initial = 0;
		intVal_initial = 0;
		stringVal_initial = string.Empty;
		boolVal_initial = false;
		type = VarType.None;
	}

	/// <summary>
	/// Numbers and bools are converted with their default ToString, so a bool gives "True" or
	/// "False". Type None gives an empty string.
	/// </summary>
	public string writeValue(){
		if (type == VarType.Int) {
			return intVal + string.Empty;
		} else if (type == VarType.Float) {
			return floatVal + string.Empty;
		} else if (type == VarType.String) {
			return stringVal;
		} else if (type == VarType.Boolean) {
			return boolVal + string.Empty;
		}
		return string.Empty;
	}

	public string writeValueInitial(){
		if (type == VarType.Int) {
			return intVal_initial + string.Empty;
		} else if (type == VarType.Float) {
			return floatVal_initial + string.Empty;
		} else if (type == VarType.String) {
			return stringVal_initial;
		} else if (type == VarType.Boolean) {
			return boolVal_initial + string.Empty;
		}
		return string.Empty;
	}

	/// <summary>
	/// Strings are wrapped in double quotes, and a float without a '.' gets one appended. For
	/// example, an initial float of 3 gives "3.", while 2.5 stays "2.5".
	/// </summary>
	public string writeValueInitial_withClue(){
		string theOne = writeValueInitial ();
		if (type == VarType.String) {
			return "\"" + theOne+"\"";
		} else if (type == VarType.Float) {
			if(!theOne.Contains(".")){
				return theOne + ".";
			}else{
				return theOne;
			}
		}
		return theOne;
	}

	/// <summary>
	/// TryParse writes 0 or false when parsing fails, so text that cannot be parsed stores 0, 0.0
	/// or false, even though val starts as true for bools.
	/// </summary>
	public void setValueFromString(string incoming){
		if (type == VarType.Int) {
			int val = 0;
			int.TryParse(incoming, out val);
			intVal = val;
			intVal_initial = val;
		} else if (type == VarType.Float) {
			float val = 0.0f;
			float.TryParse(incoming, out val);
			floatVal = val;
			floatVal_initial = val;
		} else if (type == VarType.Boolean) {
			bool val = true;
			bool.TryParse(incoming, out val);
			boolVal = val;
			boolVal_initial = val;
		} else if (type == VarType.String) {
			stringVal = incoming;
			stringVal_initial = incoming;
		}
	}

	/// <summary>
	/// All four values are restored whatever the type.
	/// </summary>
	public void resetValue(){
		intVal = intVal_initial;
		floatVal = floatVal_initial;
		stringVal = stringVal_initial;
		boolVal = boolVal_initial;
	}
}

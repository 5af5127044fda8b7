/*
 * Keeps a static registry of named global variables, keyed by cleaned names, and resolves variable
 * names for the rest of the program. getVariableAtom tries its sources in turn: dotted
 * "object.property" names read live properties of scene objects, random0to1 yields a fresh random
 * float, numbered word names apply when a scene flag is set, and anything else comes from
 * globalVariables or as a new atom of type None. setToProject must run first, since it creates the
 * registry and randVA and loads the saved project's variables; the setters then create or
 * overwrite entries and store each changed atom back under its key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class VariableControl : MonoBehaviour {
	/// <summary>
	/// Shared atom for random0to1, created by setToProject, which keeps a saved variable of that
	/// name out of globalVariables.
	/// </summary>
	public static VariableAtom randVA;
	public static string randString = "random0to1";
	public static Dictionary<string,VariableAtom> globalVariables;

	public VariableControl () {
	}

	/// <summary>
	/// Clears the registry, makes a new randVA, then re-adds each saved variable from its initial
	/// value text, type and kind. A project with no saved list leaves the registry empty.
	/// </summary>
	public static void setToProject() {
		Debug.Log("set to project");
		VariableControl.clearGlobalVariables();
		VariableControl.randVA = new VariableAtom(VariableControl.randString, VarKind.Null);
		VariableControl.randVA.type = VarType.Float;
		ProjectInfo toProject = SaveToPrefs.grabProjectByName(GameControl.instance.projectName);
		List<VariableAtom> theAtoms = toProject.globalVariables;
		if (theAtoms == null)
			return;

		for (int i = 0; i < theAtoms.Count; i++) {
			if (theAtoms[i].name != VariableControl.randString)
				VariableControl.setGlobalVariable(theAtoms[i].name, theAtoms[i].writeValueInitial(), theAtoms[i].type, theAtoms[i].kind);
		}

	}

	/// <summary>
	/// The first call, while the registry is null, only creates it. Later calls reset every atom
	/// and store them back through tempDict, so the registry is not written during its own
	/// enumeration.
	/// </summary>
	public static void setVariablesInitially() {
		if (globalVariables == null) {
			globalVariables = new Dictionary<string, VariableAtom>();
			return;
		}
		
		Debug.Log("resetting values?");
		Dictionary<string, VariableAtom> tempDict = new Dictionary<string, VariableAtom>();
		foreach(KeyValuePair<string,VariableAtom> kvp in globalVariables) {
			VariableAtom theVA = kvp.Value;
			theVA.resetValue();
			tempDict[kvp.Key] = theVA;
		}
		
		foreach(KeyValuePair<string,VariableAtom> kvp in tempDict) {
			globalVariables[kvp.Key] = kvp.Value;
		}
	}

	public static void clearGlobalVariables() {
		Debug.Log("Clearing global variables");
		if (globalVariables == null)
			globalVariables = new Dictionary<string, VariableAtom>();
		else
			globalVariables.Clear();
	}

	public static void deleteGlobalVariable(string theName) {
		globalVariables.Remove(theName);
	}

	public static void setExistingVarFromString(string theName, string theVal) {
		if (theName == null || theName == string.Empty)
			return;

		if (theName.Contains(".")) {
			VariableControl.setVariableAtom_objectVariable(theName, theVal);
			return;
		}

		// A missing name comes back as a fresh atom of type None, and the random and numbered word
		// names are not in the registry, so this returns before anything is written to it.
		theName = cleanVariableName(theName);
		VariableAtom theVA = VariableControl.getVariableAtom(theName);
		if (theVA.type == VarType.None || !VariableControl.globalVariables.ContainsKey(theName))
			return;

		if (theVA.type == VarType.Float)
			theVA.floatVal = VariableParser.parseToFloat(theVal);

		if (theVA.type == VarType.Int)
			theVA.intVal = VariableParser.parseToInt(theVal);

		if (theVA.type == VarType.Boolean)
			theVA.boolVal = VariableParser.parseToBool(theVal);

		if (theVA.type == VarType.String)
			theVA.stringVal = VariableParser.parseToString(theVal);

		VariableControl.globalVariables[theName] = theVA;
	}

	/// <summary>
	/// The four typed overloads create or overwrite the variable and replace any earlier type. The
	/// initial flag also sets the matching _initial field, and the default kind Null keeps an
	/// existing variable's kind.
	/// </summary>
	public static void setGlobalVariable(float theVal, string theName, bool initial = false, VarKind theKind = VarKind.Null) {
		theName = VariableControl.cleanVariableName(theName);
		VariableAtom theVA = VariableControl.getOrCreateVariableAtom(theName, theKind);
		theVA.type = VarType.Float;
		theVA.floatVal = theVal;
		if (initial)
			theVA.floatVal_initial = theVal;
		VariableControl.globalVariables[theName] = theVA;
	}

	public static void setGlobalVariable(int theVal, string theName, bool initial = false, VarKind theKind = VarKind.Null) {
		theName = VariableControl.cleanVariableName(theName);
		VariableAtom theVA = VariableControl.getOrCreateVariableAtom(theName, theKind);
		theVA.type = VarType.Int;
		theVA.intVal = theVal;
		if (initial)
			theVA.intVal_initial = theVal;
		VariableControl.globalVariables[theName] = theVA;
	}

	public static void setGlobalVariable(string theVal, string theName, bool initial = false, VarKind theKind = VarKind.Null) {
		theName = VariableControl.cleanVariableName(theName);
		VariableAtom theVA = VariableControl.getOrCreateVariableAtom(theName, theKind);
		theVA.type = VarType.String;
		theVA.stringVal = theVal;
		if (initial)
			theVA.stringVal_initial = theVal;
		VariableControl.globalVariables[theName] = theVA;
	}

	public static void setGlobalVariable(bool theVal, string theName, bool initial = false, VarKind theKind = VarKind.Null) {
		theName = VariableControl.cleanVariableName(theName);
		VariableAtom theVA = VariableControl.getOrCreateVariableAtom(theName, theKind);
		theVA.type = VarType.Boolean;
		theVA.boolVal = theVal;
		if (initial)
			theVA.boolVal_initial = theVal;
		VariableControl.globalVariables[theName] = theVA;
	}

	/// <summary>
	/// Sets the type before setValueFromString so the text is applied under theType.
	/// </summary>
	public static void setGlobalVariable(string theName, string theVal, VarType theType, VarKind theKind) {
		theName = VariableControl.cleanVariableName(theName);
		VariableAtom theVA = VariableControl.getOrCreateVariableAtom(theName, theKind);
		theVA.type = theType;
		theVA.setValueFromString(theVal);
		VariableControl.globalVariables[theName] = theVA;
	}

	/// <summary>
	/// Keeps only ASCII letters, digits, underscores and parentheses, so "{my score!}" becomes
	/// "myscore"; null gives an empty string.
	/// </summary>
	public static string cleanVariableName(string incoming) {
		if (incoming == null)
			return string.Empty;

		Regex rgx = new Regex("[^a-zA-Z0-9_()]");
		incoming = rgx.Replace(incoming, string.Empty);
		return incoming;
	}

	/// <summary>
	/// With "score" and "score1" taken this returns "score2"; a free name comes back unchanged, and
	/// no cleaning is done here.
	/// </summary>
	public static string makeVariableNameUnique(string incoming) {
		if (!globalVariables.ContainsKey(incoming))
			return incoming;

		int aNum = 1;
		while (globalVariables.ContainsKey(incoming + aNum))
			aNum++;

		return incoming + aNum;
	}

	/// <summary>
	/// Only the registry is consulted, so object properties and random0to1 report None.
	/// </summary>
	public static VarType getVariableType(string theName) {
		theName = cleanVariableName(theName);
		if (VariableControl.globalVariables.ContainsKey(theName))
			return VariableControl.globalVariables[theName].type;

		return VarType.None;
	}

	public static VariableAtom getVariableAtom(string theName) {

		// Dotted names go to the object path before cleaning, since cleanVariableName would drop
		// the dot.
		if (theName != null && theName.Contains(".")) {
			return VariableControl.getVariableAtom_objectVariable(theName);
		}

		theName = VariableControl.cleanVariableName(theName);
		// Needs setToProject to have created randVA. Each lookup stores a new
		// UnityEngine.Random.value on the same shared atom, so two reads in one expression can
		// differ.
		if (theName == VariableControl.randString) {
			VariableControl.randVA.floatVal = UnityEngine.Random.value;
			return VariableControl.randVA;
		}

		// Applies only while ScriptorSceneControl.instance has this flag set: a name longer than
		// five characters with this prefix yields a String atom from grabWord, using the number
		// after the prefix, or 0 when int.TryParse rejects it.
		if (ScriptorSceneControl.instance != null && ScriptorSceneControl.instance.DARPA_DAY && theName.Length > 5 && theName.Substring(0,5) == "darpa") {
			string darpaNum = theName.Substring(5,theName.Length - 5);
			int aNum = 0;
			int.TryParse(darpaNum, out aNum);
			VariableAtom tempVA = new VariableAtom();
			tempVA.type = VarType.String;
			tempVA.stringVal = DARPADAY.grabWord(aNum);
			return tempVA;
		}

		if (theName != null && VariableControl.globalVariables.ContainsKey(theName))
			return VariableControl.globalVariables[theName];

		// An empty-named atom rather than null, so callers test its type.
		return new VariableAtom(string.Empty, VarKind.None);
	}

	/// <summary>
	/// Changes an existing atom's kind only when theKind is not Null; a new atom is registered
	/// under the cleaned name.
	/// </summary>
	public static VariableAtom getOrCreateVariableAtom(string theName, VarKind theKind = VarKind.Null) {
		theName = VariableControl.cleanVariableName(theName);
		VariableAtom theVA;
		if (VariableControl.globalVariables.ContainsKey(theName)) {
			theVA = VariableControl.globalVariables[theName];
			if (theKind != VarKind.Null)
				theVA.kind = theKind;
		} else {
			theVA = new VariableAtom(theName, theKind);
			VariableControl.globalVariables.Add(theName, theVA);
		}

		return theVA;
	}

	/// <summary>
	/// Covers registry variables only, each with its current value tagged "final_value".
	/// </summary>
	public static void addVariablesToAnalytics(AnalyticsData analyticsData) {
		foreach (KeyValuePair<string, VariableAtom> kvp in globalVariables) {
			VariableAtom kvpVA = kvp.Value;
			analyticsData.AddVariable(new VariableData(kvpVA.name, kvpVA.writeValue(),kvpVA.type.ToString(), kvpVA.kind.ToString(), "final_value"));
		}
	}

	/// <summary>
	/// Goes through getVariableAtom, so object properties and random0to1 can be logged as well;
	/// ScriptorSceneControl.instance must exist.
	/// </summary>
	public static void addVariableToAnalytics(string variableName, int nodeFrom) {
		VariableAtom kvpVA = getVariableAtom(variableName);
		ScriptorSceneControl.instance.sceneData.AddVariable(new VariableData(kvpVA.name, kvpVA.writeValue(), kvpVA.type.ToString(), kvpVA.kind.ToString(), nodeFrom, AnalyticsData.getTimeElapsed()));
	}

	/// <summary>
	/// Layout requests omit visible, parent and text. A Meter outside layout gets all thirteen
	/// names: the five size and position ones, visible, parent, image, color, text, textcolor,
	/// fontsize and value. "name" can be read but is neither listed nor settable.
	/// </summary>
	public static List<string> getObjectVariableList(ObjectControl.ObjectType oType, bool isLayoutRequest) {
		List<string> retList = new List<string>();
		retList.Add("posx");
		retList.Add("posy");
		retList.Add("width");
		retList.Add("height");
		retList.Add("rotation");

		if (!isLayoutRequest) {
			retList.Add("visible");
			retList.Add("parent");
		} else {
		}

		if (oType != ObjectControl.ObjectType.Text) {
			retList.Add("image");
			retList.Add("color");
		}

		if (oType == ObjectControl.ObjectType.Button ||oType == ObjectControl.ObjectType.Meter ||oType == ObjectControl.ObjectType.Text) {
			if (!isLayoutRequest)
				retList.Add("text");

			retList.Add("textcolor");
			retList.Add("fontsize");
		}

		if (oType == ObjectControl.ObjectType.Meter) {
			retList.Add("value");
		}


		return retList;

	}

	/// <summary>
	/// Accepts "object.property" with or without one surrounding pair of braces. A name not
	/// splitting into exactly two parts on '.', such as "a.b.c", a missing object or an unknown
	/// property returns an empty-named None atom. With duplicate object names the last match in
	/// sceneObjects wins.
	/// </summary>
	public static VariableAtom getVariableAtom_objectVariable(string theName) {
		if (theName[0] == '{')
			theName = theName.Remove(0,1);

		if (theName[theName.Length - 1] == '}')
			theName = theName.Remove(theName.Length - 1,1);

		string[] forSliced = theName.Split(char.Parse("."));
		if (forSliced.Length != 2)
			return new VariableAtom(string.Empty, VarKind.None);

		ObjectControl theOC = null;
		for (int i = 0; i < SceneSaveLoad.instance.sceneObjects.Count; i++) {
			if (SceneSaveLoad.instance.sceneObjects[i].name == forSliced[0]) {
				theOC = SceneSaveLoad.instance.sceneObjects[i];
			}
		}

		if (theOC == null)
			return new VariableAtom(string.Empty, VarKind.None);

		VariableAtom tempVA = new VariableAtom(string.Empty, VarKind.None);
		string methodName = forSliced[1];
		if (methodName == "posx") {
			tempVA.type = VarType.Float;
			tempVA.floatVal = hundreths(theOC.transform.localPosition.x);
		}
		
		if (methodName == "posy") {
			tempVA.type = VarType.Float;
			tempVA.floatVal = hundreths(theOC.transform.localPosition.y);
		}
		
		if (methodName == "width") {
			tempVA.type = VarType.Float;
			tempVA.floatVal = hundreths(theOC.gameObject.GetComponent<FurnitureControl>().getSizeDelta().x);
		}
		
		if (methodName == "height") {
			tempVA.type = VarType.Float;
			tempVA.floatVal = hundreths(theOC.gameObject.GetComponent<FurnitureControl>().getSizeDelta().y);
		}
		
		if (methodName == "rotation") {
			tempVA.type = VarType.Float;
			// eulerAngles.z lies between 0 and 360, so a rotation set to -90 reads back as 270.
			tempVA.floatVal = hundreths(theOC.transform.localRotation.eulerAngles.z);
		}

		if (methodName == "name") {
			tempVA.type = VarType.String;
			tempVA.stringVal = theOC.gameObject.name;
		}

		if (methodName == "image") {
			tempVA.type = VarType.String;
			tempVA.stringVal = theOC.getImage();
		}

		if (methodName == "visible") {
			tempVA.type = VarType.Boolean;
			tempVA.boolVal = theOC.gameObject.activeSelf;
		}

		if (methodName == "text") {
			tempVA.type = VarType.String;
			tempVA.stringVal = theOC.getTextWritten();
		}

		if (methodName == "parent") {
			tempVA.type = VarType.String;
			tempVA.stringVal = theOC.myParentName;
		}

		if (methodName == "color") {
			tempVA.type = VarType.String;
			tempVA.stringVal = theOC.getColor();
		}

		if (methodName == "textcolor") {
			tempVA.type = VarType.String;
			tempVA.stringVal = theOC.getTextColor();
		}

		if (methodName == "value") {
			tempVA.type = VarType.Float;
			tempVA.floatVal = theOC.myValue;
		}

		if (methodName == "fontsize") {
			tempVA.type = VarType.Int;
			tempVA.intVal = theOC.getFontSize();
		}

		return tempVA;
	}

	/// <summary>
	/// Parses the name like the getter, converts newVal with the parser for the property's type and
	/// applies it through the object's own change methods. Bad names, missing objects, "name" and
	/// unknown properties change nothing.
	/// </summary>
	public static void setVariableAtom_objectVariable(string theName, string newVal) {
		string cleanName = theName.Clone() as string;
		if (cleanName[0] == '{')
			cleanName = cleanName.Remove(0,1);
		
		if (cleanName[cleanName.Length - 1] == '}')
			cleanName = cleanName.Remove(cleanName.Length - 1,1);

		string[] forSliced = cleanName.Split(char.Parse("."));
		if (forSliced.Length != 2)
			return;
		
		ObjectControl theOC = null;
		for (int i = 0; i < SceneSaveLoad.instance.sceneObjects.Count; i++) {
			if (SceneSaveLoad.instance.sceneObjects[i].name == forSliced[0]) {
				theOC = SceneSaveLoad.instance.sceneObjects[i];
			}
		}
		
		if (theOC == null)
			return;

		Debug.Log("changed value " + newVal);
		string methodName = forSliced[1];

		if (methodName == "posx") {
			// The other coordinates are kept, and unlike the getter nothing is rounded.
			theOC.transform.localPosition = new Vector3(VariableParser.parseToFloat(newVal), theOC.transform.localPosition.y, theOC.transform.localPosition.z);
		}
		
		if (methodName == "posy") {
			theOC.gameObject.transform.localPosition = new Vector3(theOC.transform.localPosition.x, VariableParser.parseToFloat(newVal), theOC.transform.localPosition.z);
		}
		
		if (methodName == "width") {
			// Width and height each keep the other dimension at its current size delta.
			theOC.changeSize(VariableParser.parseToFloat(newVal), theOC.gameObject.GetComponent<FurnitureControl>().getSizeDelta().y, 0f, string.Empty, null);
		}
		
		if (methodName == "height") {
			theOC.changeSize(theOC.gameObject.GetComponent<FurnitureControl>().getSizeDelta().x, VariableParser.parseToFloat(newVal), 0f, string.Empty, null);
		}
		
		if (methodName == "rotation") {
			theOC.rotateTo(VariableParser.parseToFloat(newVal), 0f, string.Empty, null);
		}

		if (methodName == "image") {
			theOC.changeImage(VariableParser.parseToString(newVal), null);
		}

		if (methodName == "visible") {
			theOC.changeVisibility(!VariableParser.parseToBool(newVal), null);
		}

		if (methodName == "parent") {
			theOC.changeParent(VariableParser.parseToString(newVal), null);
		}

		if (methodName == "text") {
			theOC.typeText(VariableParser.parseToString(newVal),0f, null);
		}
		
		if (methodName == "color") {
			theOC.changeColor(VariableParser.parseToString(newVal), null);
		}
		
		if (methodName == "textcolor") {
			theOC.changeTextColor(VariableParser.parseToString(newVal), null);
		}
		
		if (methodName == "value") {
			theOC.changeValue(VariableParser.parseToFloat(newVal),0f, string.Empty, null);
		}

		if (methodName == "fontsize") {
			theOC.changeFont(VariableParser.parseToInt(newVal),null);
		}
	}

	/// <summary>
	/// Rounds to two decimals: 3.14159 times 100 is 314.159, rounded to 314, times 0.01 gives 3.14.
	/// </summary>
	public static float hundreths(float incoming) {
		return 0.01f *  Mathf.Round(incoming * 100);
	}

}

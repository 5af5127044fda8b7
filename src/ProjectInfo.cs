/*
 * Holds one project's metadata, scene list and global variables, and converts them to and from a
 * SimpleJSON tree. setFromJSON reads an already assigned myJSON into the fields. recreateJSON does
 * the reverse: it rebuilds myJSON from the fields and returns its text. The thumbnail getters
 * choose the scene whose title matches initialSceneName, falling back to the first scene.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public struct ProjectInfo
{
	public string pathName;
	public string title;
	public string lastEdit;
	public string description;
	public bool isPublished;
	public string initialSceneName;
	public List<SceneInfo> sceneList;	// might not necessarily contain thumbnails (like, not in saving)
	public List<VariableAtom> globalVariables;
	public string jsonText;
	public JSONNode myJSON;

	/// <summary>
	/// Returns a fixed default name when there are no scenes. Otherwise it returns the first scene
	/// whose title equals initialSceneName, or scene 0 when none matches; for example, scenes [A,
	/// B] with no matching title give A's thumbnail.
	/// </summary>
	public string getThumbnail(){
		if (sceneList==null ||sceneList.Count==0) {
			return "Background9";
		}
		for (int i = 0; i < sceneList.Count; i++) {
			if (sceneList [i].title == initialSceneName) {
				return sceneList [i].thumbnail;
			}
		}
		return sceneList [0].thumbnail;
	}

	/// <summary>
	/// Uses the same selection as getThumbnail but yields the loaded texture, and null rather than
	/// a default name when the list is empty.
	/// </summary>
	public Texture2D getThumbnailTexture(){
		if (sceneList==null ||sceneList.Count==0) {
			return null;
		}
		for (int i = 0; i < sceneList.Count; i++) {
			if (sceneList [i].title == initialSceneName) {
				return sceneList [i].thumbnailTexture;
			}
		}
		return sceneList [0].thumbnailTexture;
	}

	/// <summary>
	/// globalVariables is reset before the null check, so a null myJSON still leaves an empty list.
	/// For any missing key, the other fields keep their previous values.
	/// </summary>
	public void setFromJSON(){
		globalVariables=new List<VariableAtom>();
		if (myJSON == null) {
			return;
		}
		if (myJSON ["title"] != null) {
			title = myJSON ["title"];
		}
		if (myJSON ["description"] != null) {
			description = myJSON ["description"];
		}
		if (myJSON ["initial_scene"] != null) {
			initialSceneName = myJSON ["initial_scene"];
		}
		if (myJSON ["last_edit"] != null) {
			lastEdit = myJSON ["last_edit"];
		}
		// Defaults to false, and only the exact string "true" sets it.
		isPublished = false;
		if (myJSON ["published"] != null) {
			isPublished=(string)myJSON ["published"]=="true";
		}
		if (myJSON ["variables"] != null) {
			for (int i = 0; i < myJSON ["variables"].Count; i++) {

				// Name, type, kind and value are each applied only when present. A type or kind
				// string that is not a defined enum member leaves the VariableAtom's own default.
				VariableAtom newVariable = new VariableAtom (string.Empty);
				if (myJSON ["variables"] [i] ["name"] != null) {
					string name = (string)myJSON ["variables"] [i] ["name"];
					newVariable.name = name;
				}
				if (myJSON ["variables"] [i] ["type"] != null) {
					string type = (string)myJSON ["variables"] [i] ["type"];
					if (System.Enum.IsDefined (typeof(VarType), type)) {
						newVariable.type = (VarType)System.Enum.Parse (typeof(VarType), type);
					}
				}
				if (myJSON ["variables"] [i] ["kind"] != null) {
					string kind = (string)myJSON ["variables"] [i] ["kind"];
					if (System.Enum.IsDefined (typeof(VarKind), kind)) {
						newVariable.kind = (VarKind)System.Enum.Parse (typeof(VarKind), kind);
					}
				}
				if (myJSON ["variables"] [i] ["value"] != null) {
					string value = (string)myJSON ["variables"] [i] ["value"];
					newVariable.setValueFromString (value);
				}
				globalVariables.Add (newVariable);
			}
		}
	}
	/// <summary>
	/// Replaces any previous tree, and writes published as the string "true" or "false", matching
	/// the comparison in setFromJSON.
	/// </summary>
	public string recreateJSON(){
		myJSON = new JSONClass ();
		myJSON ["title"] = title;
		myJSON ["description"] = description;
		myJSON ["initial_scene"] = initialSceneName;
		myJSON ["last_edit"] = lastEdit;
		if (isPublished) {
			myJSON ["published"] = "true";
		} else {
			myJSON ["published"] = "false";
		}
		if (globalVariables != null) {
			for (int i = 0; i < globalVariables.Count; i++) {
				// Each variable is written at index i, so the JSON array keeps the order of
				// globalVariables.
				myJSON ["variables"] [i] ["name"] = globalVariables [i].name;
				myJSON ["variables"] [i] ["value"] = globalVariables [i].writeValueInitial ();
				myJSON ["variables"] [i] ["type"] = globalVariables [i].type.ToString();
				myJSON ["variables"] [i] ["kind"] = globalVariables [i].kind.ToString();
			}
		}
		return myJSON.ToString ();
	}
	/// <summary>
	/// Returns true as soon as any scene has changesMade set, and false for an empty list.
	/// </summary>
	public bool ChangeMade(){
		foreach (SceneInfo scene in sceneList) {
			if (scene.changesMade) {
				return true;
			}
 		}
		return false;
	}
}

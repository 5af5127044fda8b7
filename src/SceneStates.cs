using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Xml;

// A class for handling a list of all the stateNodes in a scene
public class SceneStates {
	public Dictionary<int, StateNode> dictNodes;
	public StateNode currentState;
	public MadScene madScene;
	public bool started;
	public List<StateNode> stateList;
	public Manipulation manipulator;

	public List<EventStateNode> eventStateList;
	public List<CustomFunctionStateNode> functionStateList;
	public static SceneStates instance;

	/// <summary>
	/// Copy used to snapshot a scene. dictNodes is a new dictionary holding the same node objects,
	/// while stateList is rebuilt through the StateNode copy constructor, so its entries need not
	/// be the objects in dictNodes. ss2.stateList must exist, so ss2 must have been started. The
	/// event and function lists start empty.
	/// </summary>
	public SceneStates (SceneStates ss2) {
		dictNodes = new Dictionary<int, StateNode>(ss2.dictNodes);
		currentState = ss2.currentState;
		madScene = ss2.madScene;
		stateList = new List<StateNode>();
		eventStateList = new List<EventStateNode> ();
		functionStateList = new List<CustomFunctionStateNode>();
		manipulator = ss2.manipulator;
		// This could be a problem. I want stateList to be a copy, but the node itself might need to be connected to another list i think.
		for (int i = 0; i < ss2.stateList.Count; i++) {
			stateList.Add(new StateNode(ss2.stateList[i]));
		}
		started = ss2.started;
	}

	public SceneStates (Dictionary<int, StateNode> states) {
		dictNodes = states;
		started = false;
	}

	public SceneStates (MadScene scne = null) {
		started = false;
		dictNodes = new Dictionary<int, StateNode>();
		madScene = scne;
	}

	/// <summary>
	/// Newtonsoft uses this constructor when deserializing SceneStates directly; manipulator and
	/// the lists stay unset.
	/// </summary>
	[JsonConstructor]
	public SceneStates (Dictionary<int, StateNode> dictNodes, StateNode currentState, bool started, MadScene madScene) {
		this.dictNodes = dictNodes;
		this.currentState = currentState;
		this.started = started;
		this.madScene = madScene;
	}

	// added 12 April 2020. Converts a node to a dictionary for saving for later conversion.
	public static Dictionary<string, string> DictFromNode(StateNode sn) {
		Dictionary<string, string> rtn = new Dictionary<string, string> ();
		rtn = sn.toDict(rtn);
		return rtn;
	}

	/// <summary>
	/// Maps the "type" entry to a node class. A dictionary without "type" throws; an unrecognised
	/// type returns null.
	/// </summary>
	public static StateNode NodeFromDict(Dictionary<string, string> node) {
		string type = node["type"];
		if (type == "dialogue") {
			DialogStateNode rtn = new DialogStateNode ();
			rtn.fromDict(node);
			return rtn;
		} else if (type == "if") {
			IfStateNode rtn = new IfStateNode ();
			rtn.fromDict(node);
			return rtn;
		} else if (type == "choice") {
			ChoiceStateNode rtn = new ChoiceStateNode ();
			rtn.fromDict(node);
			return rtn;
		} else if (type == "action") {
			ActionStateNode rtn = new ActionStateNode ();
			rtn.fromDict(node);
			// An action aimed at "Sound Box" that carries a "pList" entry is rebuilt as a
			// SoundStateNode.
			if (rtn.actionTarget == "Sound Box" && node.ContainsKey("pList") ) {
				// two string paramters are the clipName and volume
				// for sound, there are only 2 string pramaters, so convert ActionStateNode to SoundStateNode and save the clipname and volume at the first and second indexes of the string para list 
				SoundStateNode sound = new SoundStateNode();
				// These defaults are set before fromDict, so values in the dictionary override
				// them.
				sound.clipName = rtn.actionName;
				sound.volume = "1"; // volume default is 1 so converting vs only send 0.something
				sound.action = StickerControl_Sound.soundAction_json[0];
				// fromDict runs before the type is forced, so the stored "action" type is replaced
				// only after reading.
				sound.fromDict(node);
				sound.type = "sound"; //must set the type manually. otherwise, it crashes.
				return sound;
			} else {
				return rtn;
			}
			
		} else if (type == "end") {
			EndStateNode rtn = new EndStateNode ();
			rtn.fromDict(node);
			return rtn;
		} else if (type == "variable") {
			VariableStateNode rtn = new VariableStateNode ();
			rtn.fromDict(node);
			return rtn;
		} else if (type == "sound") {
			SoundStateNode rtn = new SoundStateNode ();
			rtn.fromDict(node);
			return rtn;
		} else if (type == "event") {
			EventStateNode rtn = new EventStateNode ();
			rtn.fromDict(node);
			return rtn;
		} else if (type == "callfunction") {
			CallFunctionStateNode rtn = new CallFunctionStateNode();
			rtn.fromDict(node);
			return rtn;
		} else if (type == "customfunction") {
			CustomFunctionStateNode rtn = new CustomFunctionStateNode();
			rtn.fromDict(node);
			return rtn;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Takes a snapshot of dictNodes as lists, with event and custom function nodes picked out by
	/// type.
	/// </summary>
	public void start() {
		// New list, so that user editing won't change things before its saved.
		stateList = new List<StateNode>();
		eventStateList = new List<EventStateNode> ();
		functionStateList = new List<CustomFunctionStateNode> ();
		foreach (int i in dictNodes.Keys) {
			StateNode sn = dictNodes[i];
			stateList.Add(sn);

			EventStateNode esn = sn as EventStateNode;
			if (esn != null) { eventStateList.Add(esn); }

			CustomFunctionStateNode function = sn as CustomFunctionStateNode;
			if (function != null) { functionStateList.Add(function); }
		}
		if (stateList.Count == 0) {
			// An empty scene gets a finished placeholder action, so currentState is never null
			// after start.
			ActionStateNode asn = new ActionStateNode ();
			asn.done = true;
			currentState = asn;
		} else {
			// The first node in the dictionary's enumeration order, which need not be the lowest
			// key.
			currentState = stateList[0];
		}
		started = true;
	}

	/// <summary>
	/// Saves under GameControl's current project and scene names, not under madScene's title.
	/// </summary>
	public void saveJson() {
		string json = JsonConvert.SerializeObject(MakeSerializableScene(this), Newtonsoft.Json.Formatting.Indented);

		SaveToPrefs.changeSceneJSON (GameControl.instance.projectName,GameControl.instance.sceneName,json);
	}

	// this turns the scene into text, and returns it. 
	// it does NOT save it
	public static string changeTitleInScene (SceneInfo theSI, string newTitle) {
		string tempString = theSI.jsonText;
		SceneStates tempSS = JsonConvert.DeserializeObject<SerializableScene>(tempString).ToSceneStates ();
		tempSS.madScene.title = newTitle;
		string json = JsonConvert.SerializeObject(MakeSerializableScene(tempSS), Newtonsoft.Json.Formatting.Indented);
		return json;
	}

	// this turns the scene into text, and returns it.
	// it does NOT save it
	// NB OUTPUT CAN BE NULL IF NO STICKER
	public static string changeTitleInSceneEndStickers (SceneInfo theSI, string oldTitle, string newTitle) {
		string tempString = theSI.jsonText;
		SceneStates tempSS = JsonConvert.DeserializeObject<SerializableScene>(tempString).ToSceneStates ();

		bool pingItPlease = false; // only save if pingus have been adjusted

		// Only node fields change inside the loop, never the dictionary itself, so enumeration
		// stays valid.
		foreach (KeyValuePair<int, StateNode> kvp in tempSS.dictNodes) {
			// check for end stickers
			EndStateNode esn = kvp.Value as EndStateNode;
			if (esn != null) {
				if (esn.nextScript == oldTitle) {
					esn.nextScript = newTitle;
					(tempSS.dictNodes[kvp.Key] as EndStateNode).nextScript = newTitle;
					pingItPlease = true;
				}
			}
		}

		// Null tells the caller that no end node pointed at oldTitle, so nothing needs rewriting.
		if (!pingItPlease ) {
			return null;
		}

		string json = JsonConvert.SerializeObject(MakeSerializableScene(tempSS), Newtonsoft.Json.Formatting.Indented);
		return json;
	}


	/// <summary>
	/// Flattens each node with toDict into a fresh dictionary under the same key; ToSceneStates
	/// reverses this.
	/// </summary>
	public static SerializableScene MakeSerializableScene(SceneStates withSS) {
		SerializableScene holdingThisScene = new SerializableScene();
		holdingThisScene.scene = withSS.madScene;
		holdingThisScene.started = withSS.started;
		holdingThisScene.dictNodes = new Dictionary<int, Dictionary<string, string>>();
		holdingThisScene.manipulator = withSS.manipulator;
		foreach (KeyValuePair<int,StateNode> kvp in withSS.dictNodes) {
			holdingThisScene.dictNodes.Add(kvp.Key, kvp.Value.toDict(new Dictionary<string,string>()));
		}
		return holdingThisScene;
	}
}

/*
 * Builds plain-text transcripts of a scene graph, one numbered line per node, either from saved
 * scene JSON (parse) or from the live nodes in SceneStates (parseCurrentFromStateNodes). The JSON
 * path reads every node into SimpleNodeObj entries, drops action and sound nodes by redirecting
 * links past them, and writes each remaining node with its targets. The live path orders the nodes
 * by walking their links while setting action and sound nodes aside, and convertIndex maps a node
 * index to its printed number. All state lives in static fields, so each call overwrites the
 * previous call's results.
 */
using UnityEngine;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;

public class PrintScript {
	static List<SimpleNodeObj> nodeList;
	static string sceneName;
	static int firstNodeIndex;
	static List<StateNode> stateNodeList;
	static Dictionary<int, int> conversionDictionary;
	static List<StateNode> onesReached;
	static List<StateNode> onesRejected;

	public static void parseAll() {

	}

	public static string parseCurrentScene() {
		return parse (SaveToPrefs.grabSceneByName (GameControl.instance.projectName, GameControl.instance.sceneName).jsonText, GameControl.instance.sceneName);
	}

	public static string parseByName(string theName) {
		TextAsset txtAsset = Resources.Load<TextAsset>("NewProjectSystem/00_Connecticut/" + theName + "");
		return parse (txtAsset.text, theName);
	}

	public static string parse(string scriptContents, string theName) {
		sceneName = theName;
		stateNodeList = new List<StateNode> ();
		JSONNode topJson = SimpleJSON.JSON.Parse (scriptContents);
		createNodeList (topJson);
		findFirstNode ();
		compressNodeList ();
		rearrangeNodes ();
		renumberNodeList ();
		string temp = writeNodeList ();
		return temp;
	}

	public static string parseCurrentFromStateNodes() {
		stateNodeList = new List<StateNode>();
		foreach (KeyValuePair<int, StateNode> entry in SceneStates.instance.dictNodes) {
			stateNodeList.Add (entry.Value);
		}
		conversionDictionary = new Dictionary<int, int> ();
		firstNodeIndex = 0;
		findFirstNode ();
		rearrangeNodes ();
		renumberNodeList ();
		string temp = "Scene \"" + GameControl.instance.sceneName + "\"\r\n";
		int fakeLength = 0;
		// After rearrangeNodes only non-action, non-sound nodes remain, so the printed number
		// equals the node's list position, the value convertIndex returns; nodes with an empty
		// transcript still use up a number.
		for (var n = 0; n < stateNodeList.Count; n++) {
			if (stateNodeList [n].getType () != "action" && stateNodeList [n].getType () != "sound") {
				string tempTemp = stateNodeList [n].writeForTranscript ();
				if (tempTemp != string.Empty) {
					temp += fakeLength + ". " + tempTemp;
				}
				fakeLength++;
			}
		}
		return temp;
	}

	/// <summary>
	/// Returns a node's position in the ordered stateNodeList. For a set-aside action or sound node
	/// it follows next until it reaches a listed node, giving -1 for an unknown index, a chain
	/// ending in -1, or more than 100 hops. rearrangeNodes must have run first.
	/// </summary>
	public static int convertIndex(int incomingIndex) {
		return convertIndex (incomingIndex, 0);
	}

	public static int convertIndex(int incomingIndex, int timesChecked) {
		timesChecked++;
		for (var n = 0; n < stateNodeList.Count; n++) {
			if (stateNodeList [n].index == incomingIndex) {
				return n;
			}
		}
		for (var n = 0; n < onesRejected.Count; n++) {
			if (onesRejected [n].index == incomingIndex) {
				if (timesChecked > 100 || onesRejected [n].next == -1)
					return -1;
				return convertIndex (onesRejected [n].next, timesChecked);
			}
		}
		return -1;
	}

	static void createNodeList(JSONNode cutToJSON) {
		nodeList = new List<SimpleNodeObj> ();

		JSONNode dictNodes = cutToJSON ["dictNodes"];
		int count = dictNodes.Count;

		firstNodeIndex = 0;
		for (var n = 0; n < count; n++) {
			SimpleNodeObj theObj;
			theObj = new SimpleNodeObj ();
			theObj.nodesTo = new List<int> ();
			theObj.stringsTo = new List<string> ();
			theObj.hitThisOrder = -1;
			// int.Parse throws if a node's index or next field is not a number.
			theObj.index = (int)int.Parse (dictNodes [n] ["index"]);
			theObj.writtenText = dictNodes [n] ["content"].Value;
			theObj.owner = dictNodes [n] ["owner"].Value;
			// A node is an if branch when it has nextF, and ends the scene when it has nextScript.
			theObj.isIf = dictNodes [n] ["nextF"] != null;
			theObj.isLastNode = dictNodes [n] ["nextScript"] != null;
			if (theObj.isLastNode) {
				theObj.nextScriptName = dictNodes [n] ["nextScript"].Value;
			}
			int nextToFollow = int.Parse (dictNodes [n] ["next"].Value);
			theObj.isAction = dictNodes [n] ["actionTarget"] != null || dictNodes [n] ["type"].Value == "sound";
			string stringChoices = dictNodes [n] ["choices"].Value;
			string type = dictNodes [n] ["type"].Value;
			theObj.isChoice = type == "choice";

			// Choices are entries separated by "~-~", each a target and label separated by "~~":
			// "5~~Yes~-~7~~No" gives nodesTo [5, 7] and stringsTo ["Yes", "No"]. They are read
			// only when next is -1.
			string[] choicesArr = new string[0];
			if (theObj.isChoice)
				choicesArr = System.Text.RegularExpressions.Regex.Split (stringChoices, "~-~");				
			if (nextToFollow != -1) {
				theObj.nodesTo.Add (nextToFollow);
                // stringsTo stays parallel to nodesTo; an empty label tells writeNodeList to print
                // only the target.
                theObj.stringsTo.Add(string.Empty);

                // An if node lists its next target before its nextF target.
                if (theObj.isIf) {
					theObj.nodesTo.Add (int.Parse (dictNodes [n] ["nextF"]));
                    theObj.stringsTo.Add(string.Empty);
                    theObj.ifStringIs = (string)dictNodes [n] ["left"] + " " + (string)dictNodes [n] ["sym"] + " " + (string)dictNodes [n] ["right"];
				}
			} else if (choicesArr.Length > 0 && choicesArr [0] != string.Empty) {
				for (var thisChoice = 0; thisChoice < choicesArr.Length; thisChoice++) {
					if (choicesArr [thisChoice] == string.Empty)
						continue;
					string[] nextSplit = System.Text.RegularExpressions.Regex.Split (choicesArr [thisChoice], "~~");
					int thisNextNode = int.Parse (nextSplit [0]);
					theObj.nodesTo.Add (thisNextNode);
					theObj.stringsTo.Add (nextSplit [1]);
				}
			}

			nodeList.Add (theObj);
		}
	}

	/// <summary>
	/// Moves firstNodeIndex along next links past action and sound nodes until it reaches another
	/// kind, stopping after 200 steps.
	/// </summary>
	static void findFirstNode() {
		bool check = true;

		for (var n = 0; check && n < 200; n++) {
			for (var m = 0; m < stateNodeList.Count; m++) {
				if (stateNodeList [m].index == firstNodeIndex) {
					if (stateNodeList [m].getType () == "action" || stateNodeList [m].getType() == "sound") {
						firstNodeIndex = stateNodeList [m].next;
					} else {
						check = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Drops action and sound nodes; what led to one leads on to its next node.
	/// </summary>
	static void compressNodeList() {
		// Runs from the end so RemoveAt does not shift nodes not yet checked. A dropped node with
		// no targets sends its incoming links, and firstNodeIndex, to -1.
		for (var n = nodeList.Count - 1; n >= 0; n--) {
			if (nodeList [n].isAction) {
				removeThisNode (nodeList [n].index, nodeList [n].nodesTo.Count > 0 ? nodeList [n].nodesTo [0] : -1);
				nodeList.RemoveAt (n);
			}
		}
	}

	static void removeThisNode(int replaceIndex, int withIndex) {
		for (var n = 0; n < nodeList.Count; n++) {
			SimpleNodeObj thisNode = nodeList [n];
			if (firstNodeIndex == replaceIndex)
				firstNodeIndex = withIndex;
			
			for (var m = 0; m < thisNode.nodesTo.Count; m++) {
				if (thisNode.nodesTo [m] == replaceIndex) {
					thisNode.nodesTo [m] = withIndex;
				}
			}
			nodeList [n] = thisNode;
		}
	}

	/// <summary>
	/// Walks links depth-first from the first node left in the list, so each node follows the one
	/// that first reached it; the while loop starts new walks until every node is sorted into
	/// reached or rejected. Only reached nodes are kept.
	/// </summary>
	static void rearrangeNodes() {
		onesReached = new List<StateNode> ();
		onesRejected = new List<StateNode> ();

		while (stateNodeList.Count > 0) {
			for (var n = 0; n < stateNodeList.Count; n++) {
				reachedNode (stateNodeList[n], n);
			}
		}
		stateNodeList = onesReached;
	}

	static void reachedNode(StateNode thisNode, int arrInt) {
		// Checking both lists stops cycles in the graph from recursing forever.
		if (onesReached.Contains (thisNode) || onesRejected.Contains(thisNode))
			return;
		if (thisNode.getType () != "action" && thisNode.getType() != "sound")
			onesReached.Add(thisNode);
		else
			onesRejected.Add (thisNode);
		stateNodeList.Remove (thisNode);

		int[] nextHit = thisNode.nodesTo ();
		for (var n = 0; n < nextHit.Length; n++) {
			for (var m = 0; m < stateNodeList.Count; m++) {
				if (stateNodeList [m].index == nextHit [n]) { 
					reachedNode (stateNodeList [m], m);
				}
			}
		}
	}

	static void renumberNodeList() {
		for (var n = 0; n < stateNodeList.Count; n++) {
		}
	}

	/// <summary>
	/// Prints nodes in nodeList order with their original indexes. A scene-ending node prints only
	/// its target scene; others print an optional IF BRANCH prefix, the owner up to its first '('
	/// ("Guide (left)" becomes "Guide "), the text, then each target as " (n)" or, when labelled,
	/// as " "label" (n)".
	/// </summary>
	static string writeNodeList() {
		string toReturn = "Scene \"" + sceneName + "\"\r\n";

		for (var n = 0; n < nodeList.Count; n++) {
			SimpleNodeObj thisNode = nodeList [n];
			if (thisNode.isLastNode) {
				toReturn += thisNode.index + ". (to Scene \"" + thisNode.nextScriptName + "\")\r\n";
			} else {
				toReturn += thisNode.index + ". ";

				if (thisNode.isIf) {
					toReturn += "IF BRANCH: <" + thisNode.ifStringIs + ">";
                }

				if (thisNode.owner != null)
					toReturn += thisNode.owner.Split('(') [0] + ": ";
				
				toReturn += thisNode.writtenText + "";
				for (var m = 0; m < thisNode.nodesTo.Count; m++) {
                    if (thisNode.stringsTo[m] == string.Empty)
						toReturn += " (" + thisNode.nodesTo [m] + ")";
					else
						toReturn += " \"" + thisNode.stringsTo[m] + "\" (" + thisNode.nodesTo[m] + ")";
                }

				toReturn += "\r\n";
			}
		}

		return toReturn;
	}


}

/*
 * Holds a scene in a JSON-friendly shape, with each node flattened to a string dictionary, and
 * ToSceneStates rebuilds live nodes through SceneStates.NodeFromDict.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;

// Stores the information about a single scene
[Serializable]
public class SerializableScene {
	public Dictionary<int,Dictionary<string,string>> dictNodes;
	public MadScene scene;
	public bool started;
	public Manipulation manipulator;

	public SerializableScene () {

	}

	public SceneStates ToSceneStates() {
		SceneStates rtn = new SceneStates();
		rtn.madScene = scene;
		rtn.started = started;
		rtn.manipulator = manipulator;

		if (dictNodes != null) {
			foreach(KeyValuePair<int,Dictionary<string,string>> kvp in dictNodes) {
				int i = kvp.Key;
				// Keys are kept, so node ids survive the round trip; an unknown "type" yields a
				// null node stored under its key.
				StateNode sn = SceneStates.NodeFromDict(kvp.Value);
				rtn.dictNodes.Add(i,sn);
			}
		} else {
			rtn.dictNodes = new Dictionary<int, StateNode>();
		}

		return rtn;
	}
}

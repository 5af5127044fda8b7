// The start (build scene 4: scriptor, the script editor) and the prefabs that its scripts load.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program {

	static void Scriptor(){
		GameControlObject();
		Events();
	}

	static void ScriptorPrefabs(){
	}
}

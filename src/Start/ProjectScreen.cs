// The start (build scene 1: projectScreen) and the prefabs that its scripts load.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program {

	static void ProjectScreen(){
		GameControlObject();
		Events();
	}

	static void ProjectScreenPrefabs(){
	}
}

// The start (build scene 5: ScenarioRunner) and the prefabs that its scripts load.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program {

	static void ScenarioRunner(){
		GameControlObject();
		Events();
	}

	static void ScenarioRunnerPrefabs(){
	}
}

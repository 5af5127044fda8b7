// The start (build scene 3: sceneCreator, the layout editor) and the prefabs that its scripts load.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program {

	static void SceneCreator(){
		GameControlObject();
		Events();
	}

	static void SceneCreatorPrefabs(){
	}
}

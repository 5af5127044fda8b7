// The start (build scene 2: RePresentTitle, the game front end's title) and the prefabs that its scripts load.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program {

	static void RePresentTitle(){
		GameControlObject();
		Events();
	}

	static void RePresentTitlePrefabs(){
	}
}

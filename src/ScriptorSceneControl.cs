using UnityEngine;

/// <summary>
/// Plays the loaded scene in the scenario runner, one node after another.
/// </summary>
public class ScriptorSceneControl : MonoBehaviour {
	public static ScriptorSceneControl instance;

	public SceneStates sceneStates;
	public SceneData sceneData;
	public string JsonFileName;
	public int choiceChosen;
	public string choiceChosenText;
	public bool PELLANIX_DAY;
	public bool DARPA_DAY;

	public void calledCustomFunction(string name){
	}

	public void setEventNodeActive(string name, bool active){
	}

	public void addBlocker(){
	}

	public void hitDataToggle(){
	}
}

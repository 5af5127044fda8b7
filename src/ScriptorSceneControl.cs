using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the loaded scene in the scenario runner, one node after another. Each node runs once when
/// it becomes current; the scene moves on when the node is done. Armed events are checked every
/// frame: one that takes focus moves the scene to its branch, one that does not runs its branch
/// beside the main flow.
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
	public DialogBox dialogBox;

	bool ran;
	bool ended;
	bool blocked;
	bool sent;
	string choiceStartTime;
	List<IndexAndContent> shownChoices;
	List<StateNode> parallelNodes = new List<StateNode>();

	void Awake(){
		instance = this;
		GameControl.instance.scriptorSceneControl = this;
	}

	void OnDestroy(){
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// SceneSaveLoadInstance, earlier on this object, has loaded the scene into SceneStates.instance
	/// by now; the runner plays that same object.
	/// </summary>
	void Start(){
		GameControl.instance.transition.ShowMessageAndHide(GameControl.transitionText);
		JsonFileName = GameControl.instance.sceneName;
		sceneData = new SceneData();
		sceneData.scene_name = GameControl.instance.sceneName;
		sceneData.setIt();
		AnalyticsDataCollector.instance.analyticsData.scenes.Add(sceneData);
		sceneStates = SceneStates.instance;
		sceneStates.start();
		RepresentTracker.defaultTips(JsonFileName);
	}

	void Update(){
		if (blocked) {
			return;
		}
		foreach (EventStateNode esn in sceneStates.eventStateList) {
			if (esn.checkIfTriggered()) {
				if (esn.takesFocus) {
					leave(sceneStates.currentState);
					goTo(esn);
				} else {
					runBeside(esn);
				}
			}
		}
		foreach (StateNode sn in parallelNodes.ToArray()) {
			if (sn.done) {
				parallelNodes.Remove(sn);
				runBeside(findNode(sn.next));
			}
		}
		if (ended) {
			return;
		}
		StateNode node = sceneStates.currentState;
		if (!ran) {
			ran = true;
			ChoiceStateNode csn = node as ChoiceStateNode;
			if (csn != null) {
				choiceStartTime = AnalyticsData.getTimeElapsed();
				if (csn.choiceType == "open_response") {
					dialogBox.TurnOnOpenResponse();
				} else {
					// Once-only choices already picked are not offered again.
					shownChoices = csn.choices.FindAll(c => !c.Picked());
					dialogBox.SetChoices(shownChoices);
				}
			}
			RepresentTracker.hitNode(node.index, JsonFileName);
			node.run(infoFor(node));
			if (node is EndStateNode) {
				GameControl.instance.endScenePanelControl.showPanel((EndStateNode)node);
				sceneEnded();
			}
		}
		// A custom function call moves the scene itself.
		if (node != sceneStates.currentState || !node.done) {
			return;
		}
		int nextIndex = node.next;
		ChoiceStateNode choice = node as ChoiceStateNode;
		// With every choice used up, the node goes on to its own next.
		if (choice != null && choice.choiceType != "open_response" && shownChoices.Count > 0) {
			IndexAndContent picked = shownChoices[choiceChosen];
			picked.SetAsPicked();
			nextIndex = picked.index;
			sceneData.AddChoiceMade(new ChoiceData(node.index, choice.content, picked.content, choiceStartTime, AnalyticsData.getTimeElapsed(), choiceChosen, nextIndex, false));
		}
		leave(node);
		goTo(findNode(nextIndex));
	}

	/// <summary>
	/// Action nodes act on their target object; every other node reads the dialog box.
	/// </summary>
	GameObject infoFor(StateNode node){
		ActionStateNode asn = node as ActionStateNode;
		if (asn != null) {
			return SceneSaveLoadInstance.instance.findGameObject(asn.actionTarget);
		}
		return dialogBox.gameObject;
	}

	StateNode findNode(int index){
		StateNode sn;
		sceneStates.dictNodes.TryGetValue(index, out sn);
		return sn;
	}

	void leave(StateNode node){
		ChoiceStateNode csn = node as ChoiceStateNode;
		if (csn != null) {
			csn.displayed = false;
			if (csn.choiceType == "open_response") {
				dialogBox.TurnOffOpenResponse();
				dialogBox.choicesShown = false;
			} else {
				dialogBox.ClearChoices();
			}
		}
		dialogBox.CancelInvoke("Next");
		node.reset();
	}

	/// <summary>
	/// No node to go to ends the flow: the last node stays current, so late clicks find it.
	/// </summary>
	void goTo(StateNode node){
		ended = node == null;
		if (ended) {
			sceneEnded();
			return;
		}
		sceneStates.currentState = node;
		ran = false;
	}

	/// <summary>
	/// The scene's flow has ended: a next of -1, or an End node (the game end or the next scene). With data
	/// collection on, the session's record is sent once.
	/// </summary>
	void sceneEnded(){
		if (GameControl.collectingDataOn && !sent) {
			sent = true;
			AnalyticsDataCollector.instance.Send(1);
		}
	}

	void runBeside(StateNode node){
		if (node == null) {
			return;
		}
		node.reset();
		if (node is ActionStateNode || node is SoundStateNode) {
			node.runParallel(infoFor(node));
		} else {
			node.run(infoFor(node));
		}
		parallelNodes.Add(node);
	}

	public void calledCustomFunction(string name){
		foreach (CustomFunctionStateNode cfsn in sceneStates.functionStateList) {
			if (cfsn.functionName == name) {
				leave(sceneStates.currentState);
				goTo(cfsn);
				return;
			}
		}
	}

	public void setEventNodeActive(string name, bool active){
		foreach (EventStateNode esn in sceneStates.eventStateList) {
			if (esn.customEventName == name) {
				esn.isActive = active;
				esn.timeActivated = Time.time;
			}
		}
	}

	public void addBlocker(){
		blocked = true;
	}

	public void hitDataToggle(){
		GameControl.collectingDataOn = SceneSaveLoadInstance.instance.sharedNav.dataToggle.isOn;
	}
}

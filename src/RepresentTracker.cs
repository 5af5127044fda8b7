/*
 * Static session state that persists across Unity scene loads. It holds the current scene and
 * folder, whether continuing is allowed, two player decisions, and lists of positive and negative
 * court tips. setItUp resets everything to the first tutorial in a default folder. defaultTips,
 * hitNode and the _fromGame methods fill the tip lists, and grabRandomTip reads them. toMenuHit
 * records the scene that was playing and enables continue, which the title screen checks.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class RepresentTracker {
	public static string lastJSONUsed;
	public static string previousJSONUsed;
	public static string folderForJSON;
	public static bool continueAllowed;

	public static bool broughtKids;
	public static bool uglyClothes;
	public static List<string> positiveCourtTips;
	public static List<string> negativeCourtTips;

	public static void setItUp(){
		lastJSONUsed = "0Tutorial 1";
		folderForJSON = "Massachusetts";
		continueAllowed = false;
		clearDecisions();
		PrintScript.parseAll();
	}

	public static void clearDecisions(){
		broughtKids = false;
		uglyClothes = false;
	}

	/// <summary>
	/// Also resets lastNodeHit, so the first node after a reset always counts. The tip lists must
	/// be created here before hitNode or addTip_fromGame add to them.
	/// </summary>
	public static void resetTips(){
		lastNodeHit = -1;
		positiveCourtTips = new List<string>();
		negativeCourtTips = new List<string>();
	}

	public static void defaultTips(string sceneName){
		resetTips();
		previousJSONUsed = sceneName;
		if(sceneName == "0Tutorial 1"){
			broughtKids = false;
			uglyClothes = false;
			positiveCourtTips.Add("Here's a tip: prepare");
			positiveCourtTips.Add("Here's a tip: it's time to wake up!");
			positiveCourtTips.Add("Here's a tip: I'll just put it in the jar");
		}else{

		}
	}

	/// <summary>
	/// Negative tips win: if there is any negative tip, a random negative one is returned. A null
	/// list means tips were never reset, so the result is empty.
	/// </summary>
	public static string grabRandomTip(){
		if(negativeCourtTips == null)
			return string.Empty;

		if(negativeCourtTips.Count > 0)
			return negativeCourtTips[Random.Range(0, negativeCourtTips.Count)];

		if(positiveCourtTips.Count > 0)
			return positiveCourtTips[Random.Range(0, positiveCourtTips.Count)];

		return string.Empty;
	}

	private static int lastNodeHit = -1;
	/// <summary>
	/// A repeated node number is ignored; a run of 20, 20, 25 handles 20 and 25 once each. The add
	/// helper also skips tips already in the list, so a node revisited later adds nothing new.
	/// </summary>
	public static void hitNode(int nodeNum, string sceneName){
		if(nodeNum == lastNodeHit){
			return;
		}else{
			lastNodeHit = nodeNum;
		}

		if(sceneName == "0Tutorial 1"){
			// if there's a positive hit
			if(nodeNum == 20){
				safeAdd(positiveCourtTips, "Here's a tip: you hit node 20");
			}
			// if there's a negative one
			if(nodeNum == 25){
				safeAdd(negativeCourtTips, "Here's a tip: you hit node 25");
			}
			if(nodeNum == 25){
				broughtKids = true;
			}
		}
	}

	public static void clearTips_fromGame(){
		resetTips();
	}

	public static void addTip_fromGame(string toAdd){
		safeAdd(positiveCourtTips, toAdd);
	}

	public static void safeAdd(List<string> toList, string value){
		if(toList.Contains(value))
			return;
		toList.Add(value);
	}

	/// <summary>
	/// Takes the scene name from the scriptor control and stores it as the continue target.
	/// </summary>
	public static void toMenuHit(){
		ScriptorSceneControl cc = SceneSaveLoad.instance.ols.GetComponent<ScriptorSceneControl>();
		lastJSONUsed = cc.JsonFileName;
		continueAllowed = true;

		SceneManager.LoadScene("Scenes/RePresentTitle");
	}

	public static void toScenarioRunnerHit(){
		SceneManager.LoadScene("Scenes/ScenarioRunner");
	}

	public static void replaySceneHit(){
		// Rewinds to the scene that was last passed to defaultTips.
		lastJSONUsed = previousJSONUsed;
	}

	public static void continueSceneHit(){

	}

	public static void afterGameEnd(){
		// restart
		setItUp();
	}

	public static Vector3 findObjectPos(string objName, Vector3 currPos){
		return currPos;
	}

	public static int xAnchor(string objName){
		if(lastJSONUsed == "0Tutorial 1"){
			
		}

		// Only these three scene and object pairs get an override.
		if(lastJSONUsed == "1WeeksBefore" && objName == "CustomImage(1)")
			return 1;
		if(lastJSONUsed == "3NightBefore" && objName == "CustomImage(1)")
			return 1;
		if(lastJSONUsed == "6CourtRoom2" && objName == "Witness(1)")
			return 0;
		
		// return 0 for left_alighn, 1 for right, -2 for no
		
		return -2;
	}

}

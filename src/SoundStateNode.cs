/*
 * Plays audio as a sticker in a state graph. run and runParallel first let runImmediateCheck
 * handle background-music and loop actions, which finish the node at once. Any other action plays
 * a one-shot clip and then completes the node according to advanceMode. run uses the scene's
 * DialogBox to advance, while runParallel completes through a coroutine hosted on
 * GameControl.instance. The running flag stops a second call from replaying a clip still in
 * progress, and reset clears both flags for another pass.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SoundStateNode : StateNode {
    public string action;
    public string volume;
    public string clipName;
    public bool running;

    public SoundStateNode() {
        volume = "1";
        clipName = string.Empty;
        type = "sound";

        // A new node starts with the first action in StickerControl_Sound.soundAction_json.
        action = StickerControl_Sound.soundAction_json[0];
    }

    public SoundStateNode(string obj, string name) {
        type = "sound";
        this.name = "Sound Sticker";
    }

	/// <summary>
	/// Newtonsoft.Json builds instances through this constructor, matching JSON properties to the
	/// parameters by name; the base parameterless constructor still runs first.
	/// </summary>
	[Newtonsoft.Json.JsonConstructor] // Note, this was added for JSONParsing.
	public SoundStateNode(string volume, string clipName, string action)
	{
		this.clipName = clipName;
		this.volume = volume;
		this.action = action;
	}

    public override void reset() {
        done = false;
        running = false;
    }

    public override string getType() {
        return "sound";
    }

	public override string writeForTranscript() {
		string s = "Sound\r\n";
		return s;
	}

	public override bool doIContainText(string theText)
	{
		if(StateNode.SafeContains(action, theText)) { return true; }
		if(StateNode.SafeContains(clipName, theText)) { return true; }
		if(StateNode.SafeContains(volume, theText)) { return true; }
		return false;
	}

	public override void replaceObjectName(string origName, string newName)
	{
		if (volume != null) { volume = volume.Replace("{" + origName + ".", "{" + newName + "."); }
		if (clipName != null) { clipName = clipName.Replace("{" + origName + ".", "{" + newName + "."); }
	}

	public override void replaceVariableName(string origName, string newName)
	{
		if (volume != null) { volume = volume.Replace(origName, newName); }
		if (clipName != null) { clipName = clipName.Replace(origName, newName); }
	}

    public override void run(GameObject go) {
        if(running) { return; }

		// The dialog is cleared and its next button disabled before the action check, so even an
		// immediate action leaves the dialog empty and the button off.
		DialogBox dialogbox = GameObject.Find("SceneCanvas").GetComponentInChildren<DialogBox>();
		dialogbox.DisableNextButton();
		dialogbox.ClearDialog();

		if (runImmediateCheck()) { return; }

		done = false;
		running = true;
		float soundLength = GameControl.instance.sound.playOneShot(clipName, VariableParser.parseToFloat(volume), false, false);

		// WhenCompleted waits for the clip length returned by playOneShot, AfterTime waits for
		// advanceTime parsed as seconds, and OnClick leaves advancing to the player. Only
		// Instantly marks the node done here.
		if (advanceMode == AdvanceMode.Instantly) { done = true; running = false; } // Pass
		else if (advanceMode == AdvanceMode.WhenCompleted) { dialogbox.invokeNextWithTime(soundLength); }
		else if (advanceMode == AdvanceMode.AfterTime) { dialogbox.invokeNextWithTime(VariableParser.parseToFloat(advanceTime)); }
		else if (advanceMode == AdvanceMode.OnClick) { dialogbox.EnableNextButton(); }
	}

    public override void runParallel(GameObject nullGO)
    {
		if (running) { return; }
		if (runImmediateCheck()) { return; }

		done = false;
		running = true;
		float soundLength = GameControl.instance.sound.playOneShot(clipName, VariableParser.parseToFloat(volume), false, false);

		// Without a dialog box, OnClick cannot wait for a click, so it completes at once like
		// Instantly. The timed modes finish through completedMeWait.
		if (advanceMode == AdvanceMode.Instantly) { done = true; running = false; } // Pass
		else if (advanceMode == AdvanceMode.WhenCompleted) { GameControl.instance.StartCoroutine(completedMeWait(soundLength)); }
		else if (advanceMode == AdvanceMode.AfterTime) { GameControl.instance.StartCoroutine(completedMeWait(VariableParser.parseToFloat(advanceTime)));}
		else if (advanceMode == AdvanceMode.OnClick) { done = true; running = false; } // Pass
    }

    bool runImmediateCheck()
    {
		// Each matched action sets done and clears running itself, so the caller returns without
		// playing a one-shot.
		if (action == "play_background")
		{
			GameControl.instance.sound.playBackgroundMusic(clipName, VariableParser.parseToFloat(volume));
			running = false; done = true;
			return true;
		}
		if (action == "stop_background")
		{
			GameControl.instance.sound.pauseBackgroundMusic();
			running = false; done = true;
			return true;
		}
		if (action == "play_loop1")
		{
			GameControl.instance.sound.playLoop1(clipName, VariableParser.parseToFloat(volume));
			running = false; done = true;
			return true;
		}
		if (action == "stop_loop1")
		{
			GameControl.instance.sound.stopLoop1();
			running = false; done = true;
			return true;
		}

		return false;
	}

    /// <summary>
    /// The coroutine is started on GameControl.instance because this node is not a component. After
    /// the wait, completedMe clears running so the node can play again.
    /// </summary>
    IEnumerator completedMeWait(float timeToWait) { yield return new WaitForSeconds(timeToWait); completedMe(); }

    void completedMe() { done = true; running = false; }

	public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
	{
		dict.Add("action", action);
        dict.Add("clipName", clipName);
        dict.Add("volume", volume);
        return base.toDict(dict);
	}

    public override void fromDict(Dictionary<string, string> dict)
    {
        // Keys missing from the dictionary leave the current values, such as those set by a
        // constructor, in place.
        if(dict.ContainsKey("action")) { action = dict["action"]; }
        if (dict.ContainsKey("clipName")) { clipName = dict["clipName"]; }
        if(dict.ContainsKey("volume")) { volume = dict["volume"]; }
        base.fromDict(dict);
    }
}

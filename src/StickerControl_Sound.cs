/*
 * Builds the editor panel for a sound node and writes each control's value back into the node as
 * it changes. The chosen action decides which controls redoDependencies shows and which label the
 * sound dropdown gets. Actions are stored as json strings and shown as the readable strings at the
 * same index of two parallel arrays. Edits that change what would play also stop any one-shot
 * sounds already playing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System.Collections.Generic;

public class StickerControl_Sound : MonoBehaviour {
	
	public StickerControl sc;
	SoundStateNode sn;
    /// <summary>
    /// Both arrays must keep the same length and order, since entries are mapped to each other by
    /// index in both directions.
    /// </summary>
    public static string[] soundAction_json = new string[] {"play_sound"   , "play_background", "stop_background", "play_loop1", "stop_loop1" };
    public static string[] soundAction_readable = new string[] { "Play Sound Effect", "Play Background Music" , "Stop Background Music", "Play Sound Loop", "Stop Sound Loop"};
    InputField volumeField;
    Dropdown actionDropdown;
    Dropdown soundEffectDropdown;
    Dropdown advanceModeDropdown;
    InputField advanceModeTimeField;
    Button testButton;
    Text subtitleText2;
    Text subtitleText3;
    Text subtitle_advanceMode;
    Text subtitle_advanceModeTime;

    //Separates the clip name from any extra words in the dropdown entry.
    public static char divChar = '\u202F';

    /// <summary>
    /// Stores the time exactly as typed; nothing is parsed here.
    /// </summary>
    public void advanceTimeChanged(string value)
    {
        sn.advanceTime = value;
    }

    public void setItUp(SoundStateNode asn) {
		sc = GetComponent<StickerControl>();
		sn = asn;

		sc.titleText.text = "Sound";

        actionDropdown = sc.addDropdown();
        actionDropdown.ClearOptions();
        List<string> actionStrings = new List<string>();
        for (int i = 0; i < soundAction_readable.Length; i++) {
            actionStrings.Add(soundAction_readable[i]);
        }
        actionDropdown.AddOptions(actionStrings);
        // The stored json action is mapped to its readable label to pick the first selection, and
        // the listener is attached only after that.
        sc.setDropDown(actionDropdown, StickerControl_Action.jsonVsReadable(sn.action, soundAction_json, soundAction_readable));

        actionDropdown.onValueChanged.AddListener(delegate { actionChanged(actionDropdown.value); });

        subtitleText2 = sc.addText();
        subtitleText2.text = "Sound Effect:";

        soundEffectDropdown = sc.addDropdown();
        soundEffectDropdown.ClearOptions();
        List<string> soundList = new List<string>();
        // "None" is entry 0, followed by the sfx, ambient and music lists in that order.
        soundList.Add("None");
        soundEffectDropdown.AddOptions(soundList);
        soundEffectDropdown.AddOptions(GameControl.instance.resources.GetSoundList("sfx", string.Empty));
        soundEffectDropdown.AddOptions(GameControl.instance.resources.GetSoundList("ambient", string.Empty));
        soundEffectDropdown.AddOptions(GameControl.instance.resources.GetSoundList("music", string.Empty));
        sc.setDropDown_minusSound(soundEffectDropdown, sn.clipName);
        GameControl.instance.resources.GetAudioClip(sn.clipName);

        soundEffectDropdown.onValueChanged.AddListener(delegate { soundChanged(soundEffectDropdown.value); });

        subtitleText3 = sc.addText();
        subtitleText3.text = "Volume:";

        volumeField = sc.addInputField();
        volumeField.text = sn.volume;
        volumeField.onValueChanged.AddListener(delegate { volumeChanged(volumeField.text); });

        testButton = sc.addButton();
        testButton.transform.GetChild(0).GetComponent<Text>().text = "Test Sound";
        testButton.onClick.AddListener(testSound);



        subtitle_advanceMode = sc.addText();
        subtitle_advanceMode.text = "Advances to next Node:";
        advanceModeDropdown = sc.addDropdown();
        List<string> advStrings = new List<string>();
        for (int i = 0; i < StickerControl_Action.advanceMode_readable.Length; i++)
        {
            advStrings.Add(StickerControl_Action.advanceMode_readable[i]);
        }
        advanceModeDropdown.ClearOptions();
        advanceModeDropdown.AddOptions(advStrings);

        subtitle_advanceModeTime = sc.addText();
        subtitle_advanceModeTime.text = "Time (s):";

        advanceModeTimeField = sc.addInputField();
        advanceModeTimeField.text = sn.advanceTime;
        advanceModeTimeField.onValueChanged.AddListener(delegate { advanceTimeChanged(advanceModeTimeField.text); });





        // The enum name is mapped to its readable label here, but advanceModeChanged casts the
        // dropdown index straight back to the enum. The readable list must therefore follow the
        // enum's order.
        sc.setDropDown(advanceModeDropdown, StickerControl_Action.jsonVsReadable(sn.advanceMode.ToString(), StickerControl_Action.advanceMode_json, StickerControl_Action.advanceMode_readable));
        advanceModeDropdown.onValueChanged.AddListener(delegate { advanceModeChanged(advanceModeDropdown.value); });


        redoDependencies();
    }



    public void actionChanged(int value) {

        // Maps the chosen readable label back to its json string, the reverse of the mapping used
        // in setItUp.
        sn.action = StickerControl_Action.jsonVsReadable(actionDropdown.options[value].text, soundAction_readable, soundAction_json);
        GameControl.instance.sound.stopAllOneShots();
        redoDependencies();

    }

    public void soundChanged(int value) {
        
        // Only the text before divChar is kept. An entry without divChar stays whole, so picking
        // "None" stores "None".
        sn.clipName = soundEffectDropdown.options[value].text.Split(divChar)[0]; //Any extra words after are bogus.
        GameControl.instance.resources.GetAudioClip(sn.clipName);
        // Stopping one-shots ends a test sound that was started with the old settings.
        GameControl.instance.sound.stopAllOneShots();
        redoDependencies();

    }

    public void volumeChanged(string value) {

        sn.volume = value;
        GameControl.instance.sound.stopAllOneShots();
        redoDependencies();

    }

    /// <summary>
    /// Acts as a toggle: a playing one-shot is stopped and nothing starts; otherwise the clip plays
    /// at the volume parsed from the text.
    /// </summary>
    public void testSound() {
        
        bool soundWasPlaying = GameControl.instance.sound.oneShots.isPlaying;
        GameControl.instance.sound.stopAllOneShots();
        if (!soundWasPlaying) {
            //Play the damned sound
            GameControl.instance.sound.playOneShot(sn.clipName, VariableParser.parseToFloat(sn.volume), false, false);
        }

    }


    public void advanceModeChanged(int value) {
        sn.advanceMode = (StateNode.AdvanceMode)value;
        redoDependencies();
    }

    void redoDependencies() {

        bool isBackgroundAction = (sn.action == "play_background");
        bool isNullAction = (sn.action == "stop_background" || sn.action == "stop_loop1");
        bool isLoopAction = (sn.action == "play_loop1" || isBackgroundAction || isNullAction);

        // Background and loop playback hide the advance controls, and the stop actions hide
        // everything below the action dropdown, since they need no clip or volume.
        if (isBackgroundAction) {
            subtitleText2.text = "Background Music:";

            subtitleText2.gameObject.SetActive(true);
            advanceModeDropdown.gameObject.SetActive(false);
            subtitle_advanceMode.gameObject.SetActive(false);
            subtitleText3.gameObject.SetActive(true);
            volumeField.gameObject.SetActive(true);
            soundEffectDropdown.gameObject.SetActive(true);
            testButton.gameObject.SetActive(true);
        } else if (isNullAction) {

            subtitleText2.gameObject.SetActive(false);
            advanceModeDropdown.gameObject.SetActive(false);
            subtitle_advanceMode.gameObject.SetActive(false);
            subtitleText3.gameObject.SetActive(false);
            volumeField.gameObject.SetActive(false);
            soundEffectDropdown.gameObject.SetActive(false);
            testButton.gameObject.SetActive(false);


        } else if (sn.action == "play_loop1") {
            subtitleText2.text = "Sound to Loop:";

            subtitleText2.gameObject.SetActive(true);
            advanceModeDropdown.gameObject.SetActive(false);
            subtitle_advanceMode.gameObject.SetActive(false);
            subtitleText3.gameObject.SetActive(true);
            volumeField.gameObject.SetActive(true);
            soundEffectDropdown.gameObject.SetActive(true);
            testButton.gameObject.SetActive(true);
        } else {
            // play_sound and any unrecognised action show every control, including the advance
            // mode dropdown.
            subtitleText2.text = "Sound Effect:";

            subtitleText2.gameObject.SetActive(true);
            advanceModeDropdown.gameObject.SetActive(true);
            subtitle_advanceMode.gameObject.SetActive(true);

            subtitleText3.gameObject.SetActive(true);
            volumeField.gameObject.SetActive(true);
            soundEffectDropdown.gameObject.SetActive(true);
            testButton.gameObject.SetActive(true);
        }

        // isLoopAction also covers both stop actions, so the time label and field show only for
        // play_sound or an unknown action set to AfterTime.
        subtitle_advanceModeTime.gameObject.SetActive(!isLoopAction && sn.advanceMode == StateNode.AdvanceMode.AfterTime);
        advanceModeTimeField.gameObject.SetActive(!isLoopAction && sn.advanceMode == StateNode.AdvanceMode.AfterTime);

        sc.resetHeight();
    }
	
}

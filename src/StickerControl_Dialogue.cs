/*
 * Fills the shared StickerControl with an editor for a dialogue node: a speaker dropdown built
 * from the scene's object list, a "Speaking" toggle and a dialogue text field. Each control writes
 * into the DialogStateNode. The speaker is stored as the option's text rather than its index, so
 * setItUp finds the saved speaker again by searching the options for sn.owner.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StickerControl_Dialogue : MonoBehaviour
{
	public StickerControl sc;

	DialogStateNode sn;

	Dropdown speakerDropdown;

	Toggle spokenToggle;
	InputField spokenTextField;

	Text subtitleText1;
	Text subtitleText2;

	public void setItUp(DialogStateNode dsn)
	{
		sc = gameObject.GetComponent<StickerControl>();

		sn = dsn;

		sc.titleText.text = "Dialogue";

		subtitleText1 = sc.addText();
		subtitleText1.text = "Speaker:";

		speakerDropdown = sc.addDropdown();
		ScriptorControl.instance.objectList.initObjectList(speakerDropdown);

		// If no option text equals sn.owner, the dropdown keeps its default selection and sn.owner
		// stays unchanged until the user picks one.
		for(int i = 0; i < speakerDropdown.options.Count; ++i)
		{
			if(speakerDropdown.options[i].text == sn.owner)
			{
				speakerDropdown.value = i;
				break;
			}
		}

		speakerDropdown.onValueChanged.AddListener(delegate { speakerChanged(value: speakerDropdown.value); });

		spokenToggle = sc.addToggle();
		spokenToggle.isOn = sn.speaking;
		spokenToggle.transform.Find("Label").GetComponent<Text>().text = "Speaking";
		spokenToggle.onValueChanged.AddListener(delegate { speakingChanged(value: spokenToggle.isOn); });

		subtitleText2 = sc.addText();
		subtitleText2.text = "Dialogue:";

		spokenTextField = sc.addInputField();
		spokenTextField.text = sn.content;

		spokenTextField.onValueChanged.AddListener(delegate { contentChanged(value: spokenTextField.text); });

		redoDependencies();
	}

	public void speakerChanged(int value)
	{
		sn.owner = speakerDropdown.options[value].text;

		redoDependencies();
	}

	public void speakingChanged(bool value)
	{
		sn.speaking = value;

		redoDependencies();
	}

	public void contentChanged(string value)
	{
		// Text edits only update sn.content; no layout refresh follows.
		sn.content = value;
	}

	void redoDependencies()
	{
		// The Speaking toggle is hidden while option 0 is selected.
		spokenToggle.gameObject.SetActive(speakerDropdown.value != 0);
		sc.resetHeight();
	}
}

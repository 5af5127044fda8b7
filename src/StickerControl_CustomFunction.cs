/*
 * Fills the shared StickerControl with an editor for a custom-function node: a name field and a
 * "Takes Focus" toggle. Each control copies its value into the CustomFunctionStateNode on change
 * and then has the sticker recompute its height. setItUp must run before either handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StickerControl_CustomFunction : MonoBehaviour
{
	public StickerControl sc;

	CustomFunctionStateNode sn;

	InputField functionNameField;

	Toggle startsActiveToggle;
	Toggle takesFocusToggle;

	Text subtitleText1;
	Text subtitleText2;

	public void setItUp(CustomFunctionStateNode esn)
	{
		sc = gameObject.GetComponent<StickerControl>();

		sn = esn;

		sc.titleText.text = "Make Function";

		subtitleText1 = sc.addText();
		subtitleText1.text = "Function Name:";
		functionNameField = sc.addInputField();
		functionNameField.text = sn.functionName;
		functionNameField.onValueChanged.AddListener(delegate { nameChanged(value: functionNameField.text); });

		takesFocusToggle = sc.addToggle();
		takesFocusToggle.isOn = sn.takesFocus;
		// The toggle's caption is the Text component on its child named "Label".
		takesFocusToggle.transform.Find("Label").GetComponent<Text>().text = "Takes Focus";
		takesFocusToggle.onValueChanged.AddListener(delegate { takesFocusChanged(value: takesFocusToggle.isOn); });

		redoDependencies();
	}

	public void nameChanged(string value)
	{
		sn.functionName = value;

		redoDependencies();
	}
	
	public void takesFocusChanged(bool value)
	{
		sn.takesFocus = value;

		redoDependencies();
	}

	void redoDependencies()
	{
		sc.resetHeight();
	}
}

/*
 * Resizes an input field as its text changes: the font shrinks from 24 to 12 as the text grows,
 * and the height follows the wrapped line count measured on a separate test Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenResponseControl : MonoBehaviour {
	InputField myIF;
	Text myText;

	public Text testText;

	float previousHeight;
	int minFontSize = 12;
	int maxFontSize = 24;
	// Use this for initialization
	void Start () {
		myIF = gameObject.GetComponent<InputField> ();
		myText = transform.Find ("Text").GetComponent<Text> ();
	}

	public void setHeight() {
		if (myIF == null)
			return;
		string tempString = myIF.text;

		int n = tempString.Split ('\n').Length - 1;
		int len = tempString.Length + n * 80;
		// Each newline counts as 80 characters. Up to 200 weighted characters keep size 24 and
		// 1000 or more give 12; 600 gives temp 0.5 and size 18.
		float temp = (len - 200) / 800f;
		temp = Mathf.Clamp (temp, 0f, 1f);
		temp = 1f - temp;

		int newFontSize = Mathf.RoundToInt ((maxFontSize - minFontSize) * temp + minFontSize);
		myText.fontSize = newFontSize;
		testText.fontSize = newFontSize;
		testText.text = tempString;
		// Forces a layout pass so the test text's line count reflects the new text and font size
		// in this frame.
		Canvas.ForceUpdateCanvases();
		int lines = testText.cachedTextGenerator.lines.Count; 

		if (myIF.lineType == InputField.LineType.SingleLine)
			lines = 1;
		// Example: 3 lines at size 18 give 3*18*1.25+20 = 87.5; the height never goes below 50.
		float newHeight = Mathf.Max (50, lines * newFontSize * 1.25f + 20);
		if (newHeight != previousHeight) {
			previousHeight = newHeight;
			myIF.GetComponent<RectTransform> ().sizeDelta = new Vector2 (myIF.GetComponent<RectTransform> ().sizeDelta.x, newHeight);
		}
	}

	public void field1Changed(string value) {
		setHeight ();
	}
}

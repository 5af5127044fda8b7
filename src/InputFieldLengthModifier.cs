/*
 * Sizes an input field's height to its line count: checkHeight copies the text into a hidden Text
 * and queues this object on the shared StickerManager, and finishHeight later reads that Text's
 * generated lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldLengthModifier : MonoBehaviour {

	public InputField theInputField;
	public StickerControl sc;
	StickerManager sm;
	float previousHeight = 0f;
	public Text shownTextTrick;
	public float minHeight = 24f;


	void Start(){
		if (StickerManager.instance != null) {
			sm = StickerManager.instance;
			previousHeight = theInputField.GetComponent<RectTransform> ().sizeDelta.y;
			checkHeight ();
		}
	}

	public void checkHeight(){
		shownTextTrick.text = theInputField.text;
		if (sm == null) {
			sm = StickerManager.instance;
		}
		sm.inputFieldsToCheck.Add (this);
	}

	public void finishHeight(){
		int linesCount = shownTextTrick.cachedTextGenerator.lines.Count;
		// 3 lines give 3·18+20 = 74; zero lines give 20, raised to minHeight.
		float newHeight = Mathf.Max(minHeight,linesCount*18f+20f);
		// The sticker is told to recheck lines and reset its height only when the height actually
		// changes.
		if (newHeight != previousHeight) {
			previousHeight = newHeight;
			theInputField.GetComponent<RectTransform> ().sizeDelta = new Vector2 (theInputField.GetComponent<RectTransform> ().sizeDelta.x, newHeight);
			sc.changedSomethingCheckLines ();
			sc.resetHeight ();
		}
	}
}

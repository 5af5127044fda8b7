/*
 * After pressedMe the image stops catching raycasts so clicks pass beneath it, and catches them
 * again once 0.3 s have passed without blockingField focused.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputDoubleClick : MonoBehaviour {

	public InputField blockingField;
	float timePerClick = 0.3f;
	float timeSinceClick;
	Image myImage;

	void Start(){
		myImage = gameObject.GetComponent<Image> ();
		myImage.raycastTarget = true;
	}

	public void pressedMe(){
		myImage.raycastTarget = false;
		timeSinceClick = 0f;
	}

	void Update(){
		if (!myImage.raycastTarget) {
			// The timer pauses while the field has focus.
			if (blockingField.isFocused) {
				return;
			}
			timeSinceClick += Time.deltaTime;
			if (timeSinceClick > timePerClick) {
				myImage.raycastTarget = true;
			}
		}
	}


}

/*
 * Drives one on-screen object in a scripted scene: its graphic (a sprite or SVG image, with an
 * optional meter fill), its text and input field, its parent chain, and the timed actions a script
 * can apply to it. Each action method takes an ActionStateNode. When that node's advance mode is
 * WhenCompleted, the method marks it done and not running once the change lands. Zero durations
 * land at once. Other durations land at the end of a coroutine started on GameControl.instance,
 * which eases the value each frame through easeUtility. setAsClickable and setAsNonClickable form
 * a pair that turns the object into a dialogue choice and puts it back. While a choice is shown,
 * the per-frame listener check in Update leaves raycasting alone. Static helpers map action names
 * to enum values and parameter descriptors, and setActionList picks which actions each object type
 * offers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SVGImporter;

public class ObjectControl : MonoBehaviour {
	/// <summary>
	/// The action kinds a script can apply; None is what actionNameToEnum returns for null or
	/// unrecognised names.
	/// </summary>
	public enum Actions {
		None,
		MoveTo,
		MoveBy,
		Flip,
		Visibility,
		RotateTo,
		RotateBy,
		ChangeSize,
		ChangeScaleBy,
		ChangeImage,
		ZOrder,
		ChangeParent,
		TypeText,
		ChangeColor,
		ChangeValue,
		ChangeFont,
		ChangeTextColor
	}

	/// <summary>
	/// Object kinds; setActionList uses this value to decide which Actions the object offers.
	/// </summary>
	public enum ObjectType{
		Object,
		Button, Text, Panel, Character, GameObject, Meter
	}

	/// <summary>
	/// Last angle set through rotateTo, kept signed because localRotation.eulerAngles.z only reads
	/// back in 0 to 360; rotateToCoroutine starts from it while it still matches the transform.
	/// </summary>
	public float myRotation;
	public string myName;
	/// <summary>
	/// The parent is kept by name; setParentList resolves it through findObjectControl, and a name
	/// that finds no object ends the chain.
	/// </summary>
	public string myParentName;
	public int nestLevel;
	/// <summary>
	/// Ancestors, nearest first, not including this object; rebuilt by setParentList and read by
	/// childOfBackground.
	/// </summary>
	public List<ObjectControl> parentList;
	public FurnitureControl myFC;



	//for dealing changes in the animation forms
	public RectTransform myRT;
	/// <summary>
	/// Meter value on a scale where 100 is a full fill; it is divided by 100 for fillAmount, so 75
	/// gives 0.75.
	/// </summary>
	public float myValue;
	public string myFont;
	public float myFontSize;

	//assume that we only have one of these
	public Text myText;
	public Image myImage;
	public Image myMeterImage;
	public InputField myInputField;

	public SVGImage myImageSVG;
	public SVGImage myMeterImageSVG;

	/// <summary>
	/// Set by setAsClickable and cleared by setAsNonClickable; while true, checkForListeners leaves
	/// raycasting alone and clicks are treated as choosing.
	/// </summary>
	private bool choiceShownOnMe = false;
	public DialogBox dialogueBox;
	int choiceNumber;
	string choiceText;
	/// <summary>
	/// True when the object was inactive before being shown as a choice, so setAsNonClickable hides
	/// it again.
	/// </summary>
	bool shouldHideChoice;
	/// <summary>
	/// True when myText's own content was swapped for the choice text and returnTextTo holds the
	/// original.
	/// </summary>
	bool shouldReturnText;
	private Text myTextChoiceTemp;
	/// <summary>
	/// Set on a plain click in clickedInScenarioRunner; nothing in this class resets it.
	/// </summary>
	public bool wasClickedThisFrame;


	/// <summary>
	/// Tracks whether the input field is showing; setInputFieldActive can only set it true when
	/// both the text and the input field exist.
	/// </summary>
	public bool editingText;

	public List<Actions> myActionList;
	public ObjectType myObjectType;

	private string returnTextTo = string.Empty;

	/// <summary>
	/// Shows a dialogue choice on this object: it stores the choice number, text and dialogue box,
	/// makes the object clickable, shows the choice text, turns on the outline and makes sure the
	/// object is active.
	/// </summary>
	public void setAsClickable(int number, string textIs, DialogBox db) {
		choiceNumber = number;
		choiceText = textIs;
		dialogueBox = db;

		// Only the first graphic found, image then SVG then text, is made to receive clicks.
		if (myImage != null) {
			myImage.raycastTarget = true;
		} else if (myImageSVG != null) {
			myImageSVG.raycastTarget = true;
		} else if (myText != null) {
			myText.raycastTarget = true;
		}

		// With a text component the choice text replaces its content in place; otherwise a
		// temporary text child is built from a prefab loaded through Resources.
		if (myText != null) {
			//hopefully this is the text, not a box for it
			shouldReturnText = true;
			returnTextTo = myText.text;
			myText.text = choiceText;
		} else {
			//need a temporary text box put somewhere
			GameObject newTextObject = Instantiate(Resources.Load("Designer_2017/ObjectChoiceText")) as GameObject;
			// The new text is parented under this object's RectTransform and centred on its
			// anchor.
			newTextObject.GetComponent<RectTransform>().SetParent(gameObject.GetComponent<RectTransform>());
			newTextObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			//scale back
			float newX = 1f;
			float newY = 1f;
			// The child's scale takes the sign of this object's scale so a mirrored parent does
			// not mirror the text: a parent x scale of -2 gives a child x of -1, a net positive.
			if (gameObject.transform.localScale.x < 0) {
				newX = -1;
			}
			if (gameObject.transform.localScale.y < 0) {
				newY = -1;
			}
			newTextObject.transform.localScale = new Vector3(newX, newY, 1);

			myTextChoiceTemp = newTextObject.GetComponent<Text>();
			myTextChoiceTemp.text = choiceText;
			// The temporary text ignores clicks so that the object's own graphic receives them.
			myTextChoiceTemp.raycastTarget = false;
		}




		// Assumes an Outline component is present; enabling it highlights the object as a choice.
		GetComponent<Outline>().enabled = true;
		// activeSelf is read before SetActive(true) so the earlier state can be restored later.
		shouldHideChoice = !gameObject.activeSelf;
		gameObject.SetActive(true);
		choiceShownOnMe = true;
	}

	/// <summary>
	/// Undoes setAsClickable and may be called when no choice is shown. It clears raycasting on
	/// every graphic, not only the one that was enabled, and it restores the text only when a
	/// choice had swapped it.
	/// </summary>
	public void setAsNonClickable() {
		if (myImage != null) {
			myImage.raycastTarget = false;
		}
		if (myImageSVG != null) {
			myImageSVG.raycastTarget = false;
		}
		if (myText != null) {
			myText.raycastTarget = false;
		}

		GetComponent<Outline>().enabled = false;
		if (shouldHideChoice) {
			shouldHideChoice = false;
			gameObject.SetActive(false);
		}
		if (choiceShownOnMe && shouldReturnText) {
			myText.text = returnTextTo;
		}
		if (myTextChoiceTemp != null) {
			// The temporary choice text child, if one was made, is destroyed.
			Destroy(myTextChoiceTemp.gameObject);
		}
		choiceShownOnMe = false;
		shouldReturnText = false;
	}

	/// <summary>
	/// Called when input editing ends. Inside a dialogue box the box handles the response;
	/// otherwise, when BookNavigation.instance exists, the typed text is copied to myText and the
	/// field is hidden.
	/// </summary>
	public void endEditInputField() {
		if (dialogueBox != null) {
			dialogueBox.endEditOpenResponse();
		} else if (BookNavigation.instance != null) {
			myText.text = myInputField.text;
			setInputFieldActive(false);
		}
	}

	/// <summary>
	/// Swaps between showing the input field and the plain text. editingText is reset first, so it
	/// ends false when either component is missing.
	/// </summary>
	public void setInputFieldActive(bool isOn) {
		editingText = false;
		if (myText == null || myInputField == null) {
			return;
		}
		editingText = isOn;
		myInputField.gameObject.SetActive(isOn);
		myText.gameObject.SetActive(!isOn);
	}

	/// <summary>
	/// Commits the typed text back to myText and closes the field, but only when the field is
	/// currently open.
	/// </summary>
	public void exitedInputFieldInLayout() {
		if (myText == null || myInputField == null) {
			return;
		}
		if (!myInputField.gameObject.activeSelf) {
			return;
		}
		myText.text = myInputField.text;
		setInputFieldActive(false);
	}

	/// <summary>
	/// Runs every frame from Update and returns early unless the scene control, scene states and
	/// event list all exist. It skips the update while the input field is open or a choice is
	/// shown, and otherwise makes the object clickable only while an active event state node checks
	/// this object.
	/// </summary>
	public void checkForListeners() {
		if (ScriptorSceneControl.instance == null) {
			return;
		}
		if (myInputField != null) {
			if (myInputField.gameObject.activeSelf) {
				return;
			}
		}
		if (choiceShownOnMe) {
			return;
		}
		if (SceneStates.instance == null) {
			return;
		}
		if (SceneStates.instance.eventStateList == null) {
			return;
		}

		bool shouldListen = false;
		// The loop does not stop at a match; one active node targeting this object is enough.
		for (int i = 0; i < SceneStates.instance.eventStateList.Count; i++) {
			EventStateNode esn = SceneStates.instance.eventStateList[i];
			if (esn.isActive) {
				if (esn.objectToCheck == this) {
					shouldListen = true;
				}
			}
		}

		// As in setAsClickable, only the first of image, SVG and text is changed.
		if (myImage != null) {
			myImage.raycastTarget = shouldListen;
		} else if (myImageSVG != null) {
			myImageSVG.raycastTarget = shouldListen;
		} else if (myText != null) {
			myText.raycastTarget = shouldListen;
		}
	}

	/// <summary>
	/// Click handler. With a choice shown, a real choice number is stored as a zero-based index
	/// (choice 1 becomes 0) together with its text, before the dialogue advances. A choice number
	/// of -1 clears the choice and then advances. Without a choice it only records the click.
	/// </summary>
	public void clickedInScenarioRunner() {
		if (choiceShownOnMe) {
			//exit out
			if (choiceNumber != -1) {
				ScriptorSceneControl.instance.choiceChosen = choiceNumber - 1;
				ScriptorSceneControl.instance.choiceChosenText = choiceText;
				dialogueBox.EnableNextButton();
				GameControl.instance.sound.PlayClick();
			} else {
				//no choice made
				setAsNonClickable();
			}
			dialogueBox.Next();
		} else {
			//listen for the next progress command
			wasClickedThisFrame = true;
		}
	}

	// Update is called once per frame
	void Update () {
		checkForListeners();

	}

	/// <summary>
	/// Returns an empty string when there is no text component.
	/// </summary>
	public string getTextWritten() {
		if (myText == null) {
			return string.Empty;
		}
		return myText.text;
	}

	/// <summary>
	/// Colour as hex without a leading '#', taken from the meter fill first, then the meter SVG,
	/// the image and the image SVG, else white. A fully opaque colour gives six digits, e.g. opaque
	/// red gives FF0000; anything else gives eight digits with alpha last.
	/// </summary>
	public string getColor() {
		Color toReturn = Color.white;
		if (myMeterImage != null) {
			toReturn = myMeterImage.color;
		} else if (myMeterImageSVG != null) {
			toReturn = myMeterImageSVG.color;
		} else if (myImage != null) {
			toReturn = myImage.color;
		} else if (myImageSVG != null) {
			toReturn = myImageSVG.color;
		}
		if (toReturn.a == 1) {
			return ColorUtility.ToHtmlStringRGB(toReturn);
		}
		return ColorUtility.ToHtmlStringRGBA(toReturn);
	}

	/// <summary>
	/// Same format as getColor; with no text component it returns 000000.
	/// </summary>
	public string getTextColor() {
		if (myText == null) {
			return "000000";
		}
		if (myText.color.a == 1) {
			return ColorUtility.ToHtmlStringRGB(myText.color);
		}
		return ColorUtility.ToHtmlStringRGBA(myText.color);
	}

	/// <summary>
	/// Zero when there is no text component.
	/// </summary>
	public int getFontSize() {
		if (myText == null) {
			return 0;
		}
		return myText.fontSize;
	}

	/// <summary>
	/// Maps an easing name to a curve over 0 to 1 progress. Unknown names, including the empty
	/// string that changeValue defaults to, fall back to quadratic in-out.
	/// </summary>
	public static float easeUtility(string easeName, float timeVal) {
		if (easeName == "ease_in_out_quad") {
			return Easing.Quadratic.InOut(timeVal);
		} else if (easeName == "linear") {
			return Easing.Linear(timeVal);
		} else if (easeName == "ease_in_cubic") {
			return Easing.Cubic.In(timeVal);
		} else if (easeName == "ease_out_cubic") {
			return Easing.Cubic.Out(timeVal);
		} else if (easeName == "ease_out_elastic") {
			return Easing.Elastic.Out(timeVal);
		} else if (easeName == "ease_out_bounce") {
			return Easing.Bounce.Out(timeVal);
		}
		return Easing.Quadratic.InOut(timeVal);
	}

	/// <summary>
	/// Unlike Vector3.Lerp, percentAlong is not clamped, so easing curves that pass 1, such as
	/// elastic out, carry the result beyond the target before settling.
	/// </summary>
	private Vector3 unboundedLerp3(Vector3 initial, Vector3 final, float percentAlong) {
		initial.x += (final.x - initial.x) * percentAlong;
		initial.y += (final.y - initial.y) * percentAlong;
		initial.z += (final.z - initial.z) * percentAlong;
		return initial;
	}

	/// <summary>
	/// Two-dimensional form of unboundedLerp3, used for size deltas.
	/// </summary>
	private Vector2 unboundedLerp2(Vector2 initial, Vector2 final, float percentAlong) {
		initial.x += (final.x - initial.x) * percentAlong;
		initial.y += (final.y - initial.y) * percentAlong;
		return initial;
	}

	/// <summary>
	/// Negative durations are treated as positive. Zero jumps to (x, y), keeping the current z, and
	/// completes the node at once. Otherwise the move runs on GameControl.instance, so it goes on
	/// while this object is inactive and ends early only through the this == null check.
	/// </summary>
	public void moveTo(float x, float y, float time, string easing, ActionStateNode asn) {
		time = Mathf.Abs(time);
		if (time == 0) {
			transform.localPosition = new Vector3(x, y, transform.localPosition.z);
			if (asn != null) {
				if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
					asn.done = true;
					asn.running = false;
				}
			}
		} else {
			GameControl.instance.StartCoroutine(moveToCoroutine(x, y, time, easing, asn));
		}
	}

	/// <summary>
	/// Moves by adding each frame's change in eased position instead of setting the position, so
	/// other changes to localPosition during the move are kept. Example over 2 s, linear: a 0.5 s
	/// frame taking time from 2 to 1.5 adds 0.25 of (final minus initial).
	/// </summary>
	public IEnumerator moveToCoroutine(float x, float y, float time, string easing, ActionStateNode asn) {
		Vector3 initialPosition = gameObject.transform.localPosition;
		Vector3 finalPosition = new Vector3(x, y, transform.localPosition.z);

		float totalTime = time;
		// Runs until time goes negative, so the last pass has progress clamped to 1 and the summed
		// steps reach the full offset; there is no final snap.
		while (time >= 0) {
			// Unity's overloaded equality makes this true once the object is destroyed, ending the
			// coroutine without touching it.
			if (this == null) {
				yield break;
			}
			float percentAlongOld = Mathf.Clamp(1f - (time / totalTime), 0, 1);
			percentAlongOld = easeUtility(easing, percentAlongOld);
			
			time -= Time.deltaTime;
			float percentAlong = Mathf.Clamp(1f - (time / totalTime), 0, 1);
			percentAlong = easeUtility(easing, percentAlong);
			transform.localPosition += (unboundedLerp3(initialPosition, finalPosition, percentAlong) 
				- unboundedLerp3(initialPosition, finalPosition, percentAlongOld));
			//needed to be yielded here if it's in a coroutine
			yield return null;
		}
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Scales from the current size read from myFC: size (100, 50) with factors 2 and 0.5 becomes
	/// changeSize(200, 25, ...). Factors of 1, the defaults in getActionVariables, leave the size
	/// as it is.
	/// </summary>
	public void changeScaleBy(float xDiff, float yDiff, float time, string easing, ActionStateNode asn) {
		changeSize(xDiff * myFC.getSizeDelta().x, yDiff * myFC.getSizeDelta().y, time, easing, asn);
	}

	/// <summary>
	/// Size goes through FurnitureControl.setSizeDelta rather than the RectTransform. Negative
	/// durations become positive, zero applies the size at once, and otherwise a coroutine on
	/// GameControl.instance animates it.
	/// </summary>
	public void changeSize(float x, float y, float time, string easing, ActionStateNode asn) {
		time = Mathf.Abs(time);
		if (time == 0) {
			gameObject.GetComponent<FurnitureControl>().setSizeDelta(x, y);
			if (asn != null) {
				if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
					asn.done = true;
					asn.running = false;
				}
			}
		}else{
			GameControl.instance.StartCoroutine(changeSizeCoroutine(x, y, time, easing, asn));
		}
	}

	public IEnumerator changeSizeCoroutine(float x, float y, float time, string easing, ActionStateNode asn) {
		// The start size is read when the coroutine first runs, so it eases from whatever size is
		// current at that moment.
		Vector2 initialScale = gameObject.GetComponent<FurnitureControl>().getSizeDelta();
		Vector2 finalScale = new Vector2(x, y);
		float totalTime = time;

		while (time > 0) {
			if (this == null) {
				yield break;
			}
			time -= Time.deltaTime;
			float percentAlong = Mathf.Clamp(1f - (time / totalTime), 0, 1);
			percentAlong = easeUtility(easing, percentAlong);
			gameObject.GetComponent<FurnitureControl>().setSizeDelta(unboundedLerp2(initialScale, finalScale, percentAlong));
			//needed to be yielded here if it's in a coroutine
			yield return null;
		}
		//ensure that the final size is accurate
		gameObject.GetComponent<FurnitureControl>().setSizeDelta(finalScale);

		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Rotates about z only. Negative durations become positive, and zero sets the angle at once
	/// and stores it in myRotation.
	/// </summary>
	public void rotateTo(float a, float time, string easing, ActionStateNode asn) {

		time = Mathf.Abs(time);
		if (time == 0) {
			myRotation = a;
			transform.localRotation = Quaternion.Euler(new Vector3(0, 0, myRotation));
			if (asn != null) {
				if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
					asn.done = true;
					asn.running = false;
				}
			}
		} else {
			GameControl.instance.StartCoroutine(rotateToCoroutine(a, time, easing, asn));
		}
	}

	public IEnumerator rotateToCoroutine(float a, float time, string easing, ActionStateNode asn) {
		// eulerAngles.z comes back in 0 to 360, so a current angle of -30 would read as 330; while the
		// transform still holds the last angle set, that angle is the start. RotateBy's target is
		// already the 0 to 360 reading plus its angle, so it starts from that reading.
		float initialAngle = gameObject.transform.localRotation.eulerAngles.z;
		if ((asn == null || asn.actionEnum != Actions.RotateBy) && Mathf.Abs(Quaternion.Euler(0, 0, myRotation).eulerAngles.z - initialAngle) < 0.01f) {
			initialAngle = myRotation;
		}
		float finalAngle = a;
		float totalTime = time;

		while (time > 0) {
			if (this == null) {
				yield break;
			}
			time -= Time.deltaTime;
			float percentAlong = Mathf.Clamp(1f - (time / totalTime), 0, 1);
			percentAlong = easeUtility(easing, percentAlong);
			// A plain linear blend of angles with no wrapping, so going from 350 to 10 turns back
			// through 340 degrees rather than forward through 20.
			myRotation = percentAlong * (finalAngle - initialAngle) + initialAngle;
			transform.localRotation = Quaternion.Euler(new Vector3(0, 0, myRotation));
			//needed to be yielded here if it's in a coroutine
			yield return null;
		}
		//ensure that the final angle is accurate
		myRotation = finalAngle;
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, myRotation));
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Name of the current sprite, else of the SVG asset, else an empty string.
	/// </summary>
	public string getImage() {
		if (myImage != null) {
			if (myImage.sprite != null) {
				return myImage.sprite.name;
			}
		}
		if (myImageSVG != null) {
			if (myImageSVG.vectorGraphics != null) {
				return myImageSVG.vectorGraphics.name;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Looks the name up as both an SVG and a sprite, and an SVG wins if both exist. Switching
	/// kinds replaces the Image with an SVGImage or back, carries over the colour and raycast
	/// setting, and rebuilds the meter graphic on the meter's own GameObject. A null name changes
	/// nothing but still completes the node.
	/// </summary>
	public void changeImage(string newImage, ActionStateNode asn) {
		if (newImage != null) {
			SVGAsset toSVG = GameControl.instance.resources.GetSVG(newImage);
			Sprite toSprite = GameControl.instance.resources.GetSprite(newImage);
			if (toSVG != null) {
				//this is an SVG

				GameObject meterLocation = null;
				Color toColor = Color.white;
				Color toMeterColor = Color.black;
				bool wasRaycast = false;

				//erase sprite if needed
				if (myImage != null) {
					toColor = myImage.color;
					wasRaycast = myImage.raycastTarget;
					// DestroyImmediate removes the component now; Destroy would wait until the end
					// of the frame, and Unity does not allow a second graphic component on the
					// same GameObject meanwhile.
					DestroyImmediate(myImage);
				}
				if (myMeterImage != null) {
					toMeterColor = myMeterImage.color;
					meterLocation = myMeterImage.gameObject;
					DestroyImmediate(myMeterImage);
				}

				//add svg if needed
				if (myImageSVG == null) {
					myImageSVG = gameObject.AddComponent<SVGImage>();
					myImageSVG.color = toColor;
					myImageSVG.raycastTarget = wasRaycast;
				}

				myImageSVG.vectorGraphics = toSVG;
				// A meter SVG is created only where a meter Image was just removed.
				if (myMeterImageSVG == null && meterLocation != null) {
					myMeterImageSVG = meterLocation.AddComponent<SVGImage>();
					myMeterImageSVG.color = toMeterColor;
				}

				if (myMeterImageSVG != null) {
					myMeterImageSVG.vectorGraphics = toSVG;
				}

			} else if (toSprite != null) {
				//this is a sprite

				GameObject meterLocation = null;
				Color toColor = Color.white;
				Color toMeterColor = Color.black;
				bool wasRaycast = false;
				//erase svg if needed
				if (myImageSVG != null) {
					toColor = myImageSVG.color;
					wasRaycast = myImageSVG.raycastTarget;
					DestroyImmediate(myImageSVG);
				}
				if (myMeterImageSVG != null) {
					toMeterColor = myMeterImageSVG.color;
					meterLocation = myMeterImageSVG.gameObject;
					DestroyImmediate(myMeterImageSVG);
				}

				//add sprite if needed
				if (myImage == null) {
					myImage = gameObject.AddComponent<Image>();
					myImage.color = toColor;
					myImage.raycastTarget = wasRaycast;
				}

				myImage.sprite = toSprite;
				if (myMeterImage == null && meterLocation != null) {
					myMeterImage = meterLocation.AddComponent<Image>();
					myMeterImage.color = toMeterColor;
				}

				if (myMeterImage != null) {
					myMeterImage.sprite = toSprite;
				}

			} else {
				//could not find either, clear the images
				if (myImage != null) {
					// The components are kept, but what they show is blanked.
					myImage.sprite = null;
				}
				if (myMeterImage != null) {
					myMeterImage.sprite = null;
				}
				if (myImageSVG != null) {
					myImageSVG.vectorGraphics = null;
				}
				if (myMeterImageSVG != null) {
					myMeterImageSVG.vectorGraphics = null;
				}
			}
		}
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Hiding deactivates the whole GameObject, which also stops Update and with it
	/// checkForListeners.
	/// </summary>
	public void changeVisibility(bool isHidden, ActionStateNode asn) {
		gameObject.SetActive(!isHidden);
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Only move_to_front and move_to_back are recognised; any other value just completes the node.
	/// </summary>
	public void changeZOrder(string moveToWhere, ActionStateNode asn) {
		if (moveToWhere == "move_to_front") {
			//change to front
			SceneSaveLoad.instance.moveObjectToFront(this);
		} else if (moveToWhere =="move_to_back") {
			//change to back
			SceneSaveLoad.instance.moveObjectToBack(this);
		}
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Flips by negating the size delta through FurnitureControl: (100, 50) flipped horizontally
	/// becomes (-100, 50), and a second flip restores it.
	/// </summary>
	public void flip(bool horizontal, bool vertical, ActionStateNode asn = null) {
		Vector2 sizeDelta = gameObject.GetComponent<FurnitureControl>().getSizeDelta();
		if (horizontal) {
			//flip needed
			sizeDelta.x *= -1;
		}
		if (vertical) {
			//flip needed
			sizeDelta.y *= -1;
		}
		gameObject.GetComponent<FurnitureControl>().setSizeDelta(sizeDelta);
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Backgrounds are never reparented. An object with no background among its ancestors may not
	/// be put under a background, or under an object that has one, unless a Shift key is held. If
	/// newParent names one of this object's children, it returns before anything changes. Otherwise
	/// it stores the name, rebuilds the parent lists of this object and its children, rearranges z
	/// order and, when a book exists, refreshes its contents list.
	/// </summary>
	public void changeParent(string newParent, ActionStateNode asn) {
		if (BookNavigation.isThisABackground(this)) {
			if (asn != null) {
				asn.done = true;
				asn.running = false;
			}
			return;
		}
		ObjectControl possibleOC = SceneSaveLoadInstance.instance.findObjectControl(newParent);
		// childOfBackground reads parentList, so this check uses the chain built before this
		// change.
		if (!childOfBackground()) {
			if (possibleOC != null) {
				if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)) {
					if (BookNavigation.isThisABackground(possibleOC) || possibleOC.childOfBackground()) {
						if (asn != null) {
							asn.done = true;
							asn.running = false;
						}
						return;
					}
				}
			}
		}
		List<ObjectControl> pList = SceneSaveLoadInstance.instance.getChildList(this);
		for (int i = 0; i < pList.Count; i++) {
			if (pList[i].name == newParent) {
				//can't make this. It would make infinite parent loops
				//for that matter, can't make parents of yourself
				return;
			}
		}

		myParentName = newParent;
		setParentList(true);
		SceneSaveLoadInstance.instance.arrangeGOZ();

		if (SceneSaveLoadInstance.instance.book != null) {
			SceneSaveLoadInstance.instance.book.UpdateSceneContentsList();
		}

		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Walks up by myParentName, adding each object, until no object is found or one repeats, then
	/// drops this object from the front. Example: C under B under A gives [C, B, A], which is
	/// stored as [B, A]. If A's parent were C, the repeat would stop the walk.
	/// </summary>
	public void setParentList(bool forChildrenToo) {
		parentList = new List<ObjectControl>();
		ObjectControl upOne = this;
		while (upOne != null) {
			parentList.Add(upOne);
			upOne = SceneSaveLoadInstance.instance.findObjectControl(upOne.myParentName);
			//clear infinite loops of parenting, parent self to be parent
			if (parentList.Contains(upOne)) {
				upOne = null;
			}
		}
		//get rid of the first one, which represents self as first parent
		parentList.RemoveAt(0);

		// Children are refreshed with false, so each rebuilds only its own list and the update
		// goes no deeper.
		if (forChildrenToo) {
			//update all children too
			List<ObjectControl> childList = SceneSaveLoadInstance.instance.getChildList(this);
			for (int i = 0; i < childList.Count; i++) {
				childList[i].setParentList(false);
			}
		}
	}

	/// <summary>
	/// True when any ancestor in parentList is a background. parentList must already be built and
	/// is only as current as the last setParentList call.
	/// </summary>
	public bool childOfBackground() {
		for (int i = 0; i < parentList.Count; i++) {
			if (BookNavigation.isThisABackground(parentList[i])) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Depth first: children are destroyed and removed from sceneObjects before this object.
	/// Object.Destroy is deferred, so the GameObject still exists until the end of the frame.
	/// </summary>
	public void destroyThis(bool forChildrenToo = true) {
		if (forChildrenToo) {
			//destroy all children too
			List<ObjectControl> childList = SceneSaveLoadInstance.instance.getChildList(this);
			for (int i = 0; i < childList.Count; i++) {
				childList[i].destroyThis(true);
			}
		}
		//remove from scene list
		if (SceneSaveLoadInstance.instance.sceneObjects.Contains(this)) {
			SceneSaveLoadInstance.instance.sceneObjects.Remove(this);
		}
		//remove object itself
		Object.Destroy(gameObject);

	}

	/// <summary>
	/// Negative speeds become positive. A speed of zero writes the text at once to both the text
	/// and the input field. Otherwise typing runs as a coroutine on GameControl.instance.
	/// </summary>
	public void typeText(string newText, float lettersPerSecond, ActionStateNode asn = null) {
		lettersPerSecond = Mathf.Abs(lettersPerSecond);
		if (lettersPerSecond == 0 || newText == null) {
			if (newText != null) {
				if (myText != null) {
					myText.text = newText;
				}
				if (myInputField != null) {
					myInputField.text = newText;
				}
			}
			if (asn != null) {
				if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
					asn.done = true;
					asn.running = false;
				}
			}
		}else{
			GameControl.instance.StartCoroutine(typeTextCoroutine(newText, lettersPerSecond, asn));
		}
	}

	public IEnumerator typeTextCoroutine(string newText, float lettersPerSecond, ActionStateNode asn) {
		// typeText sends a null newText (the action's default text) to the zero-speed path instead.
		int totalLetters = newText.Length;
		float lettersNow = 0;
		//while typing is still going on
		while (Mathf.FloorToInt(lettersNow) < totalLetters) {
			lettersNow += Time.deltaTime * lettersPerSecond;
			//cut off characters as doled out by the time and the letters per second
			int nowLength = Mathf.Min(totalLetters, Mathf.FloorToInt(lettersNow));
			string toWriteString = newText.Substring(0, nowLength);
			//for tags in the partial string
			if (totalLetters > nowLength) {
				// Only partial strings go through cleanTextString, together with the untyped
				// remainder.
				toWriteString = DialogBox.cleanTextString(toWriteString, newText.Substring(nowLength));
			}
			//write the string
			myText.text = toWriteString;
			if (myInputField != null) {
				myInputField.text = toWriteString;
			}
			yield return null;
			// Checked after the yield, because the object may have been destroyed during the frame
			// in between.
			if (this == null) {
				yield break;
			}
		}

		//for tags after all typing has ended
		myText.text = newText;
		if (myInputField != null) {
			myInputField.text = newText;
		}
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Normalises a hex colour to '#' plus six or eight digits. A leading '#' is dropped and three-
	/// or four-digit shorthand doubles each digit. Any other length, or an empty string, gives
	/// #000000. The digits themselves are not checked.
	/// </summary>
	public static string cleanHexString(string incoming) {
		if (incoming.Length == 0) {
			return "#000000";
		}
		if (incoming[0] == '#') {
			incoming = incoming.Remove(0, 1);
		}
		if (incoming.Length == 3) {
			// Inserts run from the end so earlier indexes stay valid: f0a becomes f0aa, then
			// f00aa, then ff00aa.
			incoming = incoming.Insert(3, incoming[2] + string.Empty);
			incoming = incoming.Insert(2, incoming[1] + string.Empty);
			incoming = incoming.Insert(1, incoming[0] + string.Empty);
		} else if (incoming.Length == 4) {
			incoming = incoming.Insert(4, incoming[3] + string.Empty);
			incoming = incoming.Insert(3, incoming[2] + string.Empty);
			incoming = incoming.Insert(2, incoming[1] + string.Empty);
			incoming = incoming.Insert(1, incoming[0] + string.Empty);
		}

		if (incoming.Length != 6 && incoming.Length != 8) {
			return "#000000";
		}

		return "#" + incoming;
	}

	/// <summary>
	/// A null colour means white. Text objects are always set to fully transparent white (fff0
	/// becomes #ffffff00), whatever was asked. With a meter, the colour goes to the meter fill and
	/// the base graphic is set to black.
	/// </summary>
	public void changeColor(string toColor, ActionStateNode asn = null) {
		if (toColor == null) {
			//default is white
			toColor = "fff";
		}
		if (myObjectType == ObjectType.Text) {
			//outer changes should never be made to text colors, alpha = 0
			toColor = "fff0";
		}
		toColor = cleanHexString(toColor);
		Color colorNow = Color.white;
		ColorUtility.TryParseHtmlString(toColor,out colorNow);
		if (myImage != null) {
			myImage.color = colorNow;
			if (myMeterImage != null) {
				myMeterImage.color = colorNow;
				//set the absolute back
				myImage.color = Color.black;
			}
		}
		if (myImageSVG != null) {
			myImageSVG.color = colorNow;
			if (myMeterImageSVG != null) {
				myMeterImageSVG.color = colorNow;
				//set the absolute back
				myImageSVG.color = Color.black;
			}
		}
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Acts only when a text component exists. A null colour means black, and the same colour also
	/// goes to the input field's text component.
	/// </summary>
	public void changeTextColor(string toColor, ActionStateNode asn = null) {
		if (myText != null) {
			if (toColor == null) {
				//default is black
				toColor = "000";
			}
			toColor = cleanHexString(toColor);
			Color colorNow = Color.black;
			ColorUtility.TryParseHtmlString(toColor,out colorNow);
			myText.color = colorNow;
			if (myInputField != null) {
				myInputField.textComponent.color = colorNow;
			}
		}
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Sets only the font size, on the text and on the input field's text component.
	/// </summary>
	public void changeFont(int fontSize, ActionStateNode asn = null) {
		if (myText != null) {
			myText.fontSize = fontSize;
		}
		if (myInputField != null) {
			myInputField.textComponent.fontSize = fontSize;
		}
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Zero time sets the value and the meter fill at once. Time is not made positive here, so a
	/// negative time starts the coroutine, whose loop never runs; it then jumps straight to the
	/// final value.
	/// </summary>
	public void changeValue(float newValue, float time, string easing = "", ActionStateNode asn = null) {
		if (time == 0) {
			myValue = newValue;
			if (myMeterImage != null) {
				// Only the sprite meter's fillAmount is driven; a value of 50 gives a half fill.
				myMeterImage.fillAmount = newValue / 100f;
			}
			if (asn != null) {
				if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
					asn.done = true;
					asn.running = false;
				}
			}
		} else {
			GameControl.instance.StartCoroutine(changeValueCoroutine(newValue, time, easing, asn));
		}
	}

	/// <summary>
	/// Eases from the value held when the coroutine starts to newValue, updating the fill each
	/// frame, then sets the exact final value.
	/// </summary>
	public IEnumerator changeValueCoroutine(float newValue, float time, string easing, ActionStateNode asn) {
		float initialValue = myValue;
		float finalValue = newValue;
		float totalTime = time;

		while (time > 0) {
			if (this == null) {
				yield break;
			}
			time -= Time.deltaTime;
			float percentAlong = Mathf.Clamp(1f - (time / totalTime), 0, 1);
			percentAlong = easeUtility(easing, percentAlong);
			myValue = percentAlong * (finalValue - initialValue) + initialValue;
			if (myMeterImage != null) {
				myMeterImage.fillAmount = myValue / 100f;
			}
			//needed to be yielded here if it's in a coroutine
			yield return null;
		}
		//ensure that the final value is accurate
		myValue = finalValue;
		if (myMeterImage != null) {
			myMeterImage.fillAmount = myValue / 100f;
		}
		if (asn != null) {
			if (asn.advanceMode == StateNode.AdvanceMode.WhenCompleted) {
				asn.done = true;
				asn.running = false;
			}
		}
	}

	/// <summary>
	/// Stores the type before rebuilding, since setActionList reads myObjectType.
	/// </summary>
	public void setActionList(ObjectType theOT) {
		myObjectType = theOT;
		setActionList();
	}

	/// <summary>
	/// Every type gets the eight move, flip, visibility, rotate and size actions first, and ZOrder
	/// and ChangeParent last. Text, Button and Meter add the text actions; Panel, Button and Meter
	/// add ChangeColor; Meter adds ChangeValue; Object, Button, Panel and Character add
	/// ChangeImage. So a Meter gets no ChangeImage, and GameObject gets only the base set.
	/// </summary>
	public void setActionList() {
		myActionList = new List<Actions>();
		myActionList.Add(Actions.MoveTo);
		myActionList.Add(Actions.MoveBy);
		myActionList.Add(Actions.Flip);
		myActionList.Add(Actions.Visibility);
		myActionList.Add(Actions.RotateTo);
		myActionList.Add(Actions.RotateBy);
		myActionList.Add(Actions.ChangeSize);
		myActionList.Add(Actions.ChangeScaleBy);
		//text ones!
		if (myObjectType == ObjectType.Text || myObjectType == ObjectType.Button || myObjectType == ObjectType.Meter) {
			myActionList.Add(Actions.TypeText);
			myActionList.Add(Actions.ChangeFont);
			myActionList.Add(Actions.ChangeTextColor);
		}
		//for panel color and maybe for image colors too?
		if (myObjectType == ObjectType.Panel || myObjectType == ObjectType.Button || myObjectType == ObjectType.Meter) {
			myActionList.Add(Actions.ChangeColor);
		}
		//for meter colors
		if (myObjectType == ObjectType.Meter) {
			myActionList.Add(Actions.ChangeValue);
		}
		if (myObjectType == ObjectType.Object || myObjectType == ObjectType.Button || myObjectType == ObjectType.Panel || myObjectType == ObjectType.Character) {
			//all objects except text ones have image changes
			myActionList.Add(Actions.ChangeImage);
		}
		myActionList.Add(Actions.ZOrder);
		myActionList.Add(Actions.ChangeParent);
	}

	/// <summary>
	/// Builds the parameter descriptors for one action, each with an internal name, a label, a type
	/// and, for some, a default. Durations default to 2, scale factors to 1 and typing speed to 10;
	/// None gets an empty list.
	/// </summary>
	public static List<VariableAtom> getActionVariables(Actions thisAction) {
		List<VariableAtom> toReturn = new List<VariableAtom>();
		VariableAtom temp;
		//the link between action text shown and behind the scenes variables is here
		if (thisAction == Actions.MoveTo) {
			temp = new VariableAtom();
			temp.name = "x-position";
			temp.readableName = "X-Position";
			temp.type = VarType.Float;
			temp.floatVal_initial = 0;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "y-position";
			temp.readableName = "Y-Position";
			temp.type = VarType.Float;
			temp.floatVal_initial = 0;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "time";
			temp.readableName = "Duration";
			temp.type = VarType.Float;
			temp.floatVal_initial = 2;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "easing";
			temp.readableName = "Type of Motion";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.MoveBy) {
			temp = new VariableAtom();
			temp.name = "x-difference";
			temp.readableName = "X-Change";
			temp.type = VarType.Float;
			temp.floatVal_initial = 0;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "y-difference";
			temp.readableName = "Y-Change";
			temp.type = VarType.Float;
			temp.floatVal_initial = 0;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "time";
			temp.readableName = "Duration";
			temp.type = VarType.Float;
			temp.floatVal_initial = 2;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "easing";
			temp.readableName = "Type of Motion";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.ChangeSize) {
			temp = new VariableAtom();
			temp.name = "width";
			temp.readableName = "Width";
			temp.type = VarType.Float;
			temp.floatVal_initial = 0;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "height";
			temp.readableName = "Height";
			temp.type = VarType.Float;
			temp.floatVal_initial = 0;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "time";
			temp.readableName = "Duration";
			temp.type = VarType.Float;
			temp.floatVal_initial = 2;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "easing";
			temp.readableName = "Type of Motion";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.ChangeScaleBy) {
			temp = new VariableAtom();
			temp.name = "widthchange";
			temp.readableName = "Width mult by";
			temp.type = VarType.Float;
			temp.floatVal_initial = 1;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "heightchange";
			temp.readableName = "Height mult by";
			temp.type = VarType.Float;
			temp.floatVal_initial = 1;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "time";
			temp.readableName = "Duration";
			temp.type = VarType.Float;
			temp.floatVal_initial = 2;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "easing";
			temp.readableName = "Type of Motion";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.RotateTo) {
			temp = new VariableAtom();
			temp.name = "angle";
			temp.readableName = "Angle (Degrees)";
			temp.type = VarType.Float;
			temp.floatVal_initial = 0;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "time";
			temp.readableName = "Duration";
			temp.type = VarType.Float;
			temp.floatVal_initial = 2;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "easing";
			temp.readableName = "Type of Motion";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.RotateBy) {
			temp = new VariableAtom();
			temp.name = "angle";
			temp.readableName = "Angle Change (Degrees)";
			temp.type = VarType.Float;
			temp.floatVal_initial = 0;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "time";
			temp.readableName = "Duration";
			temp.type = VarType.Float;
			temp.floatVal_initial = 2;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "easing";
			temp.readableName = "Type of Motion";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.ChangeImage) {
			temp = new VariableAtom();
			temp.name = "image-name";
			temp.readableName = "Image Name";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.Visibility) {
			temp = new VariableAtom();
			temp.name = "hidden";
			temp.readableName = "Hidden";
			temp.type = VarType.Boolean;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.ZOrder) {
			temp = new VariableAtom();
			temp.name = "z-order";
			temp.readableName = "Front-to-Back Order";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.Flip) {
			temp = new VariableAtom();
			temp.name = "horizontal";
			temp.readableName = "Horizontally";
			temp.type = VarType.Boolean;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "vertical";
			temp.readableName = "Vertically";
			temp.type = VarType.Boolean;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.ChangeParent) {
			temp = new VariableAtom();
			temp.name = "parent-name";
			temp.readableName = "Name of Parent Object";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.TypeText) {
			temp = new VariableAtom();
			temp.name = "text";
			temp.readableName = "Text";
			temp.type = VarType.String;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "type-speed";
			temp.readableName = "Letters per Second";
			temp.type = VarType.Float;
			temp.floatVal_initial = 10;
			toReturn.Add(temp);
		}
		// The default already has the form cleanHexString returns.
		if (thisAction == Actions.ChangeTextColor) {
			temp = new VariableAtom();
			temp.name = "text-color";
			temp.readableName = "Text Color";
			temp.type = VarType.String;
			temp.stringVal_initial = "#000000";
			toReturn.Add(temp);
		}
		// The value is typed as a string with default 0, unlike the float parameters elsewhere.
		if (thisAction == Actions.ChangeValue) {
			temp = new VariableAtom();
			temp.name = "value";
			temp.readableName = "New Value";
			temp.type = VarType.String;
			temp.stringVal_initial = "0";
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "time";
			temp.readableName = "Time";
			temp.type = VarType.Float;
			temp.floatVal_initial = 2;
			toReturn.Add(temp);
			temp = new VariableAtom();
			temp.name = "easing";
			temp.readableName = "Type of Motion";
			temp.type = VarType.String;
			toReturn.Add(temp);
		}
		if (thisAction == Actions.ChangeColor) {
			temp = new VariableAtom();
			temp.name = "color";
			temp.readableName = "Color";
			temp.type = VarType.String;
			temp.stringVal_initial = "ffffff";
			toReturn.Add(temp);
		}
		if (thisAction == Actions.ChangeFont) {
			temp = new VariableAtom();
			temp.name = "font-size";
			temp.readableName = "Font Size";
			temp.type = VarType.Float;
			temp.floatVal_initial = 20;
			toReturn.Add(temp);
		}
		return toReturn;
	}

	/// <summary>
	/// Case-insensitive through ToLower, so MoveTo and moveto both give MoveTo; null or an
	/// unrecognised name gives None.
	/// </summary>
	public static Actions actionNameToEnum(string incoming) {
		if (incoming == null) {
			return Actions.None;
		}
		incoming = incoming.ToLower();
		if (incoming == "moveto") {
			return Actions.MoveTo;
		} else if (incoming == "moveby") {
			return Actions.MoveBy;
		} else if (incoming == "changesize") {
			return Actions.ChangeSize;
		} else if (incoming == "changescaleby") {
			return Actions.ChangeScaleBy;
		} else if (incoming == "changeimage") {
			return Actions.ChangeImage;
		} else if (incoming == "rotateto") {
			return Actions.RotateTo;
		} else if (incoming == "rotateby") {
			return Actions.RotateBy;
		} else if (incoming == "visibility") {
			return Actions.Visibility;
		} else if (incoming == "zorder") {
			return Actions.ZOrder;
		} else if (incoming == "flip") {
			return Actions.Flip;
		} else if (incoming == "changeparent") {
			return Actions.ChangeParent;
		} else if (incoming == "changecolor") {
			return Actions.ChangeColor;
		} else if (incoming == "typetext") {
			return Actions.TypeText;
		} else if (incoming == "changevalue") {
			return Actions.ChangeValue;
		} else if (incoming == "changefont") {
			return Actions.ChangeFont;
		} else if (incoming == "changetextcolor") {
			return Actions.ChangeTextColor;
		}
		return Actions.None;
	}
}

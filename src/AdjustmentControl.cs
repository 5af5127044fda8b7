/*
 * Keeps a list of selected FurnitureControl objects and fits an adjustment frame with corner, side
 * and rotation handles around them. Clicks arrive through setObjectActive, which replaces the
 * selection or, with Shift held, toggles one object in it. Handle presses are passed on only when
 * a single object is selected. Each frame, Update calls manualUpdate on every selected object and
 * turns held arrow keys into nudges, and LateUpdate then fits the frame to the selection.
 * zoomChanged scales the handles against the scene zoom.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class AdjustmentControl : MonoBehaviour {

	public RectTransform sceneHolder;

	public RectTransform myRT;

	public RectTransform[] cornerList;

	public RectTransform[] sideList;

	public RectTransform[] rotateList;

	public RectTransform[] lineList;

	public BookNavigation bookNavigation;

	public FurnitureControl currentTarget;

	public List<FurnitureControl> currentTargetList = new List<FurnitureControl>();

	/// <summary>
	/// With Shift held, a non-null object is removed if already selected and added otherwise;
	/// without Shift it replaces the whole selection; null clears it.
	/// </summary>
	public void setObjectActive(FurnitureControl theFC) {
		if (theFC != null && (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))) {
			stopAnyInputFields();
			if (currentTargetList.Contains(theFC)) {
				currentTargetList.Remove(theFC);
			} else {
				addObjectActive(theFC);
			}
		} else if (theFC != null) {
			clearObjectsActive();
			addObjectActive(theFC);
		} else {
			clearObjectsActive();
		}

		bookNavigation.makeChosenObjectRedInLayerList();
	}


	public void clearObjectsActive() {
		stopAnyInputFields();
		currentTargetList.Clear();
	}

	public void addObjectActive(FurnitureControl theFC) {
		currentTargetList.Add(theFC);
		showUI();
		bookNavigation.makeChosenObjectRedInLayerList();
	}

	public void possiblySetObjectActive(FurnitureControl theFC) {
		if (currentTargetList.Contains(theFC)) {
			return;
		}
		setObjectActive(theFC);
	}

	/// <summary>
	/// Calls exitedInputFieldInLayout on every object in
	/// SceneSaveLoadInstance.instance.sceneObjects, so any layout field being edited is closed
	/// before the selection changes.
	/// </summary>
	public void stopAnyInputFields() {
		for (int i = 0, l = SceneSaveLoadInstance.instance.sceneObjects.Count; i < l; i++) {
			SceneSaveLoadInstance.instance.sceneObjects[i].exitedInputFieldInLayout();
		}
	}

	/// <summary>
	/// Only acts when exactly one object is selected and its GameObject is active; with several
	/// selected, corner, side and rotation handles do nothing.
	/// </summary>
	public void hitCorner(Transform thisCorner) {
		if (currentTargetList.Count == 1 && currentTargetList[0].gameObject.activeSelf) {
			currentTargetList[0].hitCorner(thisCorner);
		}
	}

	public void hitSide(Transform thisSide) {
		if (currentTargetList.Count == 1 && currentTargetList[0].gameObject.activeSelf) {
			currentTargetList[0].hitSide(thisSide);
		}
	}

	public void clickedMain() {
	}

	public void hitMain() {
	}

	public void hitRotation() {
		if (currentTargetList.Count == 1 && currentTargetList[0].gameObject.activeSelf) {
			currentTargetList[0].hitRotation();
		}
	}

	void Start() {
		zoomChanged();
	}

	public void zoomChanged() {
		// Uses the inverse of the scene zoom so handles keep a steady on-screen size; at a
		// sceneHolder scale of 2, useScale is 0.5 and a handle drawn at 0.5 shows at 1 after
		// zooming. A scale x of 0 would divide by zero.
		Vector3 useScale = 1.0f/sceneHolder.localScale.x * Vector3.one;

		for (int i = 0; i < cornerList.Length; i++) {
			cornerList[i].localScale = useScale;
		}

		for (int i = 0; i < sideList.Length; i++) {
			sideList[i].localScale = useScale;
		}

		for (int i = 0; i < rotateList.Length; i++) {
			rotateList[i].localScale = useScale;
		}


		// Requires at least four lines: the first two take the scaled value as their height, the
		// last two as their width.
		lineList[0].sizeDelta = new Vector2(lineList[0].sizeDelta.x, useScale.x);
		lineList[1].sizeDelta = new Vector2(lineList[1].sizeDelta.x, useScale.x);
		lineList[2].sizeDelta = new Vector2(useScale.x, lineList[2].sizeDelta.y);
		lineList[3].sizeDelta = new Vector2(useScale.x, lineList[3].sizeDelta.y);
	}
	
	private float timeLeftDown;
	private float timeRightDown;
	private float timeUpDown;
	private float timeDownDown;
	void Update() {
		for (int i = 0; i < currentTargetList.Count; i++) {
			// Runs before the typing check, so selected objects are updated even while an input
			// field has focus.
			currentTargetList[i].manualUpdate();
		}

		bool userIsTypingInInputField = bookNavigation.eventSystem.currentSelectedGameObject != null && bookNavigation.eventSystem.currentSelectedGameObject.GetComponent<InputField>() != null;
		// Keeps arrow keys from moving objects while the user types, and skips all work when
		// nothing is selected.
		if (userIsTypingInInputField || currentTargetList.Count == 0) {
			return;
		}
		
		Vector2 dragVector = Vector2.zero;
		
		// Each timer is reset on the frame its key goes down.
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			timeLeftDown = 0.0f;
		}
		if (Input.GetKeyDown(KeyCode.RightArrow)) {
			timeRightDown = 0.0f;
		}
		if (Input.GetKeyDown(KeyCode.UpArrow)) {
			timeUpDown = 0.0f;
		}
		if (Input.GetKeyDown(KeyCode.DownArrow)) {
			timeDownDown = 0.0f;
		}
		if (Input.GetKey(KeyCode.LeftArrow)) {
			// The timer is checked before it grows, so the press frame moves once, later frames
			// wait, and once more than 0.1 s of frame time has built up the key moves one unit
			// every frame.
			if (timeLeftDown == 0.0f || timeLeftDown > 0.1f) {
				dragVector.x--;
			}
			timeLeftDown += Time.deltaTime;
		}
		if (Input.GetKey(KeyCode.RightArrow)) {
			if (timeRightDown == 0.0f || timeRightDown > 0.1f) {
				dragVector.x++;
			}
			timeRightDown += Time.deltaTime;
		}
		if (Input.GetKey(KeyCode.DownArrow)) {
			if (timeDownDown == 0.0f || timeDownDown > 0.1f) {
				dragVector.y--;
			}
			timeDownDown += Time.deltaTime;
		}
		if (Input.GetKey(KeyCode.UpArrow)) {
			if (timeUpDown == 0.0f || timeUpDown > 0.1f) {
				dragVector.y++;
			}
			timeUpDown += Time.deltaTime;
		}
		if (dragVector.x != 0.0f || dragVector.y != 0.0f) {
			// Every selected object gets the same vector, so a group moves together.
			for (int i = 0; i < currentTargetList.Count; i++) {
				currentTargetList[i].arrowKeyMove(dragVector);
			}
		}
	}

	void LateUpdate() {

		if (currentTargetList.Count > 1) {
			// Each box is anchoredPosition plus or minus half of sizeDelta, ignoring rotation and
			// scale. Objects at x 0 with width 10 and at x 20 with width 4 give minX -5 and maxX
			// 22, so the frame is centred at 8.5 and is 27 wide.
			float maxX = currentTargetList[0].myRT.anchoredPosition.x + 0.5f * currentTargetList[0].myRT.sizeDelta.x, minX = currentTargetList[0].myRT.anchoredPosition.x - 0.5f * currentTargetList[0].myRT.sizeDelta.x, maxY = currentTargetList[0].myRT.anchoredPosition.y + 0.5f * currentTargetList[0].myRT.sizeDelta.y, minY = currentTargetList[0].myRT.anchoredPosition.y - 0.5f * currentTargetList[0].myRT.sizeDelta.y;

			for (int i = 1, l = currentTargetList.Count; i < l; i++) {
				float tMaxX = currentTargetList[i].myRT.anchoredPosition.x + 0.5f * currentTargetList[i].myRT.sizeDelta.x,
				tMinX = currentTargetList[i].myRT.anchoredPosition.x - 0.5f * currentTargetList[i].myRT.sizeDelta.x,
				tMaxY = currentTargetList[i].myRT.anchoredPosition.y + 0.5f * currentTargetList[i].myRT.sizeDelta.y,
				tMinY = currentTargetList[i].myRT.anchoredPosition.y - 0.5f * currentTargetList[i].myRT.sizeDelta.y;

				if (tMaxX > maxX) {
					maxX = tMaxX;
				}
				if (tMinX < minX) {
					minX = tMinX;
				}
				if (tMaxY > maxY) {
					maxY = tMaxY;
				}
				if (tMinY < minY) {
					minY = tMinY;
				}
			}

			myRT.anchoredPosition = new Vector2(0.5f * (minX + maxX), 0.5f * (minY + maxY));
			myRT.localRotation = Quaternion.Euler(Vector3.zero);
			myRT.sizeDelta = new Vector2(maxX - minX, maxY - minY);
			transform.localScale = Vector3.one;
		} else if (currentTargetList.Count == 1 && currentTargetList[0] != null) {
			// Briefly parenting under the target lets a zero position and rotation match its pose.
			// SetParent keeps the world pose by default, so parenting back leaves the frame over
			// the target.
			Transform toParent = myRT.parent;
			myRT.SetParent(currentTargetList[0].myRT);
			myRT.anchoredPosition = Vector2.zero;
			myRT.localRotation = Quaternion.Euler(Vector3.zero);
			myRT.sizeDelta = currentTargetList[0].myRT.sizeDelta;
			transform.localScale = currentTargetList[0].myRT.localScale;
			myRT.SetParent(toParent);
		}
	}
	
	public void hideUI() {
		gameObject.SetActive(false);
	}
	public void showUI() {
		gameObject.SetActive(true);
	}
}

/*
 * Draws a hover outline on one FurnitureControl, shown only while that object is unlocked and
 * active. LateUpdate places it over the target with the same brief reparenting that the selection
 * frame uses, and zoomChanged scales its handles against the scene zoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustmentControlHover : MonoBehaviour {

	public RectTransform sceneHolder;

	public RectTransform myRT;

	public RectTransform[] cornerList;

	public RectTransform[] sideList;

	public RectTransform[] rotateList;

	public RectTransform[] lineList;

	public FurnitureControl currentTarget;

	public void setObjectActive(FurnitureControl theFC) {
		// The target is stored even when the outline is hidden, but a hidden GameObject gets no
		// LateUpdate, so the outline only follows its target while shown.
		currentTarget = theFC;
		if (theFC != null && !theFC.getLocked() && theFC.gameObject.activeSelf) {
			showUI();
		} else {
			hideUI();
		}
	}




	public void zoomChanged() {
		// Same inverse-zoom scaling as AdjustmentControl.zoomChanged; lineList needs at least four
		// entries.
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
		
		
		lineList[0].sizeDelta = new Vector2(lineList[0].sizeDelta.x, useScale.x);
		lineList[1].sizeDelta = new Vector2(lineList[1].sizeDelta.x, useScale.x);
		lineList[2].sizeDelta = new Vector2(useScale.x, lineList[2].sizeDelta.y);
		lineList[3].sizeDelta = new Vector2(useScale.x, lineList[3].sizeDelta.y);
	}
	
	void LateUpdate() {
		if (currentTarget != null) {
			Transform toParent = myRT.parent;
			// Zero local position and rotation under the target match its pose; SetParent keeps
			// that world pose when parenting back.
			myRT.SetParent(currentTarget.myRT);
			myRT.anchoredPosition = Vector2.zero;
			myRT.localRotation = Quaternion.Euler(Vector3.zero);
			myRT.sizeDelta = currentTarget.myRT.sizeDelta;
			transform.localScale = currentTarget.myRT.localScale;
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

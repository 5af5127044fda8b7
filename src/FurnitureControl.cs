/*
 * Lets the user move, resize and rotate an editor object with the mouse or arrow keys. The pointer
 * handlers (hitMain, hitCorner, hitSide, hitRotation) each pick one drag mode and record a
 * reference point in the parent's local space. manualUpdate, called from elsewhere each frame,
 * applies the active mode until a mouse button is released. Size is stored as a positive sizeDelta
 * with any mirroring kept as ±1 in localScale, and getSizeDelta/setSizeDelta convert to and from
 * one signed size. After each change the values are pushed to the layer panel unless
 * bookNavigation is null, which marks the scenario runner.
 */
using UnityEngine;
using UnityEngine.UI;

public class FurnitureControl : MonoBehaviour {

	public BookNavigation bookNavigation;
	public RectTransform myRT;
	public ObjectControl myOC;
	/// <summary>
	/// The hit methods and startDragging set one of these three flags and clear the others, and
	/// manualUpdate runs only the flagged update.
	/// </summary>
	bool draggingScale = false;
	bool draggingPos = false;
	bool draggingRotation = false;
	/// <summary>
	/// For scaling this is the fixed opposite corner or side in parent space; for moving and
	/// rotating it is the cursor position at the last step.
	/// </summary>
	Vector2 peggedPosition;
	Vector2 mousePosShift;
	/// <summary>
	/// -1 means none; hitCorner and hitSide clear both first, so at most one is set during a scale
	/// drag.
	/// </summary>
	int cornerDragging = -1;
	int sideDragging = -1;
	/// <summary>
	/// lastAngleWas is the cursor's angle around the object in radians; nonPoppedAngle is the
	/// accumulated rotation in degrees before any shift-snapping, so snapping never feeds back into
	/// later steps.
	/// </summary>
	float lastAngleWas = 0;
	float nonPoppedAngle = 0;

	/// <summary>
	/// The object's mirroring (±1 per axis) captured when a scale drag starts.
	/// </summary>
	int dragFlipX = 1;
	int dragFlipY = 1;

	bool isLocked = false;
	public bool variablesShowing = false;

	/// <summary>
	/// Starting at float.MinValue keeps the first click from ever counting as a double click.
	/// </summary>
	float timeLastHit = float.MinValue;


	void Start(){
		hideUI ();
	}

	public void setLocked(bool setTo){
		isLocked = setTo;
		// The adjustment handles are hidden or shown only when this object is one of the current
		// selection.
		if (isLocked && bookNavigation.adjustmentControl.currentTargetList.Contains(this)) {
			bookNavigation.adjustmentControl.hideUI ();
		} else if (!isLocked && bookNavigation.adjustmentControl.currentTargetList.Contains(this)) {
			bookNavigation.adjustmentControl.showUI ();
		}
		//for objects made on the fly
		if (gameObject.GetComponent<Image> () != null) {
			// Turning raycasts off stops a locked object from getting the pointer events that
			// start drags; unlocking turns them back on.
			gameObject.GetComponent<Image> ().raycastTarget = !isLocked;
		}
		if (gameObject.GetComponent<SVGImporter.SVGImage> () != null) {
			gameObject.GetComponent<SVGImporter.SVGImage> ().raycastTarget = !isLocked;
		}
		if (gameObject.GetComponent<Text> () != null) {
			gameObject.GetComponent<Text> ().raycastTarget = !isLocked;
		}
	}

	public bool getLocked(){
		return isLocked;
	}

	public void setDefaultScale(){
	}


	public void hideUI(){
		draggingScale = false;
		draggingPos = false;
		draggingRotation = false;
	}


	/// <summary>
	/// Unlike setLocked, this only turns raycasts off and leaves isLocked unchanged.
	/// </summary>
	public void disableRaycast(){
		if (GetComponent<Image> () != null) {
			GetComponent<Image> ().raycastTarget = false;
		}
		if (GetComponent<SVGImporter.SVGImage> () != null) {
			GetComponent<SVGImporter.SVGImage> ().raycastTarget = false;
		}
		if (GetComponent<Text> () != null) {
			GetComponent<Text> ().raycastTarget = false;
		}
	}


	public void hitCorner(Transform thisCorner){
		bookNavigation.hasBeenChanged = true;
		bookNavigation.needToSave_timed = true;
		draggingPos = false;
		draggingRotation = false;
		cornerDragging = -1;
		sideDragging = -1;
		// Finds the grabbed handle's index; a handle that isn't in cornerList leaves -1 and
		// cancels scaling below.
		for (int a = 0; a < bookNavigation.adjustmentControl.cornerList.Length; a++) {
			if (bookNavigation.adjustmentControl.cornerList [a] == thisCorner) {
				cornerDragging = a;
			}
		}
		if (cornerDragging == -1) {
			draggingScale = false;
			return;
		}

		draggingScale = true;

		// localScale components are ±1 (setSizeDelta writes only those), so rounding yields the
		// sign.
		dragFlipX = Mathf.RoundToInt (transform.localScale.x);
		dragFlipY = Mathf.RoundToInt (transform.localScale.y);

		// The fixed point is the diagonally opposite corner, assuming four corners in cyclic
		// order: grabbing corner 3 pegs corner 1.
		peggedPosition = transform.parent.InverseTransformPoint(bookNavigation.adjustmentControl.cornerList [(cornerDragging + 2) % 4].position);
		// The offset between the grabbed corner and the cursor, added back in updateDragScale so
		// the corner doesn't jump to the cursor.
		mousePosShift = transform.parent.InverseTransformPoint(thisCorner.position) - transform.parent.InverseTransformPoint(Input.mousePosition);
	}

	public void hitSide(Transform thisSide){
		bookNavigation.hasBeenChanged = true;
		bookNavigation.needToSave_timed = true;
		draggingPos = false;
		draggingRotation = false;
		cornerDragging = -1;
		sideDragging = -1;
		for (int a = 0; a < bookNavigation.adjustmentControl.sideList.Length; a++) {
			if (bookNavigation.adjustmentControl.sideList [a] == thisSide) {
				sideDragging = a;
			}
		}
		if (sideDragging == -1) {
			draggingScale = false;
			return;
		}

		draggingScale = true;

		dragFlipX = Mathf.RoundToInt (transform.localScale.x);
		dragFlipY = Mathf.RoundToInt (transform.localScale.y);

		// Same scheme with sides: grabbing side 1 pegs side 3.
		peggedPosition = transform.parent.InverseTransformPoint(bookNavigation.adjustmentControl.sideList [(sideDragging + 2) % 4].position);
		mousePosShift = transform.parent.InverseTransformPoint(thisSide.position) - transform.parent.InverseTransformPoint(Input.mousePosition);
	}




	public void clickedMain(){
	}
	public void hitMain(){
		if (myOC.editingText) {
			return;
		}
		if (!Input.GetMouseButtonDown (0) && !Input.GetMouseButtonDown (1)) {
			return;
		}
	 	if (bookNavigation == null) {
			gameObject.GetComponent<ObjectControl> ().clickedInScenarioRunner ();
			return;
		}
		//double click
		if (Time.time - timeLastHit < 0.2f) {
			myOC.setInputFieldActive (true);
			return;
		}
		//right click
		if (Input.GetMouseButtonDown (1)) {
			bookNavigation.adjustmentControl.possiblySetObjectActive (this);
			bookNavigation.rightClickBoxControl.openIt ();
			return;
		}
		//set time only if left mouse button down
		timeLastHit = Time.time;
		// The selection call may leave this object unselected, in which case nothing is dragged.
		bookNavigation.adjustmentControl.possiblySetObjectActive (this);
		if (!bookNavigation.adjustmentControl.currentTargetList.Contains (this)) {
			return;
		}
		// Every selected object starts a move, so a group drags together.
		for (int a = 0; a < bookNavigation.adjustmentControl.currentTargetList.Count; a++) {
			bookNavigation.adjustmentControl.currentTargetList[a].startDragging ();
		}
	}

	public void startDragging(){
		if (isLocked || myOC.editingText) {
			return;
		}
		// updateDragPos moves by the cursor's change from this point and then re-pegs it each
		// frame.
		peggedPosition = transform.parent.InverseTransformPoint(Input.mousePosition);
		draggingScale = false;
		draggingRotation = false;
		draggingPos = true;
		bookNavigation.hasBeenChanged = true;
		bookNavigation.needToSave_timed = true;
	}



	public void hoverMain(){
		if (bookNavigation == null) {
			return;
		}
		// Hover highlighting is skipped while either button is held, so it doesn't change during a
		// drag.
		if (Input.GetMouseButton (0) || Input.GetMouseButton (1)) {
			return;
		}
		bookNavigation.adjustmentControlHover.setObjectActive(this);
	}





	public void hitRotation(){
		peggedPosition = transform.parent.InverseTransformPoint (Input.mousePosition);
		// The reference angle is measured from the object's local position to the cursor.
		lastAngleWas = Mathf.Atan2(peggedPosition.y - transform.localPosition.y, peggedPosition.x - transform.localPosition.x);
		nonPoppedAngle = transform.localRotation.eulerAngles.z;
		draggingScale = false;
		draggingPos = false;
		draggingRotation = true;
		bookNavigation.hasBeenChanged = true;
		bookNavigation.needToSave_timed = true;
	}


	public void arrowKeyMove(Vector2 changeVector){
		// Arrow-key nudges are ignored during any mouse drag so the two don't fight over the
		// position.
		if (draggingScale || draggingPos || draggingRotation) {
			return;
		}
		RectTransform newRT = gameObject.GetComponent<RectTransform> ();
		newRT.anchoredPosition = newRT.anchoredPosition + changeVector;
		reportVariablesToBook ();
	}



	public void manualUpdate(){
		if (isLocked || myOC.editingText) {
			return;
		}
		// Each mode applies one last update on the release frame before stopping, so the final
		// cursor position counts.
		if (draggingScale) {
			updateDragScale ();
			if (Input.GetMouseButtonUp (0) || Input.GetMouseButtonUp (1)) {
				draggingScale = false;
			}
		}
		if (draggingPos) {
			updateDragPos ();
			if (Input.GetMouseButtonUp (0) || Input.GetMouseButtonUp (1)) {
				draggingPos = false;
			}
		}
		if (draggingRotation) {
			updateDragRotation ();
			if (Input.GetMouseButtonUp (0) || Input.GetMouseButtonUp (1)) {
				draggingRotation = false;
			}
		}
	}

	void updateDragScale(){
		// The cursor plus the grab offset gives where the dragged handle should be; novelSize is
		// the vector from it to the pegged point.
		Vector2 mousePos = (Vector2)transform.parent.InverseTransformPoint (Input.mousePosition) + mousePosShift;
		Vector2 novelSize = peggedPosition - mousePos;

		int xFlip = 1;
		int yFlip = 1;
		// Corners 0 and 1 (and side 0) negate x, corners 0 and 3 (and side 3) negate y, then the
		// sign captured at grab time is applied.
		if (cornerDragging == 0 || cornerDragging == 3) {
			yFlip *= -1;
		}
		if (cornerDragging == 0 || cornerDragging == 1) {
			xFlip *= -1;
		}
		if (sideDragging == 3) {
			yFlip *= -1;
		}
		if (sideDragging == 0) {
			xFlip *= -1;
		}
		yFlip *= dragFlipY;
		xFlip *= dragFlipX;


		float angle = transform.localRotation.eulerAngles.z*Mathf.PI/180f;
		// Rotating by the object's z angle turns the parent-space vector into a signed width and
		// height along the object's own axes.
		Vector2 newSizeDelta = novelSize;
		newSizeDelta.x = Mathf.Cos (angle) * novelSize.x + Mathf.Sin (angle) * novelSize.y;
		newSizeDelta.y = Mathf.Cos (angle) * novelSize.y - Mathf.Sin (angle) * novelSize.x;

		// Corner drags keep an aspect ratio: the size is projected onto a unit direction. With
		// shift held or a zero current size the direction comes from the sprite texture or SVG
		// canvas, falling back to 100x100; otherwise from the current size.
		if (cornerDragging != -1) {
			float xDesired = 100f;
			float yDesired = 100f;
			Vector2 currentSizeDelta = getSizeDelta ();
			if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || currentSizeDelta.x == 0 || currentSizeDelta.y == 0) {
				if (gameObject.GetComponent<Image> () != null && gameObject.GetComponent<Image> ().sprite != null && gameObject.GetComponent<Image> ().sprite.texture != null) {
					xDesired = gameObject.GetComponent<Image> ().sprite.texture.width * xFlip;
					yDesired = gameObject.GetComponent<Image> ().sprite.texture.height * yFlip;
				}
				if (gameObject.GetComponent<SVGImporter.SVGImage> () != null && gameObject.GetComponent<SVGImporter.SVGImage> ().vectorGraphics != null) {
					xDesired = gameObject.GetComponent<SVGImporter.SVGImage> ().vectorGraphics.canvasRectangle.width * xFlip;
					yDesired = gameObject.GetComponent<SVGImporter.SVGImage> ().vectorGraphics.canvasRectangle.height * yFlip;
				}
			} else {
				xDesired = Mathf.Abs (currentSizeDelta.x) * xFlip;
				yDesired = Mathf.Abs (currentSizeDelta.y) * yFlip;
			}
			Vector2 desiredRatio = new Vector2 (xDesired, yDesired);
			desiredRatio /= desiredRatio.magnitude;
			// When exactly one axis is mirrored the x sign of the ratio is flipped to match.
			if (transform.localScale.x * transform.localScale.y < 0f) {
				desiredRatio.x *= -1f;
			}
			// Projection example: ratio from 200x100 is (0.894, 0.447); a raw size (300, 100)
			// gives dot 313, so the size becomes (280, 140), still 2:1. The result is then rotated
			// back into parent space.
			float dotWas = newSizeDelta.x * desiredRatio.x + newSizeDelta.y * desiredRatio.y;
			newSizeDelta = dotWas * desiredRatio;
			novelSize.x = Mathf.Cos (angle) * newSizeDelta.x - Mathf.Sin (angle) * newSizeDelta.y;
			novelSize.y = Mathf.Cos (angle) * newSizeDelta.y + Mathf.Sin (angle) * newSizeDelta.x;
		} else if (sideDragging == 0 || sideDragging == 2) {
			newSizeDelta.y = Mathf.Abs (getSizeDelta ().y);
			novelSize.x = Mathf.Cos (angle) * newSizeDelta.x - Mathf.Sin (angle) * newSizeDelta.y * 0f;
			novelSize.y = Mathf.Cos (angle) * newSizeDelta.y * 0f + Mathf.Sin (angle) * newSizeDelta.x;
		} else if (sideDragging == 1 || sideDragging == 3) {
			newSizeDelta.x = Mathf.Abs (getSizeDelta ().x);
			novelSize.x = Mathf.Cos (angle) * newSizeDelta.x * 0f - Mathf.Sin (angle) * newSizeDelta.y ;
			novelSize.y = Mathf.Cos (angle) * newSizeDelta.y + Mathf.Sin (angle) * newSizeDelta.x * 0f;
		}
		RectTransform RT = gameObject.GetComponent<RectTransform> ();
		// novelSize runs from the dragged handle to the pegged one, so this puts the anchored
		// position halfway between them.
		Vector2 position = peggedPosition-0.5f*novelSize;
		RT.anchoredPosition = position;
		setSizeDelta (newSizeDelta);
		// A negative size means the cursor crossed the pegged edge, so that axis's mirroring
		// flips; this overwrites the scale setSizeDelta just wrote.
		if (newSizeDelta.x < 0f) {
			xFlip *= -1;
		}
		if (newSizeDelta.y < 0f) {
			yFlip *= -1;
		}
		transform.localScale = new Vector3 (xFlip, yFlip, 1f);
		reportVariablesToBook ();
	} 
	public void setSizeDelta(Vector2 vec){
		setSizeDelta(vec.x,vec.y);
	} 
	/// <summary>
	/// Magnitude goes to sizeDelta and sign to localScale: (-50, 20) gives sizeDelta (50, 20) and
	/// scale (-1, 1, 1).
	/// </summary>
	public void setSizeDelta(float x, float y){
		myRT.sizeDelta = new Vector2 (Mathf.Abs(x), Mathf.Abs(y));
		int xFlip = 1;
		int yFlip = 1;
		if (x < 0f) {
			xFlip *= -1;
		}
		if (y < 0f) {
			yFlip *= -1;
		}
		transform.localScale = new Vector3 (xFlip, yFlip, 1f);
	}
	/// <summary>
	/// Inverse of setSizeDelta: sizeDelta (50, 20) with scale (-1, 1) returns (-50, 20).
	/// </summary>
	public Vector2 getSizeDelta(){
		Vector2 deltaRet = myRT.sizeDelta;
		if (transform.localScale.x < 0f) {
			deltaRet.x *= -1f;
		}
		if (transform.localScale.y < 0f) {
			deltaRet.y *= -1f;
		}
		return deltaRet;
	}


	void reportVariablesToBook(){
		if (bookNavigation == null) {//scenario runner
			return;
		}
		bookNavigation.layerPanelControl.updateObjectVariables (this);
	}



	void updateDragPos(){
		Vector2 mousePos = transform.parent.InverseTransformPoint (Input.mousePosition);
		RectTransform RT = gameObject.GetComponent<RectTransform> ();
		// Adds the cursor's movement since the last frame, in parent space, to the current
		// position.
		RT.anchoredPosition = mousePos - peggedPosition + RT.anchoredPosition ;
		peggedPosition = mousePos;
		reportVariablesToBook ();
	} 





	void updateDragRotation(){
		bool snapRotation = Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift);

		Vector2 mousePos = transform.parent.InverseTransformPoint (Input.mousePosition);
		float thisZ = Mathf.Atan2(mousePos.y - transform.localPosition.y, mousePos.x - transform.localPosition.x);
		float divideAngle = 22.5f;
		// Adds the change in cursor angle to the unsnapped rotation; a jump across the ±π edge of
		// Atan2 adds ±360 degrees, which leaves the visible rotation the same.
		float rotationWas = nonPoppedAngle + (thisZ - lastAngleWas)*180f/Mathf.PI;
		nonPoppedAngle = rotationWas;
		// Shift snaps to 22.5-degree steps: 30 becomes 22.5, 35 becomes 45.
		if (snapRotation) {
			rotationWas = Mathf.Round (rotationWas / divideAngle) * divideAngle;
		}
		transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, rotationWas));
		lastAngleWas = thisZ;
		reportVariablesToBook ();
	}

}

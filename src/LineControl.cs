/*
 * Draws a UI bar between two StringNodes. When node2 is null, it draws a drag line from node1 to
 * the mouse instead. setIt links a real line into both nodes and records node1's connection.
 * updatePosition places, sizes and rotates the bar. A double click within 0.3 seconds or a
 * right-button release deletes the connection. The delete stores undo state, unlinks both nodes
 * and recolours them, then destroys the object. Drag lines ignore hover and delete.
 */
using UnityEngine;

public class LineControl : MonoBehaviour {

	// line connecting two string nodes
	public RectTransform myRT;
	public UnityEngine.UI.Image myImage;

	public StringNode node1;
	public StringNode node2;

	Color fullColor = new Color(0.8392157f, 0.8392157f, 0);
	Color partialColor = new Color(0.8392157f, 0.8392157f, 0, 0.5f);

	bool isDragLine = false;
	public bool iAmHovered = false;

	RectTransform moveableBackTransform;

	public LineControl() { } // empty constructor...

	public void setIt(StringNode n1, StringNode n2) {
		iAmHovered = false;

		node1 = n1;
		node2 = n2;

		// A drag line is never registered in any node's connectedLines.
		isDragLine = (node2 == null);

		if (!isDragLine) {
			node1.addConnection(node2);
			giveLineControl(node1);
			giveLineControl(node2);
		} else if (node1 != null) {
			// The parent of the sticker holder is cached so updatePosition can map the mouse into
			// holder space.
			moveableBackTransform = node1.sc.sm.stickerHolder.parent.GetComponent<RectTransform>();
		}

		updatePosition();
	}

	public void setColor(bool isFull) {
		if (isFull) {
			myImage.color = fullColor;
		} else {
			myImage.color = partialColor;
		}
	}

	public void deleteThisConnection() {
		if (isDragLine == true) {
			return;
		}
		StickerManager.instance.StoreSceneStateInUndo();

		node1.sc.updateNodeConnection(node1, null);

		node1.connectedLines.Remove(this);
		node2.connectedLines.Remove(this);

		node1.connectedNodes.Remove(node2);
		node2.connectedNodes.Remove(node1);

		node1.setColor();
		node2.setColor();

		GameObject.Destroy(this.gameObject);
	}

	// used when a line is added to the drag line
	public void giveLineControl(StringNode theN) {
		theN.connectedLines.Add(this);
	}

	// used when a drag line is removed
	public void removeLineControl(StringNode theN) {
		theN.connectedLines.Remove(this);
	}

	public void updatePosition() {
		if (node1 == null) { return; }

		// update RT position and size based on connected nodes
		Vector2 p1 = SwitchToRectTransform(Vector2.zero, node1.myRT, node1.sc.sm.stickerHolder);
		Vector2 p2;

		if (node2 == null) {
			// The mouse goes to canvas space, then the backdrop's offset is removed and the result
			// is divided by its x scale. For example, canvas (300,200) with a backdrop at (100,0)
			// and scale 2 gives (100,100).
			p2 = (node1.sc.sm.gameToCanvas(Camera.main.ScreenToWorldPoint(Input.mousePosition))
			      - moveableBackTransform.anchoredPosition) / moveableBackTransform.localScale.x;
		} else {
			p2 = SwitchToRectTransform(Vector2.zero, node2.myRT, node1.sc.sm.stickerHolder);
		}

		// The bar is centred between the points, as long as their distance and 8 units thick. For
		// example, p1 (0,0) and p2 (10,0) give centre (5,0), width 10 and an angle of 180 degrees.
		myRT.anchoredPosition = 0.5f * (p1 + p2);
		float d = (p2 - p1).magnitude;
		myRT.sizeDelta = new Vector2(d, 8f);

		float angle = Mathf.Atan2(p1.y - p2.y, p1.x - p2.x);
		myRT.localRotation = Quaternion.Euler(new Vector3(0, 0, angle * 180f / Mathf.PI));
	}

	// localPoint = from center
	public static Vector2 SwitchToRectTransform(Vector2 localPoint, RectTransform from, RectTransform to)
	{
		// This is the offset from the pivot to the rect's centre. For a 100-wide rect, xMin -50
		// gives 0 and xMin 0 gives 50.
		Vector2 fromPivotDerivedOffset = new Vector2(from.rect.width * 0.5f + from.rect.xMin, from.rect.height * 0.5f + from.rect.yMin);
		
		Vector2 point = RectTransformUtility.WorldToScreenPoint(null, from.position) + fromPivotDerivedOffset;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(to, point, null, out localPoint);

		Vector2 toPivotDerivedOffset = new Vector2(to.rect.width * 0.5f + to.rect.xMin, to.rect.height * 0.5f + to.rect.yMin);
		// The local point is shifted from to's pivot to its centre and then offset by to's
		// anchoredPosition.
		return to.anchoredPosition + localPoint - toPivotDerivedOffset;
	}


	// DELETE features

	public void pointerHovered() {
		if (isDragLine == true) {
			return;
		}

		myImage.color = partialColor;
		iAmHovered = true;
	}

	public void pointerUnhovered() {
		if (isDragLine == true) {
			return;
		}
		myImage.color = fullColor;
		iAmHovered = false;
	}

	float timeLastClicked = 0;

	public void pointerClick() {
		// The first click is measured against time 0, so it deletes only if Time.time is still
		// under 0.3 seconds.
		float dt = Time.time - timeLastClicked;
		timeLastClicked = Time.time;

		if ((dt < 0.3f)||(Input.GetMouseButtonUp(1))) {
			deleteThisConnection();
		}
	}
}

/*
 * Keeps a UI element at a saved world point: after SaveWorldPosition, each FixedUpdate maps that
 * point back to screen space.
 */
using UnityEngine;

public class UIWorldLinker : MonoBehaviour {

	public Vector3 worldPosition; // saved world position
	public Vector3 passedPosition;
	public bool useSaved = false;

	void Awake(){
	}
	void FixedUpdate () {
		if (useSaved) {
			SetToWorldPosition ();
		}
	}

	public void SaveWorldPosition(){
		worldPosition = Camera.main.ScreenToWorldPoint (transform.position);
		useSaved = true;
	}

	void SetToWorldPosition(){
		transform.position = Camera.main.WorldToScreenPoint (worldPosition);
		// Scale is 3 divided by the orthographic size: size 3 gives 1, and size 6 gives 0.5.
		transform.localScale=new Vector3(3/Camera.main.orthographicSize,3/Camera.main.orthographicSize,3/Camera.main.orthographicSize);
	}
}

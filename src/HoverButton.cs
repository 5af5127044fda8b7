/*
 * Animates a UI element's scale between rest, hover and pressed sizes and tells an optional
 * tooltip about hover. Each pointer event stores the current scale as the start, picks a new
 * target and resets the timer; Update then interpolates over timeScale seconds. Leaving is
 * detected by polling the cursor against the rectangle in Update rather than through an exit
 * event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HoverButton : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler {

	public Vector2 basicScale = Vector2.one;
	public Vector2 hoveredScale = 1.05f*Vector2.one;
	public Vector2 pressedScale = 0.95f*Vector2.one;
	public RectTransform targetTransform;
	public ToolTip toolTip;
	RectTransform actualTransform;
	Vector2 preScale;
	Vector2 currentScale;
	Vector2 targetScale;
	float runTime;
	public float timeScale = 0.06f;
	bool amOver = false;

	/// <summary>
	/// Falls back to this object's own RectTransform and ToolTip when none are assigned.
	/// </summary>
	void Start(){
		if (targetTransform != null) {
			actualTransform = targetTransform;
		} else {
			actualTransform = gameObject.GetComponent<RectTransform> ();
		}
		if (toolTip == null) {
			toolTip = gameObject.GetComponent<ToolTip> ();
		}
		actualTransform.localScale = basicScale;
		currentScale = basicScale;
		targetScale = currentScale;
	}

	public void OnPointerEnter(PointerEventData eventData){
		preScale = currentScale;
		targetScale = hoveredScale;
		amOver = true;
		runTime = 0f;
		if (toolTip != null) {
			toolTip.hoveredOver ();
		}
	}

	public void OnPointerExit2(PointerEventData eventData){
		preScale = currentScale;
		targetScale = basicScale;
		amOver = false;
		runTime = 0f;
		if (toolTip != null) {
			toolTip.hoveredOut ();
		}
	}

	public void OnPointerDown(PointerEventData eventData){
		preScale = currentScale;
		targetScale = pressedScale;
		runTime = 0f;
	}

	public void OnPointerUp(PointerEventData eventData){
		preScale = currentScale;
		// Releasing returns to the hover size only if the cursor is still over the element.
		if (amOver) {
			targetScale = hoveredScale;
		} else {
			targetScale = basicScale;
		}
		runTime = 0f;
	}
		
	void Update(){
		// Uses a null camera, as for a screen-space overlay canvas.
		if (amOver && !RectTransformUtility.RectangleContainsScreenPoint (actualTransform, Input.mousePosition, null)) {
			OnPointerExit2 (null);
		}

		if (targetScale == currentScale) {
			return;
		}
		// A timeScale of 0 jumps straight to the target; with 0.06, after 0.03 s the scale is
		// halfway.
		float timePer = 1f;
		if (timeScale != 0f) {
			timePer = runTime / timeScale;
		}
		currentScale = Vector2.Lerp (preScale, targetScale, timePer);
		if (timePer >= 1f) {
			currentScale = targetScale;
		}
		actualTransform.localScale = currentScale;
		runTime += Time.deltaTime;
	}
}

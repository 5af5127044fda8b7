/*
 * Shows and hides the in-game menu object; the menu button passes control to
 * RepresentTracker.toMenuHit.
 */
using UnityEngine;

public class InGameMenuControl : MonoBehaviour {

	public InGameMenuControl() {}

	public void showIt() {
		this.gameObject.SetActive(true);
	}

	public void menuHit() {
		RepresentTracker.toMenuHit();
	}

	public void replayHit() {
	
	}

	public void resumeHit() {
		this.gameObject.SetActive(false);
	}
}

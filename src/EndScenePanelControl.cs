/*
 * Shows an end-of-scene panel with a random tip from RepresentTracker and plays the theme song.
 * When the tip is empty, the panel stays hidden. Replay first restores GameControl's previous
 * transition text and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScenePanelControl : MonoBehaviour {
	public Text tipText;
	public EndStateNode thisEndNode;

	public EndScenePanelControl() { }
	
	public void showPanel(EndStateNode esn) {
		thisEndNode = esn;
		tipText.text = RepresentTracker.grabRandomTip();
		if (tipText.text == string.Empty) {
			nextHit();
			return;
		}
		gameObject.SetActive(true);
		GameControl.instance.sound.PlayThemeSong();
	}

	public void hidePanel() {
		gameObject.SetActive(false);
	}
	
	public void nextHit() {
		hidePanel();
	}

	public void replayHit() {
		GameControl.transitionText = GameControl.previousTransitionText;
		hidePanel();
	}
}

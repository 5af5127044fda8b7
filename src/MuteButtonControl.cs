/*
 * Toggles mute through SceneSaveLoadInstance and shows the mute or unmute sprite to match
 * SoundBox.isMuted, both at Start and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButtonControl : MonoBehaviour {
	public Image theImage;
	public Sprite muteSprite;
	public Sprite unmuteSprite;

	public MuteButtonControl() { }

	void Start() {
		setImage();
	}

	public void hitIt() {
		SceneSaveLoadInstance.toggleMuteRepresent();
		setImage();
	}

	public void setImage() {
		if (SoundBox.isMuted) {
			theImage.sprite = muteSprite;
		} else {
			theImage.sprite = unmuteSprite;
		}
	}
}

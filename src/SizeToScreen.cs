/*
 * Scales the object uniformly so its sprite covers the main orthographic camera's whole view,
 * cropping the overflow on one axis.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SizeToScreen : MonoBehaviour {
	public SpriteRenderer mySpriteRenderer;

	public void sizeItCorrectly () {
		float imageWidth = mySpriteRenderer.sprite.bounds.size.x;//500
		float imageHeight = mySpriteRenderer.sprite.bounds.size.y;//1000
		float imageAspRatio = imageWidth / imageHeight; // .5
		float cameraHeight = Camera.main.orthographicSize * 2;
		float cameraWidth = cameraHeight/Screen.height * Screen.width;
		float cameraAspRatio = cameraWidth / cameraHeight;
		float imageScale = 1;
		// E.g. a view of 17.8 by 10 (aspect 1.78) and a sprite of 4 by 2 (aspect 2): height wins,
		// scale 5, so the sprite becomes 20 by 10.
		if (imageAspRatio >= cameraAspRatio) {
			// limited by height
			imageScale = cameraHeight / imageHeight; //.5
		} else {
			imageScale = cameraWidth / imageWidth;
		}
		transform.localScale = imageScale * Vector3.one;
	}
}

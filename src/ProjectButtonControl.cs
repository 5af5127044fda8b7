/*
 * Shows one project on the title screen and forwards its button presses to TitleScreenControl,
 * passing the displayed title as the project's name.
 */
using UnityEngine;
using UnityEngine.UI; 
using SVGImporter;

public class ProjectButtonControl : MonoBehaviour {
	public TitleScreenControl tsc;
	public Text titleText;
	public Text lastEditedText;
	public Image sceneImage;
	public SVGImage sceneImageSVG;
	public RectTransform myRect;

	/// <summary>
	/// A saved thumbnail texture becomes a sprite covering the whole texture with a centered pivot.
	/// Otherwise the thumbnail name is looked up as a background sprite, then as an SVG if no
	/// sprite is found; in every case only one of the two image objects stays active.
	/// </summary>
	public void setMe(ProjectInfo thePI) {
		titleText.text = thePI.title;
		lastEditedText.text = "Last Edited: " + thePI.lastEdit;
		Texture2D t = thePI.getThumbnailTexture ();
		if (t != null) {
			sceneImage.name = "CustomProjectThumbnail";
			Rect rect = new Rect(0, 0, t.width, t.height);
			Vector2 vec = new Vector2(.5f,.5f);
			sceneImage.sprite = Sprite.Create(t, rect, vec);
			sceneImageSVG.gameObject.SetActive (false);
			sceneImage.gameObject.SetActive (true);
		} else {
			string thumbString = thePI.getThumbnail ();
			sceneImage.name = thumbString;
			sceneImage.sprite = GameControl.instance.resources.GetBackgroundSprite (thumbString);
			if (sceneImage.sprite == null) {
				sceneImageSVG.vectorGraphics = GameControl.instance.resources.GetSVG (thumbString);
				sceneImageSVG.gameObject.SetActive (true);
				sceneImage.gameObject.SetActive (false);
			} else {
				sceneImageSVG.gameObject.SetActive (false);
				sceneImage.gameObject.SetActive (true);
			}
		}
	}

	public void setMeNew() {
	}

	/// <summary>
	/// With no title text assigned, the button starts a new project instead of opening one.
	/// </summary>
	public void hitMe() {
		if (titleText == null)
			tsc.hitNewProject ();
		else 
			tsc.hitThisProject (titleText.text);
	}

	public void playMe() {
		tsc.playThisProject (titleText.text);
	}

	public void duplicateMe() {
		tsc.duplicateThisProject (titleText.text);
	}

	public void editMe () {
		tsc.hitThisProject (titleText.text);
	}

	public void deleteMe() {
		tsc.deleteThisProject (titleText.text);
	}
}

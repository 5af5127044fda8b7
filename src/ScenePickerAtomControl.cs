/*
 * Fills one scene-picker entry from a SceneInfo and remembers the nav control, which a later click
 * hands the entry's title to. A thumbnail texture becomes a sprite pivoted at its center. Without
 * one, a background sprite is looked up by the thumbnail name, then an SVG. Only the image in use
 * stays active.
 */
using UnityEngine;
using SVGImporter;
using UnityEngine.UI;

/// <summary>
/// One scene in the nav bar's scene picker; clicking it jumps to that scene.
/// </summary>
public class ScenePickerAtomControl : MonoBehaviour {

	public Text titleText;
	public Image sceneImage;
	public SVGImage sceneImageSVG;

	private SharedNavControl nav;

	public void setMe(SceneInfo theSI, SharedNavControl theNav){
		nav = theNav;
		titleText.text = theSI.title;
		if(theSI.thumbnailTexture != null){
			Rect rect = new Rect(0, 0, theSI.thumbnailTexture.width, theSI.thumbnailTexture.height);
			sceneImage.sprite = Sprite.Create(theSI.thumbnailTexture, rect, new Vector2(0.5f, 0.5f));
		}else{
			sceneImage.sprite = GameControl.instance.resources.GetBackgroundSprite(theSI.thumbnail);
			if(sceneImage.sprite == null){
				sceneImageSVG.vectorGraphics = GameControl.instance.resources.GetSVG(theSI.thumbnail);
			}
		}
		// The SVG image is shown whenever no sprite was found, even if GetSVG also returned
		// nothing.
		sceneImageSVG.gameObject.SetActive(sceneImage.sprite == null);
		sceneImage.gameObject.SetActive(sceneImage.sprite != null);
	}

	public void hitMe(){
		// The shown title is the key passed to goToScene, so changing titleText after setMe
		// changes which scene a click asks for.
		nav.goToScene(titleText.text);
	}
}

/*
 * Shows a confirmation dialog for a named scene or project with its thumbnail. showIt stores the
 * name and a callback; yesHit passes the name to that callback and then destroys the panel, while
 * noHit destroys it without calling anything. Exactly one of the two image components is left
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class ConfirmPanelControl : MonoBehaviour {
	public Text confirmText;
	public string variableString;
    public SVGImage svgImage;
    public Image regImage;
    /// <summary>
    /// The callback receives variableString, the name given to showIt.
    /// </summary>
    public delegate void ConfirmDelete(string val);
	public ConfirmDelete myConfirmDelete;
	public void showIt(string withName, ConfirmDelete withDelegate,SceneInfo theSI){
		myConfirmDelete = withDelegate;
		variableString = withName;
		
        // A stored thumbnail texture takes priority: it becomes a sprite covering the whole
        // texture with a centred pivot.
        if (theSI.thumbnailTexture != null)
        {
            regImage.name = "CustomSceneThumbnail";
            Rect tempRect = new Rect(0, 0, theSI.thumbnailTexture.width, theSI.thumbnailTexture.height);
            Vector2 tempPivot = new Vector2(0.5f, 0.5f);
            regImage.sprite = Sprite.Create(theSI.thumbnailTexture, tempRect, tempPivot);
            svgImage.gameObject.SetActive(false);
            regImage.gameObject.SetActive(true);
        }
        else
        {
            // Otherwise the thumbnail name is looked up as a background sprite, and if none is
            // found the same name is loaded as an SVG into svgImage.
            regImage.name = theSI.thumbnail;
            regImage.sprite = GameControl.instance.resources.GetBackgroundSprite(theSI.thumbnail);
            if (regImage.sprite == null)
            {
                svgImage.vectorGraphics = GameControl.instance.resources.GetSVG(theSI.thumbnail);
                svgImage.gameObject.SetActive(true);
                regImage.gameObject.SetActive(false);
            }
            else
            {
                svgImage.gameObject.SetActive(false);
                regImage.gameObject.SetActive(true);
            }
        }

		confirmText.text = variableString;
	}

    /// <summary>
    /// Uses the same three-step thumbnail choice as the SceneInfo overload, reading the texture and
    /// name through ProjectInfo's getters.
    /// </summary>
    public void showIt(string withName, ConfirmDelete withDelegate, ProjectInfo thePI)
    {
        myConfirmDelete = withDelegate;
        variableString = withName;

        Texture2D thumbtexture = thePI.getThumbnailTexture();

        if (thumbtexture != null)
        {
            regImage.name = "CustomProjectThumbnail";
            Rect tempRect = new Rect(0, 0, thumbtexture.width, thumbtexture.height);
            Vector2 tempPivot = new Vector2(0.5f, 0.5f);
            regImage.sprite = Sprite.Create(thumbtexture, tempRect, tempPivot);
            svgImage.gameObject.SetActive(false);
            regImage.gameObject.SetActive(true);
        }
        else
        {
            string thumbstring = thePI.getThumbnail();
            regImage.name = thumbstring;
            regImage.sprite = GameControl.instance.resources.GetBackgroundSprite(thumbstring);
            if (regImage.sprite == null)
            {
                svgImage.vectorGraphics = GameControl.instance.resources.GetSVG(thumbstring);
                svgImage.gameObject.SetActive(true);
                regImage.gameObject.SetActive(false);
            }
            else
            {
                svgImage.gameObject.SetActive(false);
                regImage.gameObject.SetActive(true);
            }
        }

        confirmText.text = variableString;
    }
	
	public void noHit(){
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The callback runs first, while the panel still exists; myConfirmDelete must have been set by
	/// showIt.
	/// </summary>
	public void yesHit(){
		myConfirmDelete(variableString);
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}

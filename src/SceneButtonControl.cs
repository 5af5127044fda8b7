/*
 * One tile in the project screen's scene list, also used for the new-scene tile. setMe fills in
 * the title and thumbnail. Each handler forwards to the owning ProjectScreenControl (psc) using
 * the title text as the key, so psc must be set first. psc sets amHighlighted, and drawHightlight
 * shows it.
 */
using UnityEngine;
using SVGImporter;
using UnityEngine.UI;

public class SceneButtonControl : MonoBehaviour {

	public ProjectScreenControl psc;

	public Text titleText;
	public Text lastEditedText;
	public Image sceneImage;
	public SVGImage sceneImageSVG;
	public RectTransform myRect;

	public InputField sceneTitleInput;
	public GameObject sceneTitleButton;

	public Image backgroundImage;
	public Color backgroundBasic;
	public Color backgroundHighlight;
	public bool amHighlighted;

	/// <summary>
	/// A stored thumbnail texture wins and is wrapped in a centred sprite. Otherwise the named
	/// built-in thumbnail is looked up first as a background sprite, then as an SVG, and exactly
	/// one of the two images is left active.
	/// </summary>
	public void setMe(SceneInfo theSI){
		titleText.text = theSI.title;
		lastEditedText.text = string.Empty;
		if(theSI.thumbnailTexture != null){
			// use the thumbnailimage
			sceneImage.name = "CustomSceneThumbnail";
			Rect rect = new Rect(0, 0, theSI.thumbnailTexture.width, theSI.thumbnailTexture.height);
			Vector2 pivot = new Vector2(0.5f, 0.5f);
			sceneImage.sprite = Sprite.Create(theSI.thumbnailTexture, rect, pivot);
			sceneImageSVG.gameObject.SetActive(false);
			sceneImage.gameObject.SetActive(true);
		}else{			
			// use the built in thumbnail
			sceneImage.name = theSI.thumbnail;
			sceneImage.sprite = GameControl.instance.resources.GetBackgroundSprite(theSI.thumbnail);
			if(sceneImage.sprite == null){
				sceneImageSVG.vectorGraphics = GameControl.instance.resources.GetSVG(theSI.thumbnail);
				sceneImageSVG.gameObject.SetActive(true);
				sceneImage.gameObject.SetActive(false);
			}else{
				sceneImageSVG.gameObject.SetActive(false);
				sceneImage.gameObject.SetActive(true);
			}
		}
	}

	public void setMeNew(){

	}

	/// <summary>
	/// A null titleText marks the new-scene tile, so clicking it creates a scene instead of opening
	/// one.
	/// </summary>
	public void hitMe(){
		if(titleText == null){
			psc.hitNewScene();
		}else{
			layoutHit();
		}

	}

	public void playHit(){
		psc.hitThisScene_play(titleText.text);
	}

	/// <summary>
	/// Holding C or V turns duplicate into a paste step. This button becomes psc.javascriptTrigger
	/// so finishPaste lands here later, and the JSON is escaped into one line; {"a":'b'} becomes
	/// {\"a\":\'b\'}. Without those keys the scene is duplicated.
	/// </summary>
	public void duplicateMe(){
		if(Input.GetKey(KeyCode.C) || Input.GetKey(KeyCode.V)){
			psc.javascriptTrigger = this;

			string initVal = psc.grabSceneJSON(this);
			initVal = initVal.Replace("\"","\\\"");
			initVal = initVal.Replace("\r",string.Empty);
			initVal = initVal.Replace("\n",string.Empty);
			initVal = initVal.Replace("'","\\'");
			Debug.Log(initVal);
		}else{
			psc.duplicateThisScene(titleText.text);
		}
	}

	public void scriptHit(){
		psc.hitThisScene_scriptor(titleText.text);
	}

	public void layoutHit(){
		psc.hitThisScene_layout(titleText.text);
	}

	// method for drawing the background as highlighted
	public void drawHightlight(){
		if(amHighlighted){
			backgroundImage.color = backgroundHighlight;
			titleText.color = Color.white;
		}else{
			backgroundImage.color = backgroundBasic;
			titleText.color = Color.black;
		}
	}

	public void highlightMe(){
		psc.setToHighlight(this);
	}

	public void deleteMe(){
		psc.deleteThisScene(titleText.text);
	}

	public void hitEditName(){
		sceneTitleButton.SetActive(false);
		sceneTitleInput.gameObject.SetActive(true);
		sceneTitleInput.text = titleText.text;
	}

	/// <summary>
	/// The editor closes first. The list is rebuilt only if the rename is accepted; otherwise the
	/// title keeps its old text.
	/// </summary>
	public void finishEditName(){
		sceneTitleButton.SetActive(true);
		sceneTitleInput.gameObject.SetActive(false);
		bool finStat = SaveToPrefs.changeSceneTitle(psc.projectName, titleText.text, sceneTitleInput.text);
		if(finStat){
			psc.populateScenes();
		}
	}

	public void blockScreen(){
		psc.blockPanel.SetActive(true);
	}

	public void unblockScreen(){
		psc.blockPanel.SetActive(false);
	}

	public void finishPaste(string retVal){
		Debug.Log(retVal);
		// A null result means nothing was pasted. Otherwise the text replaces the scene's stored
		// JSON and the list is rebuilt.
		if(retVal == null){
			return;
		}

		// update the json, reload the scene bro
		psc.setSceneJSON(this, retVal);
		psc.populateScenes();
	}
}

/*
 * Sets up one picker button for a named background or furniture item. It looks up the item's
 * artwork through GameControl's resources: an SVG asset first, then a sprite, and for furniture an
 * SVGRenderer on a prefab. It then scales that artwork to fit the button. Pressing and releasing
 * on the button selects the item. If the pointer leaves while pressed, a furniture drag starts
 * instead. hitMe, onMouseUp and onHoverOut all share wasPressed, and the last two reset it.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class FurnitureButtonControl : MonoBehaviour {
public GameObject buttonTextHolder;
	public Text buttonText;
	public Image backgroundSprite;
	public Image foregroundSprite;
	public SVGImage foregroundSVG;

	public string nameIs;
	public bool isBackground;
	public ObjectPanelControl objectPanelControl;
	Color baseColor;
	Color hoverColor;
	public bool isSVG;
	bool wasPressed = false;

	public FurnitureButtonControl() { }

	public void setIt(string nameI, bool isBack) {
		nameIs = nameI;
		// An empty name hides the button and returns before any other field is set, so colours,
		// isBackground and artwork keep their earlier values.
		if (nameIs == string.Empty) {
			gameObject.SetActive(false);
			return;
		} else {
			gameObject.SetActive(true);
		}

		baseColor = backgroundSprite.color;
		// The hover colour is the base colour darkened to 80% with alpha 1; for example base (1,
		// 0.5, 0) gives (0.8, 0.4, 0).
		hoverColor =  new Color(0.8f * baseColor.r, 0.8f * baseColor.g, 0.8f * baseColor.b);
		buttonTextHolder.SetActive(false);
		buttonText.text = nameIs;
		isBackground = isBack;

		SVGAsset s = GameControl.instance.resources.GetSVG(nameIs);
		isSVG = false;

		if (isBackground) {
			// The object names are swapped by kind: for backgrounds the backdrop image takes the
			// item name, and for furniture the foreground image does.
			backgroundSprite.name = nameIs;
			foregroundSprite.name = "foregroundImage";

			if (s != null) {
				isSVG = true;
				foregroundSVG.vectorGraphics = s;
				foregroundSVG.gameObject.SetActive(true);
				foregroundSprite.gameObject.SetActive(false);
			} else {
				foregroundSprite.sprite = GameControl.instance.resources.GetBackgroundSprite(nameIs);
				foregroundSprite.gameObject.SetActive(true);
				foregroundSVG.gameObject.SetActive(false);
			}			
		} else {
			backgroundSprite.name = "backgroundImage";
			foregroundSprite.name = nameIs;

			if (s != null) {
				isSVG = true;
				foregroundSVG.vectorGraphics = s;
				foregroundSVG.gameObject.SetActive(true);
				foregroundSprite.gameObject.SetActive(false);
			} else {
				foregroundSprite.sprite = GameControl.instance.resources.GetSprite(nameIs);
				foregroundSprite.gameObject.SetActive(true);
				foregroundSVG.gameObject.SetActive(false);
			}

			// The prefab fallback applies only to furniture, and only when neither an SVG asset
			// nor a sprite was found.
			if ((s == null)&&(foregroundSprite.sprite == null)) {
				GameObject newO = GameControl.instance.resources.getPrefab(nameIs);
				if ((newO != null)&&(newO.GetComponent<SVGImporter.SVGRenderer>() != null)) {
					isSVG = true;
					foregroundSVG.vectorGraphics = newO.GetComponent<SVGImporter.SVGRenderer>().vectorGraphics;
					foregroundSVG.gameObject.SetActive(true);
					foregroundSprite.gameObject.SetActive(false);
				}
			}
		}

		resizeMe();
	}

	public void resizeMe() {
		// sizes...
		float imageWidth = 95f;
		float imageHeight = 115f;
		float wide = 1;
		float high = 1;

		if (isSVG && (foregroundSVG.vectorGraphics != null)) {
			high = foregroundSVG.vectorGraphics.bounds.size.y;
			wide = foregroundSVG.vectorGraphics.bounds.size.x;
		} else {
			if (foregroundSprite.sprite != null) {
				wide = foregroundSprite.sprite.texture.width;
				high = foregroundSprite.sprite.texture.height;
			}
		}

		// The target box is 56x89 for backgrounds and 46x83 for furniture.
		imageWidth = 56f;
		imageHeight = 89f;

		if (isBackground == false) {
			imageWidth = 46f;
			imageHeight = 83f;
		}

		float s = 1f;

		// With zero width or height, no ratio can be computed, so the earlier size and scale are
		// left unchanged.
		if (wide == 0 || high == 0) {
			return;
		}

		// Example, furniture sprite 200x100: 46/200 = 0.23 and 83/100 = 0.83, so the scale is
		// 0.23.
		float wideRat = imageWidth / wide;
		float highRat = imageHeight / high;

		s = Mathf.Min(wideRat, highRat);
		if (isSVG == false) {
			// Sprites are never scaled above 1. A 20x30 furniture sprite gives ratios 2.3 and
			// about 2.77, so it is clamped to 1. SVG artwork may scale up.
			s = Mathf.Min(1f, s);
		}

		if (isSVG == false) {
			// The rect is set to the artwork's natural size and then scaled uniformly, so it shows
			// at wide*s by high*s.
			foregroundSprite.rectTransform.sizeDelta = new Vector2(wide, high);
			foregroundSprite.transform.localScale = s * Vector3.one;
		}

		if (isSVG == true) {
			foregroundSVG.rectTransform.sizeDelta = new Vector2(wide, high);
			foregroundSVG.transform.localScale = s * Vector3.one;
		}
	}

	public void hitMe() {
		wasPressed = true;
	}

	public void onMouseUp() {
		if (wasPressed) {
			if (isBackground) {
				objectPanelControl.bookNavigation.setBackground(nameIs);
			} else {
				objectPanelControl.hitObjectButton(nameIs);
			}
		}
		// wasPressed is cleared on every release, so a release that did not start with hitMe on
		// this button selects nothing.
		wasPressed = false;
	}

	public void onHoverOver() {
		backgroundSprite.color = hoverColor;
	}

	public void onHoverOut() {
		// Leaving while pressed hands furniture to a drag; for backgrounds it only resets the
		// colour and the press.
		if (wasPressed) {
			if (isBackground) {

			} else {
				objectPanelControl.hitObjectDrag(nameIs);
			}
		}
		backgroundSprite.color = baseColor;
		wasPressed = false;
	}
}

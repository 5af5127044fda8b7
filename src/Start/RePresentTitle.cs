// The start (build scene 2: RePresentTitle, the game front end's title) and the prefabs that its scripts load.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static partial class Program {

	// The states shipped under Assets/StreamingAssets/NewProjectSystem, one project each.
	static readonly string[] states = { "Connecticut" };

	/// <summary>
	/// Builds the title canvas with main, credits, state-select and continue panels, and a curtain.
	/// Each button is wired to the title scene control.
	/// </summary>
	static void RePresentTitle(){
		GameControlObject();
		Events();
		RectTransform canvas = Canvas("Canvas");
		RePresentTitleScene title = canvas.gameObject.AddComponent<RePresentTitleScene>();

		title.mainPanel = Obj("MainPanel", canvas);
		Button start = Btn("StartButton", title.mainPanel.transform, title, "startButtonHit");
		title.startImage = start.GetComponent<Image>();
		// The normal sprite is shown first. The hover handlers wired below swap between it and the
		// hover sprite.
		title.startSprite = Placeholder("Start");
		title.startSpriteHover = Placeholder("StartHover");
		title.startImage.sprite = title.startSprite;
		On(start.gameObject, EventTriggerType.PointerEnter, title, "OnStartHover");
		On(start.gameObject, EventTriggerType.PointerExit, title, "OnStartHoverEnd");
		Button credits = Btn("CreditsButton", title.mainPanel.transform, title, "OnCreditsOpen");
		title.creditsImage = credits.GetComponent<Image>();
		title.creditsSprite = Placeholder("Credits");
		title.creditsSpriteHover = Placeholder("CreditsHover");
		title.creditsImage.sprite = title.creditsSprite;
		On(credits.gameObject, EventTriggerType.PointerEnter, title, "OnCreditsHover");
		On(credits.gameObject, EventTriggerType.PointerExit, title, "OnCreditsHoverEnd");

		title.creditsPanel = Obj("CreditsPanel", canvas);
		title.creditsPanelImage = title.creditsPanel.AddComponent<Image>();
		title.creditsPanelImage.type = Image.Type.Filled;
		// The credits panel is a filled image at zero fill, so it starts with nothing drawn.
		title.creditsPanelImage.fillAmount = 0f;
		Label("CreditsText", title.creditsPanel.transform, "Credits");
		Btn("CloseButton", title.creditsPanel.transform, title, "OnCreditsClose", "Close");

		title.stateSelectPanel = Obj("StateSelectPanel", canvas);
		// Each state gets a button built with no target, then a listener that passes the state's
		// name. The "Connecticut" button calls pickedState("Connecticut").
		foreach (string state in states) {
			Btn(state + "Button", title.stateSelectPanel.transform, null, null, state).onClick.AddPersistentListener(title, "pickedState", state);
		}
		Btn("BackButton", title.stateSelectPanel.transform, title, "toMainHit", "Back");

		title.continuePanel = Obj("ContinuePanel", canvas);
		Btn("ContinueButton", title.continuePanel.transform, title, "continueHit", "Continue");
		Btn("RestartButton", title.continuePanel.transform, title, "restartHit", "Restart");
		Btn("BackButton", title.continuePanel.transform, title, "toMainHit", "Back");

		// The black curtain is the canvas's last child, so it draws over every panel built before
		// it.
		title.curtain = Add<Image>("Curtain", canvas);
		title.curtain.color = Color.black;
	}

	// A blank placeholder for art that is not in the repository.
	static Sprite Placeholder(string name){
		// The sprite covers the whole 2 by 2 texture with its pivot at the center.
		Texture2D tex = new Texture2D(2, 2);
		tex.name = name;
		return Sprite.Create(tex, new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
	}
}

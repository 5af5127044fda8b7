/*
 * Runs the title menu. It fades a black curtain out, plays the theme, and switches between the
 * main, credits, state-select and continue panels. Start leads to the continue panel when
 * RepresentTracker allows it, or else to state selection. Picking a state points the tracker and
 * GameControl at that folder and the first tutorial scene. Both ways into play play a click and
 * show GameControl's transition, whose callback loads the scenario runner through
 * RepresentTracker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RePresentTitleScene : MonoBehaviour
{
	public Image startImage;
	public Sprite startSprite;
	public Sprite startSpriteHover;
	public Image creditsImage;
	public Sprite creditsSprite;
	public Sprite creditsSpriteHover;
	public Image curtain;
	public Image creditsPanelImage;
	public GameObject mainPanel;
	public GameObject creditsPanel;
	public GameObject stateSelectPanel;
	public GameObject continuePanel;

	public void Awake()
	{
		// The fade starts in Awake, so it begins before Start runs.
		StartCoroutine(RaiseCurtainRoutine());
	}

	// Use this for initialization
	public void Start()
	{
		GameControl.instance.sound.PlayThemeSong();
		mainPanel.SetActive(true);
		creditsPanel.SetActive(false);
		stateSelectPanel.SetActive(false);
		continuePanel.SetActive(false);
		GameControl.instance.inGameMenu.gameObject.SetActive(false);
	}

	public void startButtonHit()
	{
		// Continue is offered only when the tracker allows it and the last scene was not the first
		// tutorial; otherwise state selection opens.
		if(RepresentTracker.continueAllowed && RepresentTracker.lastJSONUsed != "0Tutorial 1")
		{
			continuePanel.SetActive(true);
			mainPanel.SetActive(false);
		}
		else
		{
			stateSelectPanel.SetActive(true);
			mainPanel.SetActive(false);
			continuePanel.SetActive(false);
			creditsPanel.SetActive(false);
		}
	}

	public void continueHit()
	{
		Debug.Log("continuing...");
		OnStartPlayingRePresent();
	}

	public void restartHit()
	{
		// Clearing the flag makes startButtonHit take the state-select branch.
		RepresentTracker.continueAllowed = false;
		Debug.Log ("restarting...");
		startButtonHit();
	}

	public void toMainHit()
	{
		mainPanel.SetActive(true);
		creditsPanel.SetActive(false);
		stateSelectPanel.SetActive(false);
		continuePanel.SetActive(false);
	}

	public void pickedState(string whichOne)
	{
		// Every new run starts at "0Tutorial 1" inside the chosen folder.
		RepresentTracker.folderForJSON = whichOne;
		RepresentTracker.lastJSONUsed = "0Tutorial 1";
		GameControl.instance.projectName = whichOne;
		GameControl.instance.sceneName = "0Tutorial 1";
		Debug.Log("picked state: "+whichOne);
		OnStartPlayingRePresent();
	}

	// When the transition shows the game will be prepared, then the game can be started on the callback
	private void OnTransitionShowing()
	{
		RepresentTracker.toScenarioRunnerHit();
	}

	// Raise the curtain
	private IEnumerator RaiseCurtainRoutine()
	{
		// Alpha falls from 1 to 0 over half a second because the clock is doubled; at clock 0.25
		// the alpha is 0.5. Lerp clamps to 0, which ends the loop.
		float clock = 0;
		Color curtainColor = new Color(0, 0, 0, 1);
		while(curtain.color.a > 0)
		{
			curtainColor = new Color(0, 0, 0, Mathf.Lerp(1, 0, clock*2f));
			curtain.color = curtainColor;
			clock += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	public void OnStartPlayingRePresent()
	{
		GameControl.instance.sound.PlayClick();
		// The Unity scene loads only when the transition calls OnTransitionShowing.
		GameControl.instance.transition.Show(OnTransitionShowing);
	}

	public void OnStartHover()
	{
		startImage.sprite = startSpriteHover;
	}

	public void OnStartHoverEnd()
	{
		startImage.sprite = startSprite;
	}

	public void OnCreditsHover()
	{
		creditsImage.sprite = creditsSpriteHover;
	}

	public void OnCreditsHoverEnd()
	{
		creditsImage.sprite = creditsSprite;
	}

	public void OnCreditsOpen()
	{
		StartCoroutine(ShowCreditsRoutine());
	}

	public void OnCreditsClose()
	{
		StartCoroutine(HideCreditsRoutine());
	}

	/// <summary>
	/// Fills the credits panel from 0 to 1 over 0.2 seconds (clock times 5). Turning raycastTarget
	/// on makes the panel catch clicks meant for the menu behind it.
	/// </summary>
	private IEnumerator ShowCreditsRoutine()
	{
		mainPanel.SetActive(true);
		creditsPanel.SetActive(true);
		stateSelectPanel.SetActive(false);
		continuePanel.SetActive(false);

		GameControl.instance.sound.PlayClick();
		float clock = 0;
		creditsPanelImage.raycastTarget = true;
		while(creditsPanelImage.fillAmount < 1)
		{
			creditsPanelImage.fillAmount = Mathf.Lerp(0, 1, clock*5);
			clock += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Turns raycastTarget off before the fade so the main menu can be clicked during it, and
	/// deactivates the credits panel only once the fill reaches 0.
	/// </summary>
	private IEnumerator HideCreditsRoutine()
	{
		GameControl.instance.sound.PlayClick();
		mainPanel.SetActive(true);
		stateSelectPanel.SetActive(false);
		continuePanel.SetActive(false);
		float clock = 0;
		creditsPanelImage.raycastTarget = false;
		while(creditsPanelImage.fillAmount > 0)
		{
			creditsPanelImage.fillAmount = Mathf.Lerp(1, 0, clock*5);
			clock += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		creditsPanel.SetActive(false);
	}
}

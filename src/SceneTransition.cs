/*
 * Covers the screen by filling topLevelPanel from 0 to 1, then uncovers it, optionally after
 * showing a message. Show fills the panel over transitionDuration and then invokes the callback.
 * ShowMessageAndHide reveals the message panel over textDuration, holds it for holdDuration, then
 * empties the panel while fading the theme song. The hiding flag and the shared clock let a new
 * message replace the text of a hide already in progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneTransition : MonoBehaviour {

    public float transitionDuration = 1;
    public float holdDuration = 2;
    public float textDuration = 0.25f;

    public Text leadInText;
    public Image topLevelPanel;
    public Image messagePanel;
    private float clock;
    public GameObject transitionImage;
    public bool hiding;
    public bool atAllActive;
    public delegate void ShowCallbackDelegate();

    public void Show(ShowCallbackDelegate callback) {
        atAllActive = true;
        transitionImage.SetActive(false);
        leadInText.alignment = TextAnchor.MiddleCenter;
        leadInText.rectTransform.anchoredPosition = new Vector2(0, leadInText.rectTransform.anchoredPosition.y);
        leadInText.text = string.Empty;
        // Only a fully empty panel animates; a partly or fully covered panel runs the callback at
        // once.
        if (topLevelPanel.fillAmount == 0) {
            StartCoroutine(ShowRoutine(callback));
        } else {
            callback();
        }

    }

    public void ShowMessageAndHide(string message) {

        atAllActive = true;
        transitionImage.SetActive(false);
        leadInText.alignment = TextAnchor.MiddleCenter;
        leadInText.rectTransform.anchoredPosition = new Vector2(0, leadInText.rectTransform.anchoredPosition.y);
        leadInText.text = string.Empty;
        // "None"/"none" means no message: the panel hides with no text, unless it is hidden or
        // a hide is already running.
        if (message == "None" || message == "none")
        {
            message = string.Empty;
            if (!hiding && topLevelPanel.fillAmount > 0)
                StartCoroutine(HideRoutine(string.Empty));
        }
        // StartCoroutine runs HideRoutine up to its first yield before returning, so after the
        // "None" branch hiding is already true here and no second hide starts.
        if (!hiding) {
            if (topLevelPanel.fillAmount > 0) {
                StartCoroutine(HideRoutine(message));
            }
        } else {
            leadInText.text = message;
            // Resetting the clock restarts whichever phase the running hide is in.
            clock = 0;
        }

    }

    private IEnumerator ShowRoutine(ShowCallbackDelegate callback) {

        atAllActive = true;
        clock = 0;
        topLevelPanel.fillAmount = 0;
        messagePanel.fillAmount = 0;
        yield return null;
        while (topLevelPanel.fillAmount < 1) {
            // With transitionDuration 1, the panel is half filled after 0.5 s; Lerp clamps t, so
            // the loop ends once the clock reaches the duration.
            topLevelPanel.fillAmount = Mathf.Lerp(0, 1, clock / transitionDuration);
            yield return new WaitForEndOfFrame();
            clock += Time.deltaTime;
        }
        callback();

    }

    private IEnumerator HideRoutine(string message) {
        atAllActive = true;
        hiding = true;
        if (message == "none" || message == "None")
        {
            message = string.Empty;
        }
        leadInText.text = message;
        messagePanel.fillAmount = 0;
        clock = 0;
        if (message != string.Empty) {
            while (messagePanel.fillAmount < 1) {
                messagePanel.fillAmount = Mathf.Lerp(0, 1, clock / textDuration);
                yield return new WaitForEndOfFrame();
                clock += Time.deltaTime;
            }
            yield return  new WaitForSeconds(holdDuration);
        }
        
        clock = 0;
        // The panel snaps to full cover first, so the unfill always starts from 1.
        topLevelPanel.fillAmount = 1;
        GameControl.instance.sound.FadeOutThemeSong();
        while (topLevelPanel.fillAmount > 0) {
            topLevelPanel.fillAmount = Mathf.Lerp(1, 0, clock / transitionDuration);
            yield return new WaitForEndOfFrame();
            clock += Time.deltaTime;
        }
        hiding = false;
        atAllActive = false;

    }
}

/*
 * Drives the scene's dialogue display. ShowDialog either hands a line to a speaker object that has
 * its own text, or types it into a shared bubble placed beside the speaker and kept inside the
 * canvas. The typing coroutine reveals text by wrapping the unrevealed tail in a transparent color
 * tag. When typing finishes or is skipped, it calls ShowChoices, which turns the choices stored by
 * SetChoices into clickable scene objects or up to four spawned buttons. Next writes any
 * open-response answer to a variable, marks the current state done and hides a speaker that was
 * shown only for this line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class DialogBox : MonoBehaviour
{

    public Camera mainCam;
    public Canvas thisCanvas;

    public GameObject choicePanel; // choise panel
    public GameObject speakerPanel; //speaker panel
    public GameObject speakerText;
    public GameObject choiceLayout;

    public Text dialogText; // dialog text
    public CharacterSpeakBubble cSpeakBubble;
    public InputField openResponseInput;

    private List<DialogChoiceTextButton> choiceButtons = new List<DialogChoiceTextButton>();
    private bool choiceClosed = false;
    public GameObject sceneControl; // scene control obj for quitting, next time, and etc.
    /// <summary>
    /// Becomes true once choices or the open-response input are on screen. While true, the end of
    /// typing does not enable Next, and TurnOnOpenResponse returns at once.
    /// </summary>
    public bool choicesShown = false;
    public List<IndexAndContent> currentChoices;

    public int status;

    /// <summary>
    /// Gates Next for keys and screen clicks. While it is false, those same inputs set skipTyping,
    /// so the line being typed completes at once.
    /// </summary>
    private bool nextEnabled = false;
    /// <summary>
    /// Kept so that a new line stops the previous typing first; otherwise two coroutines would
    /// overwrite dialogText on alternate frames.
    /// </summary>
    private Coroutine typingCoroutine = null;

    /// <summary>
    /// True only when ShowDialog had to activate a hidden speaker object, so that Next can
    /// deactivate it again afterwards.
    /// </summary>
    private bool shouldHideSpeaker = false;
    private GameObject theLastSpeaker = null;

    //open repsonse stuff
    public GameObject defaultInputText, defaultInputButton;
    /// <summary>
    /// Start as the default button and input for each open response; TurnOnOpenResponse may swap in
    /// scene objects named by the choice node.
    /// </summary>
    private GameObject inputTextObject, inputTextButton;
    public InputField inputTextField;
    string inputFieldWas;
    /// <summary>
    /// Saved from the scene objects before they are taken over; TurnOffOpenResponse restores the
    /// two visibility flags.
    /// </summary>
    bool inputFieldWasVisible, inputButtonWasVisible;

    /// <summary>
    /// True only while TurnOffOpenResponse clears and disables the fields, so endEditOpenResponse
    /// ignores any call made during that time.
    /// </summary>
    private bool muteOpenResponse = false;

    /// <summary>
    /// Read by typingText on each frame; once set, the rest of the line appears at once.
    /// </summary>
    private bool skipTyping = false;

    void Start()
    {
        currentChoices = new List<IndexAndContent>();
        choicesShown = false;
        choiceClosed = false;
    }

    void Update()
    {
        // Keyboard counterpart of mouseClickedScreen: the first press finishes the line being
        // typed, and a later press advances.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            if (nextEnabled)
                Next();
            else
                skipTyping = true;
        }
    }

    public void mouseClickedScreen() {
        if (nextEnabled)
            Next();
        else
            skipTyping = true;
    }

    public void toMenuHit() {
        RepresentTracker.toMenuHit();
    }


    public void ShowDialog(GameObject speaker, string text) {
        ShowDialog(speaker, text, false);
    }

    /// <summary>
    /// A non-null speaker must carry an ObjectControl. If that control has its own text, the line
    /// is typed there and the shared bubble is left untouched.
    /// </summary>
    public void ShowDialog(GameObject speaker, string text, bool speaking)
    {
        if (speaker != null && speaker.GetComponent<ObjectControl>().myText != null)
        {
            shouldHideSpeaker = !speaker.activeSelf;
            theLastSpeaker = speaker;
            speaker.SetActive(true);
            speaker.GetComponent<ObjectControl>().typeText(text, 30, null);
            return;
        }

        shouldHideSpeaker = false;
        theLastSpeaker = speaker;

        // From here the shared bubble is used, so any speaker given is only a position reference
        // and is never hidden by Next.
        cSpeakBubble.gameObject.SetActive(true);

        // choiceClosed is set here only, when no choices are pending; ShowChoices resets it to
        // false.
        if (!choiceClosed)
        {
            if (currentChoices.Count == 0)
            {
                choiceClosed = true;
            }
        }

        if (typingCoroutine != null) {
            StopCoroutine(typingCoroutine);
        }

        // A null text keeps the previous text in dialogText and starts no typing, so Next is not
        // enabled by typing.
        if (text != null)
            typingCoroutine = StartCoroutine(typingText(text));

        RectTransform rt = speakerPanel.GetComponent<RectTransform>();
        // Only the width depends on whether a speaker is given; the height stays as laid out and
        // drives the vertical placement below.
        if (speaker == null)
        {
            rt.sizeDelta = new Vector2(637, rt.sizeDelta.y);
        }
        else
        {
            rt.sizeDelta = new Vector2(437, rt.sizeDelta.y);
        }

        Vector3 speakerPos = Vector3.zero;
        if (speaker != null)
        {

            rt.pivot = new Vector2(0.5f, 0.5f);

            RectTransform canvasRect = thisCanvas.GetComponent<RectTransform>();
            RectTransform speakerTextRect = speakerText.GetComponent<RectTransform>();
            float cRectWidthOver2 = canvasRect.sizeDelta.x * 0.5f;
            float cRectHeightOver2 = canvasRect.sizeDelta.y * 0.5f;
            float speakerBubbleHalfWidth = rt.sizeDelta.x * 0.5f;
            float speakerBubbleHalfHeight = rt.sizeDelta.y * 0.5f;

            RectTransform spRect = speaker.GetComponent<RectTransform>();

            // Treats the speaker's anchored position as its centre. Adding half its height and
            // half the bubble's height puts the bubble's bottom edge on the speaker's top edge.
            // Example: a speaker at y=0 with height 200 and a bubble height of 100 give newY =
            // 150.
            float newX = spRect.anchoredPosition.x;
            float newY = spRect.anchoredPosition.y;
            Vector2 tempS = 0.5f * spRect.sizeDelta;
            newY += speakerBubbleHalfHeight;
            newY += tempS.y;

            float yTop = newY + speakerBubbleHalfHeight;
            float yBot = newY - speakerBubbleHalfHeight;

            bool overlapsAbove = false;

            // The bubble must stay 10 units clear of a band 80 units high at the canvas top. If it
            // would cross, it is pinned below that band and moved beside the speaker instead.
            // Example: a canvas height of 1080 gives a limit of 540-80 = 460, so a bubble with
            // half height 50 is pinned at newY = 400.
            if (yTop + 10 > cRectHeightOver2 - 80)
            {
                newY = cRectHeightOver2 - 80 - speakerBubbleHalfHeight - 10;
                overlapsAbove = true;
            }
            else if (yBot - 10 < -cRectHeightOver2 + 100)
            {
                newY = -cRectHeightOver2 + 100 + speakerBubbleHalfHeight + 10;
            }

            // Above the speaker, the bubble's outer edge sits 10 units inside the speaker's outer
            // edge, so the bubble extends toward the canvas centre. For a speaker right of centre,
            // the panel and its text get an x scale of -1.
            if (!overlapsAbove)
            {
                newY += 10;
                if (spRect.anchoredPosition.x > 0)
                {
                    newX += -speakerBubbleHalfWidth + tempS.x - 10;
                    rt.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                    speakerTextRect.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                }
                else
                {
                    newX += speakerBubbleHalfWidth - tempS.x + 10;
                    rt.localScale = new Vector3(1, 1, 1);
                    speakerTextRect.localScale = Vector3.one;
                }
            }
            else
            {
                // Pinned at the top, the bubble goes beside the speaker on the centre side, with a
                // 10-unit gap between the two edges.
                if (spRect.anchoredPosition.x > 0)
                {
                    newX -= speakerBubbleHalfWidth + tempS.x + 10;
                    rt.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                    speakerTextRect.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
                }
                else
                {
                    newX += speakerBubbleHalfWidth + tempS.x + 10;
                    rt.localScale = Vector3.one;
                    speakerTextRect.localScale = Vector3.one;
                }
            }

            // The style code passed to setBubble differs only by placement: one code for bubbles
            // beside the speaker and another for bubbles above it.
            string typeString = "s3";
            if (!overlapsAbove)
                typeString = "d1";

            float xRight = newX + speakerBubbleHalfWidth + 10;
            float xLeft = newX - speakerBubbleHalfWidth - 10;

            // The horizontal clamp runs after the side is chosen, so near a canvas edge the bubble
            // may overlap the speaker. Example: a canvas width of 1920 and a bubble width of 437
            // cap newX at 960-218.5-10 = 731.5.
            if (xRight > cRectWidthOver2)
            {
                newX = cRectWidthOver2 - speakerBubbleHalfWidth - 10;
            }
            else if (xLeft < -cRectWidthOver2)
            {
                newX = -cRectWidthOver2 + speakerBubbleHalfWidth + 10;
            }



            cSpeakBubble.setBubble(false, speaking, typeString);
            rt.anchoredPosition = new Vector2(newX, newY);

        }
        else
        {
            // Without a speaker, empty text puts the panel centred at y=400. During a choice
            // state, the top edge is pinned at y=180 and the panel hangs below it. Otherwise the
            // bottom edge stands at y=-282. SceneStates.instance.currentState must be set.
            if (text == null || text == "") //narrative
            {
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.anchoredPosition = new Vector2(0, 400);
            }
            else
            {
                if (SceneStates.instance.currentState.getType() == "choice")
                {
                    rt.pivot = new Vector2(0.5f, 1);
                    rt.anchoredPosition = new Vector2(0, 180);
                }
                else
                {
                    rt.pivot = new Vector2(0.5f, 0);
                    rt.anchoredPosition = new Vector2(0, -180 - 81 - 21);
                }
            }
            cSpeakBubble.setBubble(true, false, "d2");
        }


    }

    /// <summary>
    /// The current state must be a ChoiceStateNode. The default button and input are used unless
    /// the node names scene objects that are found; their visibility is saved first so that
    /// TurnOffOpenResponse can restore it.
    /// </summary>
    public void TurnOnOpenResponse() {
        if (choicesShown)
            return;
        ChoiceStateNode sn = SceneStates.instance.currentState as ChoiceStateNode;
        inputTextButton = defaultInputButton;
        inputTextObject = defaultInputText;
        inputTextField = openResponseInput;
        inputFieldWas = "";
        inputFieldWasVisible = false;
        inputButtonWasVisible = false;
        if (sn.openResponseButton != null && sn.openResponseButton != "" && sn.openResponseButton.ToLower() != "Default") {
            ObjectControl oc = SceneSaveLoadInstance.instance.findObjectControl(sn.openResponseButton);
            if (oc != null) {
                inputTextButton = oc.gameObject;
                inputButtonWasVisible = oc.gameObject.activeSelf;
                // Made clickable with index -1 and empty text, which can't collide with the
                // 1-based indices that ShowChoices gives choice objects.
                oc.setAsClickable(-1, "", this);
            }
        }

        if (sn.openResponseTextObject != null && sn.openResponseTextObject != "" && sn.openResponseTextObject.ToLower() != "Default") {
            ObjectControl oc = SceneSaveLoadInstance.instance.findObjectControl(sn.openResponseTextObject);
            if (oc != null && oc.myText != null) {
                inputFieldWas = oc.myText.text;
                inputFieldWasVisible = oc.gameObject.activeSelf;
                Debug.Log(inputFieldWasVisible);
                inputTextObject = oc.gameObject;
                // The scene object's own InputField takes over. It starts empty, reports to this
                // box through dialogueBox, and its text becomes a raycast target so clicks reach
                // it.
                inputTextField = oc.myInputField;
                oc.setInputFieldActive(true);
                oc.myInputField.text = "";
                oc.dialogueBox = this;
                oc.myInputField.textComponent.raycastTarget = true;
            }
        }


        inputTextButton.SetActive(true);
        inputTextObject.SetActive(true);
        if (inputTextField != null)
            inputTextField.enabled = true;

        // Multiline input lets Return insert newlines; endEditOpenResponse advances only for
        // single-line input.
        if (sn.inputMultiline)
            inputTextField.lineType = InputField.LineType.MultiLineNewline;
        else
            inputTextField.lineType = InputField.LineType.SingleLine;
        // Selecting and activating the field lets the player type at once, without clicking first.
        inputTextField.Select();
        inputTextField.ActivateInputField();

        choicesShown = true;
    }

    /// <summary>
    /// Undoes TurnOnOpenResponse. It clears the default field, restores the saved visibility, and
    /// makes any borrowed scene objects non-clickable with their input turned off. Then it clears
    /// the dialog text and hides the bubble.
    /// </summary>
    public void TurnOffOpenResponse() {
        muteOpenResponse = true;
        openResponseInput.text = "";
        openResponseInput.GetComponent<OpenResponseControl>().setHeight();

        if (inputTextButton != null) {
            inputTextButton.SetActive(inputButtonWasVisible);
            if (inputTextButton != defaultInputButton)
                inputTextButton.GetComponent<ObjectControl>().setAsNonClickable();
        }
        if (inputTextObject != null) {
            inputTextObject.SetActive(inputFieldWasVisible);
        }

        if (inputTextField != null) {
            inputTextField.text = "";
            inputTextField.enabled = false;
            if (inputTextObject != defaultInputText) {
                inputTextObject.GetComponent<ObjectControl>().setInputFieldActive(false);
            }
        }

        ClearDialog();
        muteOpenResponse = false;
    }

    /// <summary>
    /// For single-line input, ending the edit submits the answer through Next, unless the left
    /// mouse button went down this frame. Clicking away therefore does not submit, and multiline
    /// input never advances here.
    /// </summary>
    public void endEditOpenResponse() {
        if (muteOpenResponse)
            return;

        ChoiceStateNode sn = SceneStates.instance.currentState as ChoiceStateNode;
        if (sn == null)
            return;
        if (!sn.inputMultiline) {
            if (!Input.GetMouseButtonDown(0)) {
                Next();
            }
        }
    }

    /// <summary>
    /// Reveals whatString at 30 characters per second of accumulated frame time. Example: after 0.5
    /// s, RoundToInt(15) shows 15 characters. Markup characters count toward that rate. The whole
    /// string is first laid out in a transparent colour, so the text already has its final size
    /// before any characters show.
    /// </summary>
    IEnumerator typingText(string whatString) {
        skipTyping = false;
        nextEnabled = false;
        bool running = true;
        float charPerTime = 30.0f;
        float timePassed = 0;
        dialogText.text = "<color=#00000000>" + whatString + "</color>";
        // Waits one frame, so the first revealed length comes from a full frame's deltaTime.
        yield return null;
        while (running) {
            timePassed += Time.deltaTime;
            int bitsInString = Mathf.RoundToInt(timePassed * charPerTime);
            // nextEnabled is set before ShowChoices runs. When choices exist, ShowChoices disables
            // Next again, so the player has to pick a choice instead.
            if (bitsInString >= whatString.Length || skipTyping) {
                running = false;
                if (!choicesShown)
                    nextEnabled = true;
                ShowChoices();
                dialogText.text = whatString;
            } else {
                dialogText.text = cleanTextString (whatString.Substring(0, bitsInString), whatString.Substring( bitsInString));
            }
            yield return null;
        }
    }

    /// <summary>
    /// Makes a reveal point that falls inside a tag render cleanly. A '&lt;' among the last three
    /// visible characters is cut along with what follows it, and a '&gt;' among the first four
    /// hidden characters is cut with what precedes it. Example: "Hi &lt;b" and
    /// "&gt;there&lt;/b&gt;" become "Hi " and "there&lt;/b&gt;".
    /// </summary>
    public static string cleanTextString(string partialString, string restOfString) {
        if (partialString.Length >= 3 && partialString[partialString.Length - 3] == '<')
            partialString = partialString.Remove(partialString.Length - 3);
        else if (partialString.Length >= 2 && partialString[partialString.Length - 2] == '<')
            partialString = partialString.Remove(partialString.Length - 2);
        else if (partialString.Length >= 1 && partialString[partialString.Length - 1] == '<')
            partialString = partialString.Remove(partialString.Length - 1);

        if (restOfString.Length >= 4 && restOfString[3] == '>')
            restOfString = restOfString.Remove(0, 4);
        else if (restOfString.Length >= 3 && restOfString[2] == '>')
            restOfString = restOfString.Remove(0, 3);
        else if (restOfString.Length >= 2 && restOfString[1] == '>')
            restOfString = restOfString.Remove(0, 2);
        else if (restOfString.Length >= 1 && restOfString[0] == '>')
            restOfString = restOfString.Remove(0, 1);

        // Open <b> and <i> tags in the visible part get closing tags appended. Closing tags in the
        // hidden part get openings prepended. Continuing the example, the hidden part becomes
        // "<b>there</b>", so each part is balanced inside the colour tag.
        int bs = 0;
        int its = 0;
        bs += System.Text.RegularExpressions.Regex.Matches(partialString, "<b>").Count;
        bs -= System.Text.RegularExpressions.Regex.Matches(partialString, "</b>").Count;
        its += System.Text.RegularExpressions.Regex.Matches(partialString, "<i>").Count;
        its -= System.Text.RegularExpressions.Regex.Matches(partialString, "</i>").Count;
        for (int b = 0; b < bs; b++) {
            partialString += "</b>";
        }
        for (int i = 0; i < its; i++) {
            partialString += "</i>";
        }

        bs = 0;
        its = 0;
        bs -= System.Text.RegularExpressions.Regex.Matches(restOfString, "<b>").Count;
        bs += System.Text.RegularExpressions.Regex.Matches(restOfString, "</b>").Count;
        its -= System.Text.RegularExpressions.Regex.Matches(restOfString, "<i>").Count;
        its += System.Text.RegularExpressions.Regex.Matches(restOfString, "</i>").Count;
        for (int b = 0; b < bs; b++) {
            restOfString = "<b>" + restOfString;
        }
        for (int i = 0; i < its; i++) {
            restOfString = "<i>" + restOfString;
        }

        return partialString + "<color=#00000000>" + restOfString + "</color>";
    }

    // BEGIN CHOICE METHODS
    public void ClearChoices()
    {
        choicesShown = false;
        if (currentChoices != null)
        {
            currentChoices.Clear();
        }
        foreach(DialogChoiceTextButton b in choiceButtons)
            GameObject.Destroy(b.gameObject);
        choiceButtons.Clear();
        SceneSaveLoadInstance.instance.setAllAsNonClickable();
        SceneSaveLoadInstance.instance.setEventsClickable();
    }

    public void ClearDialog()
    {
        dialogText.text = "";
        cSpeakBubble.gameObject.SetActive(false);
    }

    public void ShowChoices()
    {
        if (currentChoices.Count == 0)
            return;

        if (choiceClosed)
            choiceClosed = false;

        Vector2 basePos = speakerPanel.GetComponent<RectTransform>().anchoredPosition;
        basePos.y -= 0.5f * speakerPanel.GetComponent<RectTransform>().sizeDelta.y + 30;

        // Buttons are spaced 70 units apart and end at lowestYPos, half a button above the canvas
        // bottom. Example: a canvas height of 1080 gives lowestYPos = -505, and three choices
        // start at -365, then -435 and -505.
        Vector2 startPos = new Vector2(316, 200);
        float objectSize = 70; // height. scale with the UI dimension after dev.
        float lowestYPos = -0.5f * thisCanvas.GetComponent<RectTransform>().sizeDelta.y + 0.5f * objectSize;
        const int maxNumberOfChoices = 4;

        //allow max of 4 choices
        int numberOfChoicesMade = 0;
        // The current state must be a ChoiceStateNode.
        string ct = (SceneStates.instance.currentState as ChoiceStateNode).choiceType;
        if (currentChoices != null)
        {
            startPos = new Vector2(0, lowestYPos + (Mathf.Min (maxNumberOfChoices, currentChoices.Count) - 1) * objectSize);

            int c = 0;
            // c counts every choice, including skipped ones, so indices stay 1-based positions in
            // currentChoices; DialogChoiceTextButton stores c-1.
            foreach (IndexAndContent iac in currentChoices)
            {
                c++;
                // In advanced mode, a choice whose condition parses false is not offered at all.
                if (ct == "advanced" && !VariableParser.parseToBool(iac.conditional))
                {
                    continue;    
                }

                GameObject theObject = SceneSaveLoadInstance.instance.findGameObject(iac.owner);
                // Outside simple mode, a choice whose owner is a scene object makes that object
                // clickable instead of spawning a button. Such choices are not counted against the
                // four-button limit.
                if (ct != "simple" && theObject != null)
                {
                    theObject.GetComponent<ObjectControl>().setAsClickable(c, VariableParser.parseToString(iac.content), this);
	            }
                else if (numberOfChoicesMade < maxNumberOfChoices)
                {
                    numberOfChoicesMade++;
                    GameObject newChoice = (GameObject)Instantiate(Resources.Load("Velnefen_2017/ChoiceButton"));
                    DialogChoiceTextButton textEle = newChoice.GetComponent<DialogChoiceTextButton>();
                    textEle.SetText(VariableParser.parseToString(iac.content), c);
                    
                    textEle.dialogBox = this;
                    choiceButtons.Add(textEle);
                    // Staggers the buttons' appearance. Example: the third choice appears after
                    // 0.9 s.
                    textEle.setAppearance(c * 0.3f);
                    newChoice.transform.SetParent(choiceLayout.transform);
                    newChoice.transform.localScale = Vector3.one;
                    newChoice.GetComponent<RectTransform>().anchoredPosition = startPos;
                    // The shift after the loop moves the buttons by startPos.y + 70 - lowestYPos.
                    // Example: with three choices and one hidden, the buttons sit at -365 and -435
                    // and startPos ends at -505. The shift is then 70, so the buttons end at -435
                    // and -505.
                    startPos.y -= objectSize;
                }

            }
            // Hidden and object-shown choices made no button, so the buttons made move down to end
            // at the lowest position.
            for (int b = choiceButtons.Count - numberOfChoicesMade; b < choiceButtons.Count; b++)
                choiceButtons[b].GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, startPos.y + objectSize - lowestYPos);

            // Keys and clicks now only skip typing; Next stays disabled until a choice button
            // calls EnableNextButton.
            DisableNextButton();

            choicesShown = true;
        }

    }

    public void SetChoices(List<IndexAndContent> choiceList)
    {
        // Copies the list, so later changes to the caller's list do not alter the pending choices.
        currentChoices = new List<IndexAndContent>(choiceList);
    }

    // END CHOICE METHODS

    public void Next()
    {
        // Reached from keys, screen clicks, choice buttons, single-line end of edit and
        // invokeNextWithTime.
        choicesShown = false;

        if (ScriptorSceneControl.instance.sceneStates.currentState.getType() == "choice")
        {
            // For open response, the typed text is stored into the node's variable and recorded
            // for analytics. When PELLANIX_DAY is set, the text also goes to
            // DARPADAY.typedInInput.
            bool b = (ScriptorSceneControl.instance.sceneStates.currentState as ChoiceStateNode).choiceType == "open_response";
            if (b)
            {
                string varChanged = (ScriptorSceneControl.instance.sceneStates.currentState as ChoiceStateNode).variableToChange;
                VariableControl.setExistingVarFromString(varChanged, inputTextField.text);
                VariableControl.addVariableToAnalytics(varChanged, ScriptorSceneControl.instance.sceneStates.currentState.index);

                if (ScriptorSceneControl.instance.PELLANIX_DAY)
                {
                    DARPADAY.typedInInput(inputTextField.text);
                }
            }
            ((ScriptorSceneControl.instance.sceneStates.currentState as ChoiceStateNode)).displayed = false;
        }

        // Action and sound states are stopped here, before the general done flag below.
        if (ScriptorSceneControl.instance.sceneStates.currentState.getType() == "action")
        {
            (ScriptorSceneControl.instance.sceneStates.currentState as ActionStateNode).running = false;
            ScriptorSceneControl.instance.sceneStates.currentState.done = true;
        }
        if (ScriptorSceneControl.instance.sceneStates.currentState.getType() == "sound")
        {
            (ScriptorSceneControl.instance.sceneStates.currentState as SoundStateNode).running = false;
            ScriptorSceneControl.instance.sceneStates.currentState.done = true;
        }
        if (shouldHideSpeaker && theLastSpeaker != null)
            theLastSpeaker.SetActive(false);

        // A choice button sets choiceChosenText just before calling Next, so it is cleared within
        // that same call; choiceChosen keeps the index.
        ScriptorSceneControl.instance.choiceChosenText = "";
        // Every state is marked done, whatever its type.
        ScriptorSceneControl.instance.sceneStates.currentState.done = true;
        GameControl.instance.sound.PlayClick();

    }

    public void DisableNextButton()
    {
        nextEnabled = false;
    }

    public void EnableNextButton()
    {
        nextEnabled = true;
    }

    public void invokeNextWithTime(float howLong)
    {
        Debug.Log(howLong);
        // Invoke finds Next by its name string, so renaming Next would silently stop this delayed
        // call.
        Invoke("Next", howLong);
    }

}

/// <summary>
/// Spawned by ShowChoices, one per text choice. It holds the choice's 0-based index and text and
/// submits them through setChosenText.
/// </summary>
public class DialogChoiceTextButton : MonoBehaviour
{ // script to store which choice it is
    public Text uiText;
    String text;
    int number;
    public DialogBox dialogBox;

    public void SetText(String text, int num)
    {
        // ShowChoices passes 1-based positions; they are stored 0-based, so the first choice
        // becomes 0.
        number = num - 1;
        this.text = text;
        uiText.text = text;
    }

    /// <summary>
    /// The button is hidden now and shown again after timeToAppear seconds by activateMe, which
    /// Invoke calls by name.
    /// </summary>
    public void setAppearance(float timeToAppear) {
        gameObject.SetActive(false);
        Invoke("activateMe", timeToAppear);
    }

    private void activateMe() {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Enables Next before calling it, so the box advances even though ShowChoices had disabled
    /// Next.
    /// </summary>
    public void setChosenText() {
        ScriptorSceneControl.instance.choiceChosen = number;
        ScriptorSceneControl.instance.choiceChosenText = text;
        dialogBox.EnableNextButton();
        GameControl.instance.sound.PlayClick();
        dialogBox.Next();
    }
}

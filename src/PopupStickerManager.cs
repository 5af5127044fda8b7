/*
 * Shows a menu of sticker-type buttons at the mouse and asks the StickerManager to create the
 * chosen sticker. PopupAtMouse opens it with a scale tween; each create method records its button
 * and passes its type to createSticker, which hides the menu. A click elsewhere closes it through
 * FinishedPopup, which also cancels the line in progress. buttonList order is fixed: indexes 0 to
 * 9 map to the ten sticker types here and in setColors, so it needs ten entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Utilities;

public class PopupStickerManager : MonoBehaviour {
    public bool canPopUp = false;
    /// <summary>
    /// Handed to createStickerFromClick and reset by FinishedPopup.
    /// </summary>
    public bool lineExistsAfterPopup;
    public static PopupStickerManager instance;
    public StickerManager sm;
    public RectTransform myRT;
    public List<GameObject> buttonList;
    bool leftClicked = false, rightClicked = false;
    public GameObject buttonHit;


    

    public void createDialogueSticker() {
        buttonHit = buttonList[0];
        createSticker(StickerType.Dialogue);
    }
    
    public void createActionSticker() {
        buttonHit = buttonList[1];
        createSticker(StickerType.Action);
    }
    
    public void createChoiceSticker() {
        buttonHit = buttonList[2];
        createSticker(StickerType.Choice);
    }

    public void createIfSticker()
    {
        buttonHit = buttonList[3];
        createSticker(StickerType.If);
    }
    public void createVariableSticker()
    {
        buttonHit = buttonList[4];
        createSticker(StickerType.Variable);
    }

    public void createSoundSticker()
    {
        buttonHit = buttonList[5];
        createSticker(StickerType.Sound);
    }
    public void createEndSticker()
    {
        buttonHit = buttonList[6];
        createSticker(StickerType.End);
    }

    public void createEventSticker()
    {
        buttonHit = buttonList[7];
        createSticker(StickerType.Event);
    }

    public void createCustomFunctionSticker()
    {
        buttonHit = buttonList[8];
        createSticker(StickerType.CustomFunction);
    }

    public void createCallFunctionSticker()
    {
        buttonHit = buttonList[9];
        createSticker(StickerType.CallFunction);
    }

    void Start()
    {
        setColors();
    }

    /// <summary>
    /// Each button needs a child named Image to receive its type's color.
    /// </summary>
    public void setColors()
    {
        buttonList[0].transform.Find("Image").GetComponent<Image>().color = StickerControl.dialogueColor;
        buttonList[1].transform.Find("Image").GetComponent<Image>().color = StickerControl.actionColor;
        buttonList[2].transform.Find("Image").GetComponent<Image>().color = StickerControl.choiceColor;
        buttonList[3].transform.Find("Image").GetComponent<Image>().color = StickerControl.ifColor;
        buttonList[4].transform.Find("Image").GetComponent<Image>().color = StickerControl.variableColor;
        buttonList[5].transform.Find("Image").GetComponent<Image>().color = StickerControl.soundColor;
        buttonList[6].transform.Find("Image").GetComponent<Image>().color = StickerControl.endColor;
        buttonList[7].transform.Find("Image").GetComponent<Image>().color = StickerControl.eventColor;
        buttonList[8].transform.Find("Image").GetComponent<Image>().color = StickerControl.customFunctionColor;
        buttonList[9].transform.Find("Image").GetComponent<Image>().color = StickerControl.callFunctionColor;

        

    }
    
    /// <summary>
    /// selectedSomething is true only during the create call; the menu then hides itself without
    /// FinishedPopup, so the line is not cancelled.
    /// </summary>
    public void createSticker(StickerType stickerType)
    {

        sm.selectedSomething = true;
        sm.createStickerFromClick(stickerType, lineExistsAfterPopup);
        sm.selectedSomething = false;
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Mouse position in world space relative to the sticker holder's parent, with the given z.
    /// </summary>
    public Vector3 getMousePos(float z)
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);



        Transform par = sm.stickerHolder.transform.parent;
        mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition) - par.position;
        return new Vector3(mousePos.x, mousePos.y, z);
    }
    
    bool prepToClose;
    /// <summary>
    /// Only a press made while the menu shows arms the close, and PopupAtMouse disarms it, so the
    /// click that opened the menu cannot close it; the next full click does.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            prepToClose = true;
        }
        if (prepToClose && Input.GetMouseButtonUp(0))
        {
            FinishedPopup();
        }
    }

    public void PopupAtMouse()
    {
        iTween.Stop(gameObject);
        prepToClose = false;
        gameObject.SetActive(true);
        transform.localScale = new Vector3(0, 0, 0);
        float mouseX = Mathf.Clamp(Input.mousePosition.x, 0, 1);
        transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);

        float xVal = myRT.anchoredPosition.x;
        float yVal = myRT.anchoredPosition.y;

        // Keeps the panel within a box 960 wide and 510 tall around the anchor: a 200 by 100 panel
        // gets x in -380..380 and y in -220..190.
        xVal = Mathf.Clamp(xVal, -480 + myRT.sizeDelta.x * 0.5f, 480 - myRT.sizeDelta.x * 0.5f);
        yVal = Mathf.Clamp(yVal, -270 + myRT.sizeDelta.y * 0.5f, 240 - myRT.sizeDelta.y * 0.5f); // 30 for the top bar space

        myRT.anchoredPosition = new Vector2(xVal, yVal);

        // After 0.05 s the menu grows from zero scale to 0.8 over one second.
        Invoke("startTween", 0.05f);
    }

    public void startTween()
    {
        Hashtable tHash = new Hashtable();
        tHash.Add("scale", .8f * Vector3.one);
        tHash.Add("time", 1);
        tHash.Add("oncomplete", "finishedPopup");
        iTween.ScaleTo(gameObject, tHash);
    }



    public void FinishedPopup()
    {
        gameObject.SetActive(false);
        prepToClose = false;
        sm.cancelLine();
        lineExistsAfterPopup = false;
    }

    public void AllowPopUp()
    {
        canPopUp = true;
    }

    public void StopPopUp()
    {
        canPopUp = false;
    }

}

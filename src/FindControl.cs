/*
 * Provides a find bar over the stickers. Ctrl or Cmd+F opens it, and typing rebuilds the list of
 * stickers whose state node contains the lowercased text. Ctrl or Cmd+G, or the next and previous
 * handlers, step through the matches. Each step centers the view on the current match and writes a
 * position counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FindControl : MonoBehaviour
{
    public GameObject inputGO;
    public StickerManager sm;
    public InputField inputField;
    public Text countAmt;

    public List<StickerControl> stickerList;

    private int spotInList;
    void Start()
    {
        inputGO.SetActive(false);
    }

    void Update()
    {
        bool inInput = sm.eventSystem.currentSelectedGameObject != null && sm.eventSystem.currentSelectedGameObject.GetComponent<InputField>() != null;
        bool pressingModifier = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);

        if (pressingModifier && Input.GetKeyDown(KeyCode.F))
        {
            startSearch();
        }

        if (pressingModifier && Input.GetKeyDown(KeyCode.G) && inputGO.activeSelf)
        {
            nextHit();
        }
    }

    public void startSearch()
    {
        inputGO.SetActive(true);
        inputField.Select();

        inputField.text = string.Empty;
    }

    public void onSearchChanged()
    {
        // Empty text blanks the counter and keeps the previous match list.
        if(inputField.text == null || inputField.text == string.Empty)
        {
            countAmt.text = string.Empty;
            return;
        }
    
        string searchText = inputField.text.ToLower();

        stickerList = new List<StickerControl>();

        for(int i=0; i<sm.stickers.Count; i++)
        {
            if(sm.stickers[i].myStateNode.doIContainText(searchText))
            {
                stickerList.Add(sm.stickers[i]);
            }
        }

        // Every new search restarts at the first match.
        spotInList = 0;
        goToAndWrite();
    }

    public void goToAndWrite()
    {
        if (stickerList.Count == 0)
        {
            countAmt.text = "Not Found";
            return;
        }

        centerOn(stickerList[spotInList]);
        // The counter is one-based, so index 2 of 5 matches shows "3/5".
        countAmt.text = (spotInList+1) + "/" + stickerList.Count;

        return;
    }

    public void nextHit()
    {
        // Wraps from the last match to the first. On an empty list the index returns to 0 and "Not
        // Found" is shown.
        spotInList += 1;
        if(spotInList >= stickerList.Count)
        {
            spotInList = 0;
        }

        goToAndWrite();
        return;
    }

    public void prevHit()
    {
        spotInList -= 1;
        if (spotInList < 0)
        {
            // Wraps from the first match to the last.
            spotInList = stickerList.Count-1;
        }

        goToAndWrite();
        return;
    }

    public void closeHit()
    {
        inputGO.SetActive(false);

        return;
    }

    public void centerOn(StickerControl theSC)
    {
        if(theSC != null)
        {
            // Sets the drag view with a minimum scale of 0.7 before centering on the sticker.
            sm.scriptorDrag.setWithMinScale(0.7f);
            sm.centerOnSticker(theSC);
        }

        return;
    }
}

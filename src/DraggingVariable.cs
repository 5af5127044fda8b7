/*
 * Drags a variable token, shown in braces, from the sticker view and appends it to the sticker
 * input field it is released over. While dragging, it freezes the node-view scroll position
 * captured at drag start so the panel does not scroll under the pointer.
 */
using UnityEngine;
using UnityEngine.UI;

public class DraggingVariable : MonoBehaviour {

    public StickerManager sm;

    string myString;
    public Text myText;
    Vector2 posAtScroll;

    public void setActiveWithString(string theVar, GameObject theGO)
    {
        sm.nvpc.stoppedPanelFromMovingTemp();

        posAtScroll = sm.nvpc.scrollRect.normalizedPosition;

        myString = theVar;

        if(theGO != null) 
        {
            // With an owner object the token is qualified, so theVar "hp" on object "Player"
            // becomes "{Player.hp}".
            myString = theGO.name + "." + theVar;
        }

        myString = '{' + myString + '}';
        myText.text = myString;

        gameObject.SetActive(true);
        moveToMouse();

        return;
    }

    void Start()
    {
        moveToMouse();
        return;
    }

    void Update()
    {
        moveToMouse();

        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            dropIt();
        }

        return;
    }

    private void LateUpdate()
    {
        // Runs after Update each frame and undoes any scroll from that frame by zeroing velocity
        // and restoring the saved position.
        sm.nvpc.scrollRect.velocity = Vector2.zero;
        sm.nvpc.scrollRect.StopMovement();
        sm.nvpc.scrollRect.normalizedPosition = posAtScroll;
    }

    void moveToMouse()
    {
        transform.position = Input.mousePosition;
        return;
    }

    void dropIt()
    {
        if(sm != null)
        {
            StickerControl tm = sm.whichStickerAmIOver();
            if(tm != null)
            {
                InputField[] tif = tm.gameObject.GetComponentsInChildren<InputField>();
                for(int i=0;i<tif.Length;i++)
                {
                    // A null camera tests the point in screen-overlay terms, and every input field
                    // containing the pointer gets the token appended.
                    if(RectTransformUtility.RectangleContainsScreenPoint(tif[i].GetComponent<RectTransform>(), Input.mousePosition, null))
                    {
                        tif[i].text = tif[i].text + myString;
                    }
                }
            }
        }

        gameObject.SetActive(false);

        return;
    }
}

/*
 * Shows a context box at the mouse that sends rotate, flip, duplicate and delete commands to a
 * BookNavigation, then hides itself. Opening stops any tween, shrinks the box to zero, places it
 * clamped at the cursor, and grows it shortly after. Update hides it after a click outside.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

using System.Collections;

public class RightClickBoxControl : MonoBehaviour {

    public BookNavigation bookNavigation;

    public RectTransform myRT;

    bool prepToClose;

    public void openIt()
    {
        PopupAtMouse();
    }

    public void closeIt()
    {
        gameObject.SetActive(false);
    }

    //This will be a copy of the StickerMenuControl version of this box. Let's just get things working and change it later.

    public void rotate180Hit()
    {

        bookNavigation.rotate180();
        closeIt();
    }

    public void rotate90cwHit()
    {
        bookNavigation.rotate90();
        closeIt();
    }

    /// <summary>
    /// Done as a half turn plus the quarter turn that rotate90cwHit uses, giving three quarter
    /// turns.
    /// </summary>
    public void rotate90ccwHit()
    {
        bookNavigation.rotate180();
        bookNavigation.rotate90();
        closeIt();
    }

    public void horizontalHit()
    {
        bookNavigation.flipHorizontal();
        closeIt();
    }

    public void verticalHit()
    {
        bookNavigation.flipVertical();
        closeIt();
    }

    public void duplicateHit()
    {
        bookNavigation.copyHit();
        bookNavigation.pasteHit();
        closeIt();
    }

    public void deleteHit()
    {
        bookNavigation.deleteHit();
        closeIt();
    }

    private void Update()
    {
        // While the pointer is over the box the frame ends here, so closing needs a press outside
        // and a later release while still outside.
        if (RectTransformUtility.RectangleContainsScreenPoint(myRT, Input.mousePosition, null)) return;
        if (Input.GetMouseButtonDown(0)) prepToClose = true;
        if (prepToClose)
        {
            if (Input.GetMouseButtonUp(0))
            {
                FinishedPopup();
            }
        }

    }

    public void PopupAtMouse()
    {
        iTween.Stop(this.gameObject);
        this.gameObject.SetActive(true);

        // Starting from zero scale lets startTween grow the box to full size.
        transform.localScale = new Vector3(0,0,0);

        transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);

        // The limits are inset by half the box's size, so the whole box stays within bounds, not
        // just its centre.
        float clampX = myRT.anchoredPosition.x;
        float clampY = myRT.anchoredPosition.y;
        clampX = Mathf.Clamp(clampX, -((480) - myRT.sizeDelta.x * 0.5f), 480 - myRT.sizeDelta.x * 0.5f);
        clampY = Mathf.Clamp(clampY, -((270) - myRT.sizeDelta.y * 0.5f), 240 - myRT.sizeDelta.y * 0.5f);

        myRT.anchoredPosition = new Vector2(clampX, clampY);

        float StartTweenAt = 0.05f;

        Invoke("startTween", StartTweenAt);
    }

    public void startTween()
    {
        Hashtable ht;
            ht = new Hashtable();
            ht.Add("scale", new Vector3(1, 1, 1));
        ht.Add("time", 1);

        ht.Add("oncomplete", "finishedPopup");
            
            iTween.ScaleTo(gameObject, ht);

    }

    public void FinishedPopup()
    {
        gameObject.SetActive(false);
        prepToClose = false;
        
    }
    
}

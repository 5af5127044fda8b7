/*
 * Forwards a UI select event to the assigned sticker control, and does nothing when none is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectParentSticker : MonoBehaviour, ISelectHandler
{
    public StickerControl sc;

    public void OnSelect(BaseEventData eventData)
    {
        if (sc != null)
        {
            sc.selectMeFromDrag();
        }

    }
}

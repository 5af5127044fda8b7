/*
 * Pointer down on this element clears highlights in whichever of the project screen and sticker
 * manager is assigned, including each one's node-view panel highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClearHighlights : MonoBehaviour, IPointerDownHandler
{
    public ProjectScreenControl psc;
    public StickerManager sm;

    public void OnPointerDown(PointerEventData eventData)
    {
        if(psc != null) 
        {
            psc.setToHighlight(string.Empty);
            psc.nvpc.setHighlighted(string.Empty);
        }
        
        if(sm != null) 
        {
            sm.clearStickerHighlights();
            sm.nvpc.setHighlighted(string.Empty);
        }
    }
}

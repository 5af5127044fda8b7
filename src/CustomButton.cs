/*
 * Swaps a button's background and label colors between lit and unlit sets on hover, and ignores
 * hover while not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomButton : MonoBehaviour
{
    public Image buttonImage;
    public Text buttonText;

    public Color textUnlit;
    public Color textLit;

    public Color backUnlit;
    public Color backLit;

    public bool interactable;
  
	public void hoverOver()
    {
        if(!interactable){ return; }

        buttonImage.color = backLit;
        buttonText.color = textLit;
    }

    public void unHoverOver()
    {
        if (!interactable) { return; }

        buttonImage.color = backUnlit;
        buttonText.color = textUnlit;
    }

    public void setInteractable(bool goingTo)
    {
        interactable = goingTo;
        // Disabling briefly re-enables the button to force the lit colors, so a disabled button
        // stays lit because unHoverOver then returns early. Enabling ends on the unlit colors.
        if(!interactable)
        {
            interactable = true;
            hoverOver();
            interactable = false;
        }
        unHoverOver();
    }
}

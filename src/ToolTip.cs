/*
 * Fades a tooltip in after a short hover and out after leaving. The hover methods set a direction,
 * and each frame moves a timer between zero and a total span, then maps the timer to the text's
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToolTip : MonoBehaviour
{
    public Text theTip;
    Color tipColor;

    float timeDelay = 0.2f;
    float fadeTime = 0.2f;
    float timeDelayOut = 0.05f;

    float totalTime;
    float appearanceValue;
    float appearanceVelocity;
    // Use this for initialization
    void Start()
    {
        
        if (theTip == null)
            return;

        tipColor = theTip.color;
        

        // A zero fade becomes 0.001 s so that the alpha division in Update never divides by zero.
        if (fadeTime == 0f)
        {
            fadeTime = 1f / 1000f;
        }
        if (timeDelay == 0)
        {
            timeDelay = 1f / 1000f;
        }

        // With the defaults the span is 0.45 s; the extra 0.05 s keeps the tip fully shown for a
        // moment after hover-out before it fades.
        totalTime = timeDelay + fadeTime + timeDelayOut;
        theTip.color = Color.clear;
        theTip.gameObject.SetActive(true);

    }

    public void hoveredOver()
    {
        appearanceVelocity = 1;
    }
    public void hoveredOut()
    {
        appearanceVelocity = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (appearanceVelocity == 0)
            return;

        appearanceValue = Mathf.Clamp(appearanceValue + appearanceVelocity * Time.deltaTime, 0f, totalTime);
        // Stopping at either end lets Update skip work until the next hover change.
        if (appearanceValue == 0f || appearanceValue == totalTime)
        {
            appearanceVelocity = 0;
        }

        float alpha = 0f;
        if (appearanceValue > timeDelay + fadeTime)
        {
            alpha = 1;
        }
        else if (appearanceValue > timeDelay)
        {
            alpha = (appearanceValue - timeDelay) / fadeTime;
        }

        theTip.color = new Color(tipColor.r, tipColor.g, tipColor.b, alpha);
    }
}

/*
 * Loops a start hint: the node image pulses between two colors while a mouse icon slides between
 * two anchored positions and swaps between up and down sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartAnimationControl : MonoBehaviour
{
    public Image nodeImage;
    public Color fade1;
    public Color fade2;
    private Vector2 mousePos1 = new Vector2(35, -12);
    private Vector2 mousePos2 = new Vector2(100, -12);
    public Image mouseImage;
    public Sprite mouseUp;
    public Sprite mouseDown;

    private RectTransform mouseRT;
    // Use this for initialization
    void Start()
    {
        nodeImage.color = fade1;
        mouseRT = mouseImage.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // 0.5*(1+cos) stays within 0..1 and gives fade2 at time 0; cos(8t) repeats about every
        // 0.785 s.
        nodeImage.color = Color.Lerp(fade1, fade2, 0.5f * (1 + Mathf.Cos(Time.time * 8f)));
        float theTime = Time.time * 5;
        mouseRT.anchoredPosition = Vector2.Lerp(mousePos1, mousePos2, 0.5f * (1 + Mathf.Cos(theTime)));
        // While sine is positive, cosine falls and the icon moves from mousePos2 toward mousePos1,
        // shown as mouseUp; on the way back it shows mouseDown. One full cycle lasts about 1.26 s.
        if (Mathf.Sin(theTime) > 0f)
        {
            mouseImage.sprite = mouseUp;
        }
        else
        {
            mouseImage.sprite = mouseDown;
        }
    }

}

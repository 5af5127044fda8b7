using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message at full colour, keeps it for waitTime seconds, then fades alpha to 0 over
/// fadeTime.
/// </summary>
public class ErrorMessage : MonoBehaviour {

    public float waitTime;
    public float fadeTime;

    private bool displaying;
    private float startTime;
    private Text text;
    private Color startColor;
    public Color endColor;

	// Use this for initialization
	void Start () {
        text = transform.GetComponent<Text>();
        startColor = text.color;
        // endColor is the start colour with alpha 0, so the fade changes only transparency and the
        // text starts hidden.
        endColor = startColor;
        endColor.a = 0;
        text.color = endColor;
    
    }
	
	// Update is called once per frame
	void Update () {

        if (displaying && (startTime + waitTime < Time.time)) {
            if (startTime + waitTime + fadeTime > Time.time) {
                // Lerp factor is elapsed fade time / fadeTime, 0 at fade start and 1 at its end.
                text.color = Color.Lerp(startColor, endColor, (startTime + waitTime - Time.time) / -fadeTime);
            } else {
                text.color = endColor;
                displaying = false;
            }
        }

    }

    //calling this function will make the error message visible, show error will interrupt any displaying messages
    public void ShowError(string error) {
        text.text = error;
        startTime = Time.time;
        text.color = startColor;
        displaying = true;
    }

}

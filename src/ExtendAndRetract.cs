using UnityEngine;

/// <summary>
/// Animates a RectTransform width between its starting width and endWidth over time seconds.
/// </summary>
public class ExtendAndRetract : MonoBehaviour {

    public bool extended, debug, started;

    public float startWidth, endWidth, time;
    private float startTime, finishWidth, beginningWidth;

	// Use this for initialization
	void Start () {
        startTime = 0;
        started = false;
        // Width at Start is what Retract returns to.
        startWidth = transform.GetComponent<RectTransform>().sizeDelta.x;
	}

    /// <summary>
    /// This is the Update function for the ExtendAndRetract script, it slat lerps the lenght of the transform to either finish or start with.
    /// </summary>
    void Update() {
        if (Time.time < startTime + time && Time.time > startTime && started) {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(Mathf.Lerp(beginningWidth, finishWidth, (Time.time - startTime) / time), transform.GetComponent<RectTransform>().sizeDelta.y);
        } else if(Time.time > startTime + time && started) { //this ensures that the function gets run all the way through and not starts and then stops.
            
            // Snaps to finishWidth after the duration so the last frame lands exactly, and keeps
            // writing it every frame while started.
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(finishWidth, transform.GetComponent<RectTransform>().sizeDelta.y);

        }

        if(debug) {
            Debug.Log(transform.GetComponent<RectTransform>().sizeDelta.x);
        }
        

    }

    /// <summary>
    /// This function makes the transform get longer according to a set value.
    /// </summary>
    public void Extend() {
        startTime = Time.time;
        finishWidth = endWidth;
        // Begins from the current width, so reversing mid-animation continues from where it is
        // without a jump.
        beginningWidth = transform.GetComponent<RectTransform>().rect.width;
        extended = true;
        started = true;
    }

    /// <summary>
    /// This function makes the transform retract to right where it was before.
    /// </summary>
    public void Retract() {
        finishWidth = startWidth;
        beginningWidth = transform.GetComponent<RectTransform>().rect.width;
        startTime = Time.time;
        extended = false;
        started = true;
        

    }
    /// <summary>
    /// This function toggles the extending and retracting of the transform.
    /// </summary>
    public void Toggle() {
        if (extended == true) {
            Retract();
        } else {
            Extend();
        }
    }
}

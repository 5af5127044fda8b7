/*
 * Animates an Image's fill between the amount it had in Start and 1, at fillRate per second; Fill
 * and UnFill choose the direction and cancel each other.
 */
using UnityEngine;
using UnityEngine.UI;
public class MaximizeViaFill : MonoBehaviour {
	public float fillRate;
	bool fill;
	bool unfill;
	float startFillAmt;
	public Image fillImage;

	// Use this for initialization
	void Start () {
		startFillAmt = fillImage.fillAmount;
	}
	
	// Update is called once per frame
	void Update () {
		if (fill) {
			if (fillImage.fillAmount < 1) {
				// The last step can pass 1; the next frame clamps it.
				fillImage.fillAmount += fillRate * Time.deltaTime;
			}
			else{
				fillImage.fillAmount = 1;
				fill = false;
			}
		}

		if (unfill) {
			if (fillImage.fillAmount > startFillAmt) {
				fillImage.fillAmount -= fillRate * Time.deltaTime;
			}
			else{
				fillImage.fillAmount = startFillAmt;
				unfill = false;
			}
		}

	}

	public void Fill()
	{
		fill = true;
		unfill = false;
		fillImage.enabled = true;
	}

	public void UnFill()
	{
		unfill = true;
		fill = false;
	}
}

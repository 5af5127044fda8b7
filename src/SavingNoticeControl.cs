using UnityEngine;

/// <summary>
/// Shows the "saving" notice after each write, and hides it again after showTime seconds.
/// </summary>
public class SavingNoticeControl : MonoBehaviour {

	public GameObject notice;
	public float showTime = 1f;

	private float hideTime;

	public void showIt(){
		notice.SetActive(true);
		hideTime = Time.time + showTime;
	}

	void Update () {
		if (notice.activeSelf && Time.time >= hideTime) {
			notice.SetActive(false);
		}
	}
}

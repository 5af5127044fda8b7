/*
 * Slides a UI panel between its anchored origin and one panel-width sideways, saving the state in
 * PlayerPrefs under "sliderOpened" plus prefNum. Start restores it without animation; Toggle
 * animates through iTween, which calls MoveGuiElement on each update.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlideOpenClosed : MonoBehaviour {
	public bool startClosed=false;
	public Toggle button;
	public int prefNum;
	Vector2 closedPosition;
	Vector2 openPosition;
	RectTransform myRT;
	float time = 0.4f;
	bool closed = true;

	void Start(){
		closed = startClosed;
		myRT = GetComponent<RectTransform>();
		openPosition = Vector2.zero;
	// The closed offset is the panel's width to the right, but panels anchored on the left half go
	// left: width 300 gives x = 300 or -300.
	closedPosition= new Vector3 (myRT.sizeDelta.x,0);
		if (myRT.anchorMin.x < 0.5f) {
			closedPosition.x *= -1;
		}
		// A negative prefNum ignores saved state and uses startClosed.
		if (prefNum >= 0 && PlayerPrefs.HasKey("sliderOpened"+prefNum)){
			if (PlayerPrefs.GetInt("sliderOpened"+prefNum)==1){
				SetOpen();
			}else{
				SetClosed();
			}
		}else{
			if (closed) {
				SetClosed (); 
			} else
				SetOpen ();
		}
		// The button is shown only while open.
		if (button!=null){
			button.gameObject.SetActive(!closed);
		}
	}
	public void Toggle(){
		if (closed){
			SlideOpen();
		}else{
			SlideClosed();
		}
		if (button!=null){
			button.gameObject.SetActive(!closed);
		}
	}
	public void SlideClosed(){
		closed = true;
		PlayerPrefs.SetInt("sliderOpened"+prefNum,0);
		SlideIt (closedPosition);

	}
	public void SlideOpen(){
		closed = false;
		PlayerPrefs.SetInt("sliderOpened"+prefNum,1);
		SlideIt (openPosition);
	}
	public void SetOpen(){
		closed = false;
		PlayerPrefs.SetInt("sliderOpened"+prefNum,1);
		myRT.anchoredPosition = openPosition;
	}
	public void SetClosed(){
		closed = true;
		PlayerPrefs.SetInt("sliderOpened"+prefNum,0);
		myRT.anchoredPosition = closedPosition;
	}
	public void SlideIt(Vector2 targetPosition){
		iTween.ValueTo( gameObject, iTween.Hash("from", myRT.anchoredPosition, "to", targetPosition, "time", time, "easeType", iTween.EaseType.easeInOutQuad,"onupdatetarget",gameObject,"onupdate","MoveGuiElement"));
	}
	public  void MoveGuiElement( Vector2 position )
	{
		myRT.anchoredPosition = position;
	}


}

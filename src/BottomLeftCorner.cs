/*
 * Moves a parented object to local (-1, -1, 0) on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomLeftCorner : MonoBehaviour {
	// Use this for initialization
	void Start () {
		if(transform.parent!=null){
			transform.localPosition = new Vector3(-1,-1,0);
		}
	}


	void Update () {
	}
}

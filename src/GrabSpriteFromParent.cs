using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies the parent's Image sprite once at Start; later parent changes are not followed.
/// </summary>
public class GrabSpriteFromParent : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (transform.GetComponent<Image>() != null)
        {
            transform.GetComponent<Image>().sprite = transform.parent.GetComponent<Image>().sprite;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

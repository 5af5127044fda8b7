using UnityEngine;
using UnityEngine.UI;

public class SetRes : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Fixes the window at 960 by 540, not fullscreen, whenever this object starts.
        Screen.SetResolution(960, 540, false);

    }
    
    // Update is called once per frame
    void Update () {
        
    }
}

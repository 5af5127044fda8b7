using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Only holds inspector-assigned references; nothing in this class reads or changes them.
/// </summary>
public class TakeScreenShot : MonoBehaviour
{
    //This stores the image as a Texture2D

    //This is the Material of the monitor
    //We let users define whether it is a UI image or not
    //so we don't need to write two separate scripts - one
    //for UI and one for material - which should make
    //modifying this script in future easier
    public Texture2D tex;
    public Material mat;
    public GameObject testObject;
    public bool UI_Image;
    private bool settingImageData = false;

    public ScriptorSceneControl controller;

	void Start () {
	}
}

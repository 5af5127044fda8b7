using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SimpleJSON;

/// <summary>
/// Holds no fields or logic; Start and Update are empty.
/// </summary>
public class VariablePanelAtoms_new : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

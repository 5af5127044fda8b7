using UnityEngine;

public class AssetBundleManager : MonoBehaviour {

	private string[] bundles;
	public AssetBundle ab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Runs every frame and logs every asset name in the bundle.
		bundles = ab.GetAllAssetNames();
		foreach(string bund in bundles){
			Debug.Log(bund);
		}
	}
}

/*
 * Describes one scene; setFromJSON copies scene.background from the assigned myJSON into
 * thumbnail, leaving it unchanged when either is missing.
 */
using UnityEngine;
using SimpleJSON;

public struct SceneInfo
{
	public string pathName;
	public string title;
	public string lastEdit;
	public string description;
	public string thumbnail;
	public Texture2D thumbnailTexture;

	public string jsonText;
	public JSONNode myJSON;
	public bool changesMade;
	public void setFromJSON(){
		if (myJSON == null) {
			return;
		}
		if (myJSON["scene"]!=null && myJSON["scene"]["background"]!=null) {
			thumbnail = myJSON["scene"]["background"];
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sticker's connector: an output joins to another sticker's input through a LineControl.
/// </summary>
public class StringNode : MonoBehaviour {
	public StickerControl sc;
	public RectTransform myRT;
	public List<LineControl> connectedLines;
	public List<StringNode> connectedNodes;

	public void setUp(){
	}

	public void setColor(){
	}

	public void addConnection(StringNode other){
	}

	public void clearLines(){
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A sticker's connector: an output joins to another sticker's input through a LineControl.
/// </summary>
public class StringNode : MonoBehaviour, IPointerDownHandler {
	public StickerControl sc;
	public RectTransform myRT;
	public List<LineControl> connectedLines;
	public List<StringNode> connectedNodes;

	Color emptyColor = Color.white;
	Color fullColor = new Color(0.8392157f, 0.8392157f, 0);

	// Called again by Choice and If stickers for nodes already set up, so the lists are kept.
	public void setUp(){
		if (connectedLines == null) {
			connectedLines = new List<LineControl>();
		}
		if (connectedNodes == null) {
			connectedNodes = new List<StringNode>();
		}
		setColor();
	}

	public void setColor(){
		GetComponent<Image>().color = connectedNodes.Count > 0 ? fullColor : emptyColor;
	}

	/// <summary>
	/// An output holds one link: its old lines go first (the new line registers itself after this
	/// call), then the target's index is written into the node; null leaves the output empty.
	/// </summary>
	public void addConnection(StringNode other){
		clearLines();
		if (other != null) {
			connectedNodes.Add(other);
			other.connectedNodes.Add(this);
			other.setColor();
		}
		sc.updateNodeConnection(this, other);
		setColor();
	}

	public void clearLines(){
		foreach (LineControl line in new List<LineControl>(connectedLines)) {
			line.deleteThisConnection();
		}
	}

	// Pressing an output starts a line that follows the mouse until it is released.
	public void OnPointerDown(PointerEventData eventData){
		if (this != sc.inputNode) {
			StickerManager.instance.setDraggingNode(this);
		}
	}
}

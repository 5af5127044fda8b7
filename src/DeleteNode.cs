using UnityEngine;
using UnityEngine.UI;

public class DeleteNode : MonoBehaviour {

	// this is associated with either a ChoiceLineControl, OR an IfLineControl!

	public StickerControl_Choice scc;
	public StickerControl_If sci;
	public ChoiceLineControl clc;
	public IfLineControl ilc;

	public RectTransform myRT;
	public Image myImage;
	
	public DeleteNode() { }

	/// <summary>
	/// Each check needs its matching sticker set; if both lines are assigned, both are deleted.
	/// </summary>
	public void mouseDown() {
		if (clc != null) {
			scc.deleteChoice(clc);
		}
		if (ilc != null) {
			sci.deleteChoice(ilc);
		}
	}
}

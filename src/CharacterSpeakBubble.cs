/*
 * Picks the bubble sprite for a speech line and sets the layout padding to fit it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterSpeakBubble : MonoBehaviour {
	public Image bubble;
	public Sprite speakBubble_s1;
	public Sprite thoughtBubble_s1;
	public Sprite speakBubble_s2;

	public Sprite speakBubble_s3;
	public Sprite thoughtBubble_s3;
	public Sprite speakBubble_d1;
	public Sprite thoughtBubble_d1;
	public Sprite speakBubble_d2;
	public Sprite thoughtBubble_d2;
	public Sprite speakBubble_0;
	public VerticalLayoutGroup bubbleLayoutGroup;

	/// <summary>
	/// Padding starts at bottom 35, left 20, right 15, top 10. The narrator always gets
	/// speakBubble_0 with those values; "s1", "s2" and "s3" change bottom to 15 and left to 45,
	/// while "d1" and "d2" keep the defaults. An unmatched whichOne, such as "s2" when thinking,
	/// leaves the previous sprite but still applies the default padding.
	/// </summary>
	public void setBubble(bool narrator, bool speaking, string whichOne){//narrator, speaking/thinking , which type
		int bottomPadding = 35;
		int leftPadding = 20;
		int rightPadding = 15;
		int topPadding = 10;
		if(narrator){
			bubble.sprite = speakBubble_0;
		}else if(speaking){
			if(whichOne=="s1"){
				bubble.sprite = speakBubble_s1;
				bottomPadding = 15;
				leftPadding = 45;
			}else if(whichOne=="s2"){
				bubble.sprite = speakBubble_s2;
				bottomPadding = 15;
				leftPadding = 45;
			}else if(whichOne=="s3"){
				bubble.sprite = speakBubble_s3;
				bottomPadding = 15;
				leftPadding = 45;
			}else if(whichOne=="d1"){
				bubble.sprite = speakBubble_d1;
			}else if(whichOne=="d2"){
				bubble.sprite = speakBubble_d2;
			}
		}else{
			if(whichOne=="s1"){
				bubble.sprite = thoughtBubble_s1;
				bottomPadding = 15;
				leftPadding = 45;
			}else if(whichOne=="s3"){
				bubble.sprite = thoughtBubble_s3;
				bottomPadding = 15;
				leftPadding = 45;
			}else if(whichOne=="d1"){
				bubble.sprite = thoughtBubble_d1;
			}else if(whichOne=="d2"){
				bubble.sprite = thoughtBubble_d2;
			}
		}
			bubbleLayoutGroup.padding.bottom = bottomPadding;
			bubbleLayoutGroup.padding.top = topPadding;
			bubbleLayoutGroup.padding.left = leftPadding;
			bubbleLayoutGroup.padding.right = rightPadding;
	}
}

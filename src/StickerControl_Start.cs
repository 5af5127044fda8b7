/*
 * Sets up the start node's panel with a fixed caption and, while it is the only sticker, overlays
 * a start animation on its first output node. Update destroys that animation once a second sticker
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class StickerControl_Start : MonoBehaviour {

	public StickerControl sc;
	StateNode sn;

    StartAnimationControl sac;

	public void setItUp(StateNode theSN) {
		sc = GetComponent<StickerControl>();
		sn = theSN;
		
		sc.titleText.text = "Start";

        Text ex = sc.addText();
        ex.text = "The scene begins here.";

        if (isTutorialActive())
        {
            // Zero offsets put every edge of the animation on its anchors inside the output node.
            GameObject foo = (GameObject)GameObject.Instantiate(Resources.Load("Velnefen_2017/StartAnimation"));
            sac = foo.GetComponent<StartAnimationControl>();
            RectTransform sacRT = foo.GetComponent<RectTransform>();
            sacRT.SetParent(sc.outputNodes[0].myRT);
            sacRT.localScale = Vector2.one;
            sacRT.anchoredPosition = Vector2.zero;
            sacRT.offsetMax = Vector2.zero;
            sacRT.offsetMin = Vector2.zero;
        }


        redoDependencies();
	}

    bool isTutorialActive()
    {
        // True while the sticker manager holds no more than one sticker.
        if (sc.sm.stickers.Count > 1) return false;
        return true;
    }

	void redoDependencies() {
		sc.resetHeight();
	}

    private void Update()
    {
        if (sac != null)
        {
            if (isTutorialActive()) return;
            else { Destroy(sac.gameObject); sac = null; }
        }
    }


}

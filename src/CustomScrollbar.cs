/*
 * Arrow buttons nudge the scrollbar by 0.05, a twentieth of its 0 to 1 range, per click.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomScrollbar : MonoBehaviour
{
    public Scrollbar scrollbar;
    public void upHit()
    {
        scrollbar.value += 0.05f;
    }

    public void downHit()
    {
        scrollbar.value -= 0.05f;
    }

    void Start()
    {
		
	}
	
	void Update()
    {
		
	}
}

/*
 * When pressed, opens the bug reporter pop-up held by the GameControl singleton.
 */
using UnityEngine;

public class ReportBugButton : MonoBehaviour
{
	public void hitMe()
	{
		GameControl.instance.bugReporter.popUp();
	}
}

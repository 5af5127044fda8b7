/*
 * Shows its own GameObject on showMe and hides it again once clicked.
 */
using UnityEngine;

public class QuickTutorialControl : MonoBehaviour
{
	public void showMe()
	{
		gameObject.SetActive(true);
	}

	public void amClicked()
	{
		gameObject.SetActive(false);
	}
}

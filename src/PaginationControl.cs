/*
 * Draws a row of up to three numbered page circles plus left and right arrows for a paged list,
 * and passes clicks on to the ObjectPanelControl. setIt works out which circles are visible and
 * which numbers they show from the current page and the page count. It then calls highLightIt to
 * invert the colors of the circle showing the current page. The circle handlers read the page
 * number back from each circle's label, so the text written by setIt is also what navigation uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaginationControl : MonoBehaviour
{
	public ObjectPanelControl opc;

	public GameObject leftArrow;
	public GameObject rightArrow;

	public Image back1;
	public Image back2;
	public Image back3;

	public Text text1;
	public Text text2;
	public Text text3;

	/// <summary>
	/// Up to three pages, each page gets its own circle and both arrows are hidden. Above three,
	/// the circles show a window of three pages around pageAt. For example, with totalNum 10, page
	/// 1 shows 1,2,3, page 10 shows 8,9,10 and page 5 shows 4,5,6.
	/// </summary>
	public void setIt(int pageAt, int totalNum)
	{
		if(totalNum == 0)
		{
			//hide everything
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);
			back1.gameObject.SetActive(false);
			back2.gameObject.SetActive(false);
			back3.gameObject.SetActive(false);
		}
		else if(totalNum == 1)
		{
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);

			back1.gameObject.SetActive(false);
			back2.gameObject.SetActive(true);
			back3.gameObject.SetActive(false);

			// With a single page, only the middle circle is shown and it displays pageAt, not a
			// fixed 1.
			text2.text = pageAt + "";
		}
		else if(totalNum == 2)
		{
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);

			// Two pages use the middle and right circles and leave the left one hidden.
			back1.gameObject.SetActive(false);
			back2.gameObject.SetActive(true);
			back3.gameObject.SetActive(true);

			text2.text = 1 + "";
			text3.text = 2 + "";
		}
		else if(totalNum == 3)
		{
			leftArrow.SetActive(false);
			rightArrow.SetActive(false);

			back1.gameObject.SetActive(true);
			back2.gameObject.SetActive(true);
			back3.gameObject.SetActive(true);

			text1.text = 1 + "";
			text2.text = 2 + "";
			text3.text = 3 + "";
		}
		else if(pageAt == 1)
		{
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);

			back1.gameObject.SetActive(true);
			back2.gameObject.SetActive(true);
			back3.gameObject.SetActive(true);

			text1.text = 1 + "";
			text2.text = 2 + "";
			text3.text = 3 + "";
		}
		else if(totalNum == pageAt)
		{
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);

			back1.gameObject.SetActive(true);
			back2.gameObject.SetActive(true);
			back3.gameObject.SetActive(true);

			text1.text = (totalNum - 2) + "";
			text2.text = (totalNum - 1) + "";
			text3.text = (totalNum) + "";
		}
		else
		{
			leftArrow.SetActive(true);
			rightArrow.SetActive(true);

			back1.gameObject.SetActive(true);
			back2.gameObject.SetActive(true);
			back3.gameObject.SetActive(true);

			text1.text = (pageAt - 1) + "";
			text2.text = (pageAt) + "";
			text3.text = (pageAt + 1) + "";
		}

		//highlight the correct one
		highLightIt(pageAt);
	}

	/// <summary>
	/// Each circle's label is parsed and compared with pageAt. A matching circle gets a white
	/// background with black text, and every other circle gets black with white.
	/// </summary>
	void highLightIt(int pageAt)
	{
		if(int.Parse(text1.text) == pageAt)
		{
			back1.color = Color.white;
			text1.color = Color.black;
		}
		else
		{
			back1.color = Color.black;
			text1.color = Color.white;
		}

		if(int.Parse(text2.text) == pageAt)
		{
			back2.color = Color.white;
			text2.color = Color.black;
		}
		else
		{
			back2.color = Color.black;
			text2.color = Color.white;
		}

		if(int.Parse(text3.text) == pageAt)
		{
			back3.color = Color.white;
			text3.color = Color.black;
		}
		else
		{
			back3.color = Color.black;
			text3.color = Color.white;
		}
	}

	public void prevHit()
	{
		opc.prevHit();
	}
	public void nextHit()
	{
		opc.nextHit();
	}

	/// <summary>
	/// The target page comes from the label text written by setIt, not from a stored index.
	/// </summary>
	public void hitLeftCircle()
	{
		opc.pageHit(int.Parse(text1.text));
	}

	public void hitMiddleCircle()
	{
		opc.pageHit(int.Parse(text2.text));
	}

	public void hitRightCircle()
	{
		opc.pageHit(int.Parse(text3.text));
	}
}

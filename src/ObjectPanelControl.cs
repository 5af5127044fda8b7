/*
 * Builds a grid of twelve item buttons and pages through one of four name lists (background,
 * objects, characters, interface) after filtering it by the search string. Every entry point
 * (setIt, the top buttons, the dropdown, the pager, the search) ends in showCategory(string, int),
 * which clamps the page, fills the buttons from searchedList, updates the pager and saves page and
 * category to PlayerPrefs. showCategory(string) restores the remembered page, and makeSearchList
 * rebuilds searchedList before paging, since the page count comes from it. setIt must run first,
 * as it assigns the lists and creates the buttons that paging counts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Pages a fixed grid of twelve buttons over the asset list of one category, filtered by a
/// case-insensitive text search, and remembers the last page of each category in PlayerPrefs.
/// </summary>
public class ObjectPanelControl : MonoBehaviour {
	public List<FurnitureButtonControl> buttonList;
	public BookNavigation bookNavigation;

	public int windowNum;
	public string shownCat;

	public List<string> backgroundList;
	public List<string> characterList;
	public List<string> objectList;
	public List<string> interfaceList;

	public List<string> searchedList;
	public string searchString;

	/// <summary>
	/// Zero-based page last shown per category; read from PlayerPrefs in setIt and rewritten on
	/// every page display.
	/// </summary>
	int lastVisitBackground;
	int lastVisitCharacter;
	int lastVisitObject;
	int lastVisitInterface;
	/// <summary>
	/// Last non-character category shown, set by setTopButtons, so assetsHit returns to it.
	/// </summary>
	string lastAssetCategory = "objects";

	public GameObject bgObject;

	public Dropdown categoryDropdown;

	public SlideOpenClosed mySlideOpenClosed;
	public PaginationControl paginationControl;

	public Image assetButton;
	public Text assetButtonText;
	public Image characterButton;
	public Text characterButtonText;
	public Color yellowColor;

	public void assetsHit() {
		showCategory (lastAssetCategory);
	}

	public void charactersHit() {
		showCategory ("characters");
	}

	/// <summary>
	/// Highlights the active tab in yellowColor and the other in black. The dropdown is hidden for
	/// characters; otherwise its index follows the option order built in setIt (0 background, 1
	/// objects, 2 interface).
	/// </summary>
	public void setTopButtons() {
		if (shownCat == "characters") {
			assetButton.color = Color.black;
			assetButtonText.color = Color.white;
			characterButton.color = yellowColor;
			characterButtonText.color = Color.black;

		categoryDropdown.gameObject.SetActive (false);
		} else {
			
			assetButton.color = yellowColor;
			assetButtonText.color = Color.black;
			characterButton.color = Color.black;
			characterButtonText.color = Color.white;

			lastAssetCategory = shownCat;
			categoryDropdown.gameObject.SetActive (true);
			if (shownCat == "background")
				categoryDropdown.value = 0;
			if (shownCat == "objects")
				categoryDropdown.value = 1;
			if (shownCat == "interface")
				categoryDropdown.value = 2;
		}
	}

	public void setIt(List<string> bList, List<string> charList, List<string> objList, List<string> interfList) {
		backgroundList = bList;
		characterList = charList;
		objectList = objList;
		interfaceList = interfList;

		// Each button moves 30 right, and after every second one x returns to 0 and y rises by 30:
		// n=0 sits at (0,0), n=1 at (30,0), n=2 at (0,30), giving two columns of six rows.
		float hip = 30;		
		float posX = 0;
		float posY = 0;
		float bufferV = 30;
		float buttonPerRow = 2;

		shownCat = "characters";
		if (PlayerPrefs.HasKey ("lastVisitBackground"))
			lastVisitBackground = PlayerPrefs.GetInt ("lastVisitBackground");
		if (PlayerPrefs.HasKey ("lastVisitCharacter"))
			lastVisitCharacter = PlayerPrefs.GetInt ("lastVisitCharacter");
		if (PlayerPrefs.HasKey ("lastVisitObject"))
			lastVisitObject = PlayerPrefs.GetInt ("lastVisitObject");
		if (PlayerPrefs.HasKey ("lastVisitInterface"))
			lastVisitInterface = PlayerPrefs.GetInt ("lastVisitInterface");
		if (PlayerPrefs.HasKey ("shownCat"))
			shownCat = PlayerPrefs.GetString ("shownCat");
		shownCat = "characters";
		// The page size used in showCategory is buttonList.Count, so it follows the number of
		// buttons created here.
		for (var n = 0; n < 12; n++) {
			GameObject newBut = Instantiate(bookNavigation.buttonPrefab);
			RectTransform rtrans = newBut.GetComponent<RectTransform>();
			FurnitureButtonControl newControl = newBut.GetComponent<FurnitureButtonControl>();
			newControl.objectPanelControl = this;
			rtrans.SetParent(this.transform);
			newBut.transform.localScale = Vector3.one;
			rtrans.anchoredPosition = new Vector2(posX, posY);
			buttonList.Add(newControl);


			posX += hip;
			if ((n+1f) % buttonPerRow == 0) {
				posX -= (hip * buttonPerRow);	
				posY += bufferV;
			}
		}

		// These option texts become category names once showCategory lowercases them and maps
		// "interface (advanced)" to "interface".
		categoryDropdown.ClearOptions ();
		List<string> categoryListStrings = new List<string> ();
		categoryListStrings.Add ("Background");
		categoryListStrings.Add ("Objects");
		categoryListStrings.Add ("Interface (advanced)");
		categoryDropdown.AddOptions (categoryListStrings);

		if (shownCat == "background")
			categoryDropdown.value = 0;
		if (shownCat == "objects")
			categoryDropdown.value = 1;
		if (shownCat == "interface")
			categoryDropdown.value = 2;

		showCategory (shownCat);
	}

	public void nextHit () {
		showCategory (shownCat, windowNum + 1);
	}

	public void prevHit () {
		showCategory (shownCat, windowNum - 1);
	}

	/// <summary>
	/// newPage is one-based, as the pager shows it; choosing the page already shown does nothing.
	/// </summary>
	public void pageHit(int newPage) {
		if (newPage - 1 == windowNum)
			return;
		showCategory (shownCat, newPage - 1);
	}

	public void dropdownChanged() {
		showCategory (categoryDropdown.options [categoryDropdown.value].text);
	}

	/// <summary>
	/// Switching category restores that category's saved page (0 for an unknown name) and sets the
	/// tab colors, then makeSearchList filters the new list and pages through it.
	/// </summary>
	public void showCategory(string whichCat) {
		whichCat = whichCat.ToLower ();
		if (whichCat == "interface (advanced)")
			whichCat = "interface";
		windowNum = 0;
		if (whichCat == "background")
			windowNum = lastVisitBackground;
		if (whichCat == "objects")
			windowNum = lastVisitObject;
		if (whichCat == "characters")
			windowNum = lastVisitCharacter;
		if (whichCat == "interface")
			windowNum = lastVisitInterface;
		shownCat = whichCat;
		setTopButtons ();
		makeSearchList (searchString);
	}

	/// <summary>
	/// Out-of-range pages wrap: with 3 pages, next from index 2 asks for 3 and lands on 0, and prev
	/// from 0 asks for -1 and lands on 2.
	/// </summary>
	public void showCategory(string whichCat,  int windowNumber) {
		shownCat = whichCat;
		windowNum = windowNumber;
		List<string> scriptList = searchedList;

		// Page count is rounded up: 25 matches over 12 buttons gives 3 pages, the last showing one
		// item. With no matches the count is 0, and windowNum stays at 0.
		int numForThisCategory = Mathf.CeilToInt(scriptList.Count * 1f / buttonList.Count);
		if (windowNum >= numForThisCategory)
			windowNum = 0;
		if (windowNum < 0)
			windowNum = Mathf.Max(numForThisCategory - 1, 0);
		
		int index = windowNum * buttonList.Count;
		for (var n = 0; n < buttonList.Count; n++) {
			// Buttons past the end of the list are given an empty name; the flag is true only for
			// background entries.
			if (index + n < scriptList.Count) {
				FurnitureButtonControl FBC = buttonList [n];
				FBC.setIt (scriptList [index + n], shownCat == "background");
            }
			else
				buttonList [n].setIt (string.Empty, false);
		}
		// The pager receives a one-based page number and the total page count.
		paginationControl.setIt (windowNum + 1, numForThisCategory);

		if (shownCat == "background") {
			lastVisitBackground = windowNum;
			PlayerPrefs.SetInt ("lastVisitBackground", lastVisitBackground);
		}
		if (shownCat == "objects") {
			lastVisitObject = windowNum;
			PlayerPrefs.SetInt ("lastVisitObject", lastVisitObject);
		}
		if (shownCat == "characters") {
			lastVisitCharacter = windowNum;
			PlayerPrefs.SetInt ("lastVisitCharacter", lastVisitCharacter);
		}
		if (shownCat == "interface") {
			lastVisitInterface = windowNum;
			PlayerPrefs.SetInt ("lastVisitInterface", lastVisitInterface);
		}
		PlayerPrefs.SetString ("shownCat", shownCat);

		// Runs after each refresh, once the buttons hold their new names.
		GameControl.instance.resources.myLoadImageControl.clearUnusedSprites ();
	}

	/// <summary>
	/// Dragging a button and clicking it reach bookNavigation through different calls, one creating
	/// the object while dragging and the other placing it.
	/// </summary>
	public void hitObjectDrag(string objName) {
		bookNavigation.CreateAndDragObject (objName);
	}
	public void hitObjectButton(string objName) {
		bookNavigation.CreateAndPlaceObject (objName);
	}

	/// <summary>
	/// Takes the current category's list by reference (an empty list for unknown names), keeps the
	/// names containing the search text, and re-pages at the current windowNum, which showCategory
	/// then clamps.
	/// </summary>
	public void makeSearchList(string incoming) {
		List<string> scriptList = new List<string> ();
		if (shownCat == "background")
			scriptList = backgroundList;
		if (shownCat == "objects")
			scriptList = objectList;
		if (shownCat == "characters")
			scriptList = characterList;
		if (shownCat == "interface")
			scriptList = interfaceList;

		searchString = incoming;
		searchedList = new List<string>();
		for (var n = 0; n < scriptList.Count; n++) {
			// The search text is escaped, so characters such as '.', '*' or '(' match themselves
			// and no typed text makes Regex.IsMatch throw. An empty search matches every name.
			bool isMatch = System.Text.RegularExpressions.Regex.IsMatch(scriptList [n], System.Text.RegularExpressions.Regex.Escape(searchString), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			if (isMatch)
				searchedList.Add (scriptList [n]);
		}

		showCategory (shownCat, windowNum);
	}
}

/*
 * Runs the title screen, a grid of project buttons built from the projects stored through
 * SaveToPrefs. Start records the static instance, shows the version, calls SaveToPrefs.setIt,
 * builds the grid and scrolls it to the top. Button callbacks set GameControl.instance.projectName
 * before loading the editor or runner scene. Delete, duplicate and new change SaveToPrefs storage
 * and then rebuild the whole grid. waitToPopulate rebuilds it again once loading has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class TitleScreenControl : MonoBehaviour {
	private static string versionString = "2.3.5";
	public RectTransform mainCanvas;
	public List<ProjectButtonControl> projectButtonList;
	public RectTransform buttonHolder;
	public ScrollRect scrollRect;
	public GameObject quitButton;
	public GameObject loadingText;
	public Text versionText;

	public static TitleScreenControl instance;

	// Use this for initialization
	void Start () {
		instance = this;
		versionText.text = "Version " + versionString;
		
		SaveToPrefs.setIt ();

		// The "shownCat" key is removed every time the title screen starts.
		if (PlayerPrefs.HasKey ("shownCat")) {
			PlayerPrefs.DeleteKey("shownCat");
		}

		populateProjects ();

		quitButton.SetActive (true);
		loadingText.SetActive (false);

		StartCoroutine (setPosToTop ());
	}

	public static string getVersionNumber(){
		return versionString;
	}

	/// <summary>
	/// The loading text shows only while server files are missing. After one frame the coroutine
	/// polls each frame until the image loader is idle and the server files are loaded, then
	/// rebuilds.
	/// </summary>
	public IEnumerator waitToPopulate(){
		loadingText.SetActive(!SaveToPrefs.filesLoadedFromServer);
		yield return null;
		while(GameControl.instance.resources.myLoadImageControl.loadingIt || !SaveToPrefs.filesLoadedFromServer){
			yield return null;
		}
		loadingText.SetActive(false);
		this.populateProjects ();
		
		StartCoroutine (setPosToTop ());
	}

	public void quitHit(){
		Application.Quit();
	}

	/// <summary>
	/// Destroys and removes the front button until the list is empty.
	/// </summary>
	private void clearIt(){
		if (projectButtonList != null) {
			while (projectButtonList.Count > 0) {
				Destroy (projectButtonList [0].gameObject);
				projectButtonList.RemoveAt (0);
			}
		}
	}

	public void populateProjects(){
		clearIt ();
		projectButtonList = new List<ProjectButtonControl>();

		List<ProjectInfo> theProjects = SaveToPrefs.grabProjectInfoList ();


		ProjectButtonControl newBut;
		newBut = createNewProjectButton ();
		projectButtonList.Add (newBut);
		// The new-project button always comes first, followed by projects in reverse stored order,
		// so the last stored project appears first.
		for(int i = theProjects.Count - 1; i >= 0; i--){
			newBut = createProjectButton(theProjects[i]);
			projectButtonList.Add(newBut);
		}

	}

	private IEnumerator setPosToTop(){
		// Buttons are laid out four per row. For example, 9 buttons give 3 rows and heightIs =
		// -100 + 2 × 183 = 266, so the holder moves to y = -133. A single row uses 0.
		int numberOfRows = Mathf.CeilToInt (projectButtonList.Count / 4.0f);
		int heightIs = -100 + (numberOfRows-1) * 183 + 0;
		if (numberOfRows == 1) {
			heightIs = 0;
		}
		scrollRect.StopMovement ();
		buttonHolder.anchoredPosition = new Vector2 (0, -heightIs * 0.5f);
		yield return null;
		// The position is applied again one frame later, after the layout and any scroll inertia
		// from the first frame.
		scrollRect.StopMovement ();
		buttonHolder.anchoredPosition = new Vector2 (0, -heightIs *0.5f);
	}

	public ProjectButtonControl createProjectButton(ProjectInfo myPI){
		GameObject tempObj = Instantiate (Resources.Load ("UI/ProjectButton")) as GameObject;
		ProjectButtonControl pbc = tempObj.GetComponent<ProjectButtonControl>();
		pbc.myRect.SetParent (buttonHolder);
		tempObj.SetActive (true);
		tempObj.transform.localScale = Vector3.one;
		pbc.tsc = this;
		pbc.setMe (myPI);

		return pbc;
	}

	public ProjectButtonControl createNewProjectButton(){
		GameObject tempObj = Instantiate (Resources.Load ("UI/NewProjectButton")) as GameObject;
		ProjectButtonControl pbc = tempObj.GetComponent<ProjectButtonControl>();
		pbc.myRect.SetParent (buttonHolder);
		tempObj.SetActive (true);
		tempObj.transform.localScale = Vector3.one;
		pbc.tsc = this;
		
		return pbc;
	}

	private void centerOnProject(string projName){
		for(int i = projectButtonList.Count-1; i >= 0; i--){
			if (projectButtonList[i].titleText != null && projectButtonList[i].titleText.text == projName) {
				break;
			}
		}
	}

	public void hitThisProject(string projName){
		Debug.Log ("hit this project " + projName);
		GameControl.instance.projectName = projName;
		VariableControl.setToProject (  );
		SceneManager.LoadScene ("projectScreen");
	}

	public void playThisProject(string projName){
		Debug.Log ("play this project " + projName);
		GameControl.instance.projectName = projName;
		ProjectInfo pi = SaveToPrefs.grabProjectByName (projName);

		// A project with no initial scene or no scenes opens in the editor instead of the runner.
		if(pi.initialSceneName == string.Empty || pi.sceneList.Count == 0){
			hitThisProject(projName);
			return;
		}

		string sceneToGo = pi.initialSceneName;

		GameControl.instance.sceneName = sceneToGo;
		VariableControl.setToProject (  );
		SceneManager.LoadScene ("ScenarioRunner");
	}

	public void deleteThisProject(string projName){
		GameObject tempObj = Instantiate (Resources.Load ("UI/ConfirmPanel")) as GameObject;
		RectTransform myRect = tempObj.GetComponent<RectTransform>();
		myRect.SetParent (mainCanvas);
		// Zero offsets stretch the confirm panel over the whole canvas. reallyDeleteProject is
		// passed as the callback that runs on confirmation.
		myRect.offsetMax = Vector2.zero;
		myRect.offsetMin = Vector2.zero;
		tempObj.transform.localScale = Vector3.one;
		tempObj.SetActive (true);
		tempObj.GetComponent<ConfirmPanelControl> ().showIt (projName, reallyDeleteProject, SaveToPrefs.grabProjectByName(projName));
	}

	public void reallyDeleteProject(string projName){
		Debug.Log ("delete this project " + projName);
		ProjectInfo delPI = SaveToPrefs.grabProjectByName (projName);
		SaveToPrefs.deleteProject (delPI);
		populateProjects ();
	}

	public void duplicateThisProject(string projName){
		Debug.Log ("duplicate this project " + projName);
		ProjectInfo dupePI = SaveToPrefs.grabProjectByName (projName);
		// One past the original's position, passed to addProject as the insertion index for the
		// copy.
		int oldIndex = 1 + SaveToPrefs.grabProjectIntByName (projName);

		dupePI.title = SaveToPrefs.getDuplicateProjectName(dupePI.title);

		// The scene list and variable list are new list objects, so adding to or removing from the
		// copy's lists leaves the original's lists as they were.
		List<SceneInfo> newList = new List<SceneInfo> ();
		for (int i = 0; i < dupePI.sceneList.Count; i++) {
			newList.Add (dupePI.sceneList [i]);
		}
		dupePI.sceneList = newList;
		dupePI.globalVariables = new List<VariableAtom> (dupePI.globalVariables);

		SaveToPrefs.addProject (dupePI, oldIndex);
		populateProjects ();
	}

	public void hitNewProject(){
		Debug.Log ("hit new project");

		SaveToPrefs.createProject (SaveToPrefs.getDefaultProjectName(), false);
		populateProjects ();
		StartCoroutine (setPosToTop ());
	}

	private IEnumerator delayCenter(string projName){
		yield return null;
		centerOnProject (projName);
	}
}

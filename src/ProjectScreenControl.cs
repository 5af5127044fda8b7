/*
 * Drives the project editing screen. On Start it takes the project name from GameControl, or the
 * first saved project if none is set, then fills the title and description fields. It builds one
 * button per stored scene plus a trailing new-scene button under buttonHolder. SaveToPrefs holds
 * all stored data, and every edit goes to it under the current projectName, usually followed by a
 * rebuild through populateScenes. After a rebuild the new-scene button is always the last entry of
 * sceneButtonList, so loops over real scenes stop at Count-1. Scene actions pass the chosen name
 * through GameControl.instance and load another Unity scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProjectScreenControl : MonoBehaviour {

	public RectTransform mainCanvas;

	public string projectName;

	public Text titleText;
	public InputField titleInput;
	public InputField descriptionInput;

	public Text initialSceneTitleText;
	public Dropdown initialSceneDropdown;
	public List<SceneButtonControl> sceneButtonList;
	public RectTransform buttonHolder;
	public ScrollRect scrollRect;

	/// <summary>
	/// Title of the highlighted scene. It is kept across populateScenes so the same scene is
	/// highlighted again after its button is destroyed and recreated.
	/// </summary>
	private string highlightName = string.Empty;
	public GameObject blockPanel;
	public SceneButtonControl javascriptTrigger;

	public NewVariablePanel nvpc;

	public EventSystem eventSystem;

	public Image publishBack;
	public Text publishText;
	public Color pubColor;
	public Color unPubColor;
	
	// Use this for initialization
	void Start () {
		SaveToPrefs.setIt();
		blockPanel.SetActive(false);

		projectName = GameControl.instance.projectName;
		// A null or empty name falls back to the first entry of projectList, which assumes at
		// least one project exists.
		if(projectName == null || projectName == string.Empty){
			projectName = SaveToPrefs.projectList[0].title;
		}

		titleText.text = projectName;
		titleInput.text = projectName;

		SaveToPrefs.editedProjectNow(projectName);

		descriptionInput.text = SaveToPrefs.grabProjectByName(projectName).description;

		// The variable panel is filled before the scenes because setToHighlight, called inside
		// populateScenes, may call nvpc.setHighlighted.
		nvpc.populateList();
		populateScenes();
		drawPublishButton();
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			hitBackButton();
		}
		// Delete or Backspace removes the highlighted item, except while an InputField has focus,
		// so editing text never deletes a scene or variable.
		if(Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace)){
			if(eventSystem.currentSelectedGameObject != null &&
			   eventSystem.currentSelectedGameObject.GetComponent<InputField>() != null){
				return;
			}


			// Count-1 skips the new-scene button. Only the first highlighted scene gets a delete
			// request (a confirm panel), and the variable loop below still runs on the same key
			// press.
			for(int i=0; i < sceneButtonList.Count-1; i++){
				if(sceneButtonList[i].amHighlighted){
					sceneButtonList[i].deleteMe();
					break;
				}
			}

			for(int i=0; i < nvpc.layerAtomList.Count; i++){
				if(nvpc.layerAtomList[i].highlit){
					nvpc.layerAtomList[i].deletedVariable();
					break;
				}
			}			
		}
	}
		
	/// <summary>
	/// Destroys each button's GameObject from the front until the list is empty. A null list, as on
	/// the first call, is left alone.
	/// </summary>
	private void clearIt(){
		if(sceneButtonList != null){
			while(sceneButtonList.Count > 0){
				Destroy(sceneButtonList[0].gameObject);
				sceneButtonList.RemoveAt(0);
			}
		}	
	}

	public void populateScenes(){
		clearIt();
		sceneButtonList = new List<SceneButtonControl>();
		// add any called for...
		List<SceneInfo> list = SaveToPrefs.grabSceneInfoList(projectName);
		SceneButtonControl sbc = null;
		for(int i=0; i < list.Count; i++){
			sbc = createSceneButton(list[i]);
			sceneButtonList.Add(sbc);
		}
		// The new-scene button is appended last because every Count-1 loop in this class relies on
		// it being the final entry.
		sbc= createNewSceneButton();
		sceneButtonList.Add(sbc);

		// The dropdown is built after the buttons because it reads their titles.
		populateInitialSceneDropdown();
		// Restores the stored highlight by title. If that scene was renamed or deleted, no button
		// matches and none is highlighted.
		setToHighlight(highlightName);

		// A count of 2 means one real scene plus the new-scene button, leaving no initial scene to
		// choose, so the dropdown and its label are hidden. With three scenes the count is 4 and
		// both are shown.
		if(sceneButtonList.Count <= 2){ // yea, if there's only one that's the plus button, so $2...
			initialSceneDropdown.gameObject.SetActive(false);
			initialSceneTitleText.gameObject.SetActive(false);
		}else{
			initialSceneDropdown.gameObject.SetActive(true);
			initialSceneTitleText.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Instantiates the SceneButton prefab, parents it under buttonHolder, and resets localScale to
	/// one, because SetParent keeps the world scale, which can leave a non-unit local scale inside
	/// a scaled canvas.
	/// </summary>
	public SceneButtonControl createSceneButton(SceneInfo myPI){
		GameObject myObj = (GameObject) Instantiate(Resources.Load("UI/SceneButton")) as GameObject;
		SceneButtonControl sbc = myObj.GetComponent<SceneButtonControl>();
		sbc.myRect.SetParent(buttonHolder);
		myObj.SetActive(true);
		myObj.transform.localScale = Vector3.one;
		sbc.psc = this;
		sbc.setMe(myPI);
		return sbc;
	}

	/// <summary>
	/// Same steps as createSceneButton but with the NewSceneButton prefab. setMe is not called, so
	/// the button keeps its prefab contents.
	/// </summary>
	public SceneButtonControl createNewSceneButton(){
		GameObject myObj = (GameObject) Instantiate(Resources.Load("UI/NewSceneButton")) as GameObject;
		SceneButtonControl sbc = myObj.GetComponent<SceneButtonControl>();
		sbc.myRect.SetParent(buttonHolder);
		myObj.SetActive(true);
		myObj.transform.localScale = Vector3.one;
		sbc.psc = this;
		
		return sbc;
	}

	/// <summary>
	/// Matches buttons by title text, so an empty name clears every scene highlight. A non-empty
	/// name also clears the variable panel's highlight, so a scene and a variable are not
	/// highlighted together.
	/// </summary>
	public void setToHighlight(string hName){
		for(int i = 0; i < sceneButtonList.Count-1; i++){
			sceneButtonList[i].amHighlighted = sceneButtonList[i].titleText.text == hName;
		}
		highlightName = hName;
		if(highlightName != string.Empty){
			nvpc.setHighlighted(string.Empty);
		}
		drawHighlights();
	}

	/// <summary>
	/// Matches the button instance itself rather than a title, then stores its title so the
	/// highlight survives later rebuilds.
	/// </summary>
	public void setToHighlight(SceneButtonControl sbc){
		for(int i = 0; i < sceneButtonList.Count-1; i++){
			sceneButtonList[i].amHighlighted = sceneButtonList[i] == sbc;
		}
		highlightName = sbc.titleText.text;
		if(highlightName != string.Empty){
			nvpc.setHighlighted(string.Empty);
		}
		drawHighlights();
	}

	public void drawHighlights(){
		for(int i = 0; i < sceneButtonList.Count-1; i++){
			sceneButtonList[i].drawHightlight();
		}
	}

	private void centerOnScene(string projName){
		for(int i=(sceneButtonList.Count-1); i>=0; i--){
			if(sceneButtonList[i].titleText != null && sceneButtonList[i].titleText.text == projName){
				break;
			}
		}
	}		

	public void hitBackButton(){
		SaveToPrefs.editedProjectNow(projectName);
		UnityEngine.SceneManagement.SceneManager.LoadScene("titleScreen");
	}

	/// <summary>
	/// Inverts the stored isPublished flag of the current project.
	/// </summary>
	public void hitPublishButton(){
		SaveToPrefs.changeProjectPublished(projectName, !SaveToPrefs.grabProjectByName(projectName).isPublished);
	}

	public void drawPublishButton(){
		publishBack.color = pubColor;
		publishText.text = "PUBLICATION SETTINGS";
	}

	/// <summary>
	/// The rename is kept only when SaveToPrefs accepts it, and GameControl is then updated too. If
	/// it is rejected, the input is reset to the current name.
	/// </summary>
	public void projectTitleSet(){
		if(SaveToPrefs.changeProjectTitle(projectName, titleInput.text)){
			projectName = titleInput.text;
			GameControl.instance.projectName = projectName;
			titleText.text = projectName;
		}else{
			titleInput.text = projectName;
		}

	}

	public void projectDescriptionSet(){
		SaveToPrefs.changeProjectDescription(projectName, descriptionInput.text);
	}

	/// <summary>
	/// Labels follow button order without the new-scene button. The selected index comes from
	/// grabSceneIntByName, which lines up with the labels only while the buttons follow
	/// grabSceneInfoList order.
	/// </summary>
	public void populateInitialSceneDropdown(){
		initialSceneDropdown.ClearOptions();
		List<string> labels = new List<string>();
		for(int i=0; i < sceneButtonList.Count-1; i++){
			labels.Add(sceneButtonList[i].titleText.text);
		}
		ProjectInfo pi= SaveToPrefs.grabProjectByName(projectName);
		string fsn = pi.initialSceneName;
		initialSceneDropdown.AddOptions(labels);
		initialSceneDropdown.value = SaveToPrefs.grabSceneIntByName(projectName, fsn);
		initialSceneDropdown.RefreshShownValue();
	}

	public void initialSceneDropDownChanged(){
		// The caption holds the label of the chosen option, which is stored as the initial scene's
		// name.
		SaveToPrefs.changeProjectInitialScene(projectName, initialSceneDropdown.captionText.text);
	}

	/// <summary>
	/// Opens a confirmation panel stretched over mainCanvas by zeroing its offsets. The project is
	/// deleted only if the panel calls reallyDeleteProject back.
	/// </summary>
	public void hitDeleteProject(){
		GameObject myObj = (GameObject) Instantiate(Resources.Load("UI/ConfirmPanel")) as GameObject;
		RectTransform rect = myObj.GetComponent<RectTransform>();
		rect.SetParent(mainCanvas);
		rect.offsetMax = Vector2.zero;
		rect.offsetMin = Vector2.zero;
		myObj.SetActive(true);
		myObj.transform.localScale = Vector3.one;
		ConfirmPanelControl cpc = myObj.GetComponent<ConfirmPanelControl>();
		cpc.showIt(projectName, reallyDeleteProject, SaveToPrefs.grabProjectByName(projectName));
	}

	public void reallyDeleteProject(string withString){
		ProjectInfo pi = SaveToPrefs.grabProjectByName(withString);
		SaveToPrefs.deleteProject(pi);
		UnityEngine.SceneManagement.SceneManager.LoadScene("titleScreen");
	}

	/// <summary>
	/// Marks the scene as edited and passes its name through GameControl.instance so the next Unity
	/// scene can read which scene to open.
	/// </summary>
	public void hitThisScene_layout(string sceneName){
		Debug.Log("layout this Scene " + sceneName);
		SaveToPrefs.editedSceneNow(projectName, sceneName);
		GameControl.instance.sceneName = sceneName;
		UnityEngine.SceneManagement.SceneManager.LoadScene("sceneCreator");
	}
	
	public void hitThisScene_scriptor(string sceneName){
		Debug.Log("script this Scene " + sceneName);
		SaveToPrefs.editedSceneNow(projectName, sceneName);
		GameControl.instance.sceneName = sceneName;
		UnityEngine.SceneManagement.SceneManager.LoadScene("scriptor");
	}

	/// <summary>
	/// Unlike the layout and script paths, playing does not mark the scene as edited.
	/// </summary>
	public void hitThisScene_play(string sceneName){
		Debug.Log("play this Scene " + sceneName);
		GameControl.instance.sceneName = sceneName;
		UnityEngine.SceneManagement.SceneManager.LoadScene("ScenarioRunner");
	}

	public void deleteThisScene(string sceneName){
		Debug.Log("delete this scene " + sceneName);
		GameObject myObj = (GameObject) Instantiate(Resources.Load("UI/ConfirmPanel")) as GameObject;
		RectTransform rect = myObj.GetComponent<RectTransform>();
		rect.SetParent(mainCanvas);
		rect.offsetMax = Vector2.zero;
		rect.offsetMin = Vector2.zero;
		myObj.SetActive(true);
		myObj.transform.localScale = Vector3.one;
		ConfirmPanelControl cpc = myObj.GetComponent<ConfirmPanelControl>();
		cpc.showIt(sceneName, reallyDeleteScene, SaveToPrefs.grabSceneByName(projectName, sceneName));
	}

	public void reallyDeleteScene(string sceneName){
		SceneInfo si = SaveToPrefs.grabSceneByName(projectName, sceneName);
		SaveToPrefs.deleteScene(projectName, si);
		// Rebuilds the buttons so the list matches the stored scenes after the delete.
		populateScenes();
	}

	/// <summary>
	/// The copy goes directly after its source; a source at index 2 gives index 3. The fetched
	/// SceneInfo gets a new title from getDuplicateSceneName before it is added.
	/// </summary>
	public void duplicateThisScene(string sceneName){
		Debug.Log("duplicate this Scene " + sceneName);
		SceneInfo si = SaveToPrefs.grabSceneByName(projectName, sceneName);
		int index = 1 + SaveToPrefs.grabSceneIntByName(projectName, sceneName);
		string newTitle = SaveToPrefs.getDuplicateSceneName(projectName, si.title);
		si.title = newTitle;
		SaveToPrefs.addScene(projectName, si, index);
		populateScenes();
	}


	
	/// <summary>
	/// Builds a scene from the DefaultScene text asset under a default name, stores it, sets
	/// brandNewScene, then opens it in the layout editor.
	/// </summary>
	public void hitNewScene(){
		Debug.Log("hit new project");
		string newName = SaveToPrefs.getDefaultSceneName(projectName);
		TextAsset ta = (TextAsset) Instantiate(Resources.Load("DefaultScene")) as TextAsset;
		SceneInfo si = SaveToPrefs.createSceneNew(newName, ta.text, null, SaveToPrefs.grabProjectByName(projectName));
		SaveToPrefs.addScene(projectName, si);
		GameControl.brandNewScene = true;
		hitThisScene_layout(newName);
	}

	public string grabSceneJSON(SceneButtonControl theSBC){
		return SaveToPrefs.grabSceneByName(projectName, theSBC.titleText.text).jsonText;
	}

	public void setSceneJSON(SceneButtonControl theSBC, string newString){
		SaveToPrefs.changeSceneJSON(projectName, theSBC.titleText.text, newString);
	}

	/// <summary>
	/// blockPanel covers the screen while a paste is pending. Both endings hide it, but only
	/// finishPaste passes the value on to the button that duplicateMe stored in javascriptTrigger.
	/// </summary>
	public void finishPaste_nope(){
		blockPanel.SetActive(false);
	}

	public void finishPaste(string retVal){
		blockPanel.SetActive(false);
		javascriptTrigger.finishPaste(retVal);
	}

}

/*
 * Drives the scene editor's selection commands and keyboard shortcuts. It acts on
 * adjustmentControl.currentTargetList, the current selection, to delete, copy, paste, flip, rotate
 * and re-layer objects through SceneSaveLoad and SceneSaveLoadInstance, then refreshes the layer
 * panel. Editing methods set hasBeenChanged and needToSave_timed, and Update turns the second flag
 * into an autosave sixty seconds later. Start sets the static instance and fills the object panel
 * from the resource lists. Delete and copy skip objects named "Background".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

public class BookNavigation : MonoBehaviour {
	public ObjectPanelControl objectPanelControl;
	public static BookNavigation instance;
	public AdjustmentControl adjustmentControl;
	public AdjustmentControlHover adjustmentControlHover;
	public float layerSize = 0.1f;
	public LayerPanelControl layerPanelControl;
	public EventSystem eventSystem;
	public QuickTutorialControl quickTutorialControl;
	public RightClickBoxControl rightClickBoxControl;
	public ScriptorDrag scriptorDrag; //drag UI interface
	public DraggingFurniture draggingFurniture;
	public GameObject buttonPrefab;
	
	private RectTransform myRT;
	
	public bool hasBeenChanged;
	public bool needToSave_timed;
 /// <summary>
 /// Static, so the copied list outlives this component and one copy can be pasted any number of
 /// times.
 /// </summary>
 static List<Furniture> copiedFurniture;
	float timeSinceSaved;
	/// <summary>
	/// When true, UpdateSceneContentsList returns at once, which lets callers hold off layer-list
	/// rebuilds.
	/// </summary>
	public bool updateListGated;
	public bool backIsHovered;

	// Use this for initialization
	void Start () {
		instance = this;
		hasBeenChanged = false;
		needToSave_timed = false;
myRT = gameObject.GetComponent<RectTransform>();
		// A brand-new scene shows the quick tutorial and clears the flag, so later loads call
		// amClicked on it instead.
		if(GameControl.brandNewScene){
			quickTutorialControl.showMe();
			GameControl.brandNewScene = false;
		}else{
			quickTutorialControl.amClicked();
		}
		rightClickBoxControl.gameObject.SetActive(false);
		List<string> objectResources = GameControl.instance.resources.GetStringList("Objects");
		List<string> characterResources = GameControl.instance.resources.GetStringList("Characters");
		List<string> backgroundResources = GameControl.instance.resources.GetStringList("Backgrounds");
		// Background9 is moved to the head of the background list so it is offered first; if it is
		// absent, the list is left as loaded.
		if(backgroundResources.Contains("Background9")){
			backgroundResources.Remove("Background9");
			backgroundResources.Insert(0,"Background9");
		}
		List<string> interfaceResources = GameControl.instance.resources.GetStringList("Interface");
		// "Text" is prepended as an interface entry that does not come from the resource list.
		interfaceResources.Insert(0,"Text");
		objectPanelControl.setIt(backgroundResources, characterResources,  objectResources, interfaceResources);
		// CSVReaderWriter.instance is set in that component's Start, so it must have run before
		// this call rewrites the CSV file from its grid.
		CSVReaderWriter.instance.SaveCSV();
	
	}

	/// <summary>
	/// Destroys each selected object except backgrounds, then rebuilds the layer list and empties
	/// the selection; locked state is not checked here.
	/// </summary>
	public void deleteHit(){
		for(int i = 0; i<adjustmentControl.currentTargetList.Count;i++){
			if(!isThisABackground(adjustmentControl.currentTargetList[i].myOC)){
				adjustmentControl.currentTargetList[i].myOC.destroyThis();
			}
		}
		UpdateSceneContentsList();
		adjustmentControl.setObjectActive(null);
		adjustmentControl.clearObjectsActive();
	}

	/// <summary>
	/// Replaces the clipboard with Furniture snapshots of every selected object that is not a
	/// background; an all-background selection leaves an empty list, not null.
	/// </summary>
	public void copyHit(){
		Debug.Log("Copy hit");
		copiedFurniture = new List<Furniture>();
		for(int i = 0; i<adjustmentControl.currentTargetList.Count;i++){
			if(!isThisABackground(adjustmentControl.currentTargetList[i].myOC)){
				copiedFurniture.Add(new Furniture(adjustmentControl.currentTargetList[i].gameObject));
			}
		}
	}

	/// <summary>
	/// Creates a new object from each snapshot and adds it to a freshly cleared selection; before
	/// any copy, nothing happens.
	/// </summary>
	public void pasteHit(){
		Debug.Log("Paste hit, "+(copiedFurniture != null ? copiedFurniture.Count : 0));
		if(copiedFurniture !=null){
			adjustmentControl.clearObjectsActive();
			for(int i = 0;i<copiedFurniture.Count;i++){
				GameObject con = SceneSaveLoad.instance.CreateObject(copiedFurniture[i]);
				adjustmentControl.addObjectActive(con.GetComponent<FurnitureControl> ());
			}
		}
	}

	void Update(){
		// Time counts only while a change is pending; after 60 accumulated seconds the scene is
		// saved, the timer is reset and the flag is cleared, so a later change starts a fresh 60
		// seconds.
		if(needToSave_timed){
				timeSinceSaved += Time.deltaTime;
			if(timeSinceSaved>60){
				timeSinceSaved = 0f;
				SceneSaveLoadInstance.handleSaving();
				needToSave_timed = false;
			}
		}
		// Runs before the typing check so the adjustment panel shows whenever the selection is
		// non-empty, even while an input field has focus.
		adjustmentControl.gameObject.SetActive(adjustmentControl.currentTargetList.Count>0);
		bool typing = eventSystem.currentSelectedGameObject!=null && eventSystem.currentSelectedGameObject.GetComponent<InputField>()!=null;
		// shifted is true while either Control or Command key is held, giving Ctrl or Cmd with C
		// and V.
		bool shifted = Input.GetKey(KeyCode.LeftControl)||Input.GetKey(KeyCode.RightControl)||Input.GetKey(KeyCode.LeftCommand)||Input.GetKey(KeyCode.RightCommand);
		// Shortcuts are skipped while an InputField is selected, so Backspace or C typed into text
		// does not delete or copy objects.
		if(typing){
			return;
		}
		if(Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.Delete)){
			deleteHit();
		}
		if(Input.GetKeyDown(KeyCode.C) && shifted){
			copyHit();
		}
		if(Input.GetKeyDown(KeyCode.V) && shifted){
			pasteHit();
		}
	}
	
	public void SearchObjects(string s){
		objectPanelControl.makeSearchList(s);
	}
	
	/// <summary>
	/// Rebuilds the layer list, then marks the current selection in it again.
	/// </summary>
	public void UpdateSceneContentsList(){
		if(updateListGated){
			return;
		}
		layerPanelControl.populateList();
		makeChosenObjectRedInLayerList();
	}
	public void hoverBackground(){
		backIsHovered = true;
		adjustmentControlHover.setObjectActive(null);
	}
	public void unHoverBackground(){
		backIsHovered = false;
	}
	public void hitBackground(){
		adjustmentControl.setObjectActive(null);
	}
	
	/// <summary>
	/// Returns true only when the pointer is on screen and over neither this panel's rect nor the
	/// layer panel's rect.
	/// </summary>
	public bool mouseIsOverMainWindow(){
		Vector3 mousePos = Input.mousePosition;
		if(mousePos.x < 0 || mousePos.y < 0 || mousePos.x > Screen.width || mousePos.y > Screen.height){ //if the mouse is off-screen
			return false;
		}
		if(RectTransformUtility.RectangleContainsScreenPoint(myRT, Input.mousePosition)) //if the mouse is over the Main Panel.
			return false;
		if(RectTransformUtility.RectangleContainsScreenPoint(layerPanelControl.gameObject.GetComponent<RectTransform>(), Input.mousePosition)) //if the mouse is over the Layer Panel.
			return false;
		return true;
	}

	public void makeChosenObjectRedInLayerList(){
		layerPanelControl.setHighlighted(adjustmentControl.currentTargetList);
	}
	/// <summary>
	/// A null control counts as not a background; otherwise the test is purely the GameObject name
	/// "Background".
	/// </summary>
	public static bool isThisABackground(ObjectControl theOC){
		if(theOC == null){
			return false;
		}
		return theOC.gameObject.name == "Background";
	}
	public void clearFurnitureList(){
SceneSaveLoadInstance.instance.sceneObjects.Clear();
	}
	// Make the chosen object move to the front.
	public void moveToFront(){
		// The change flags are set before the guards, so a refused move still marks the scene
		// changed and starts the autosave timer.
		hasBeenChanged = true;
		needToSave_timed = true;
		// Layer moves need exactly one selected, unlocked object; a multi-selection or a locked
		// object is ignored.
		if(adjustmentControl.currentTargetList.Count!=1){
			return;
		}
		if(adjustmentControl.currentTargetList[0].getLocked()){
			return;
		}
		SceneSaveLoadInstance.instance.moveObjectToFront(adjustmentControl.currentTargetList[0].myOC);
		UpdateSceneContentsList();
	}
	
	// Make the chosen object move to the back.
	public void moveToBack(){
		hasBeenChanged = true;
		needToSave_timed = true;
		if(adjustmentControl.currentTargetList.Count!=1){
			return;
		}
		if(adjustmentControl.currentTargetList[0].getLocked()){
			return;
		}
		SceneSaveLoadInstance.instance.moveObjectToBack(adjustmentControl.currentTargetList[0].myOC);
		UpdateSceneContentsList();
	}
	
	// Make the chosen object more backward, (move it back in it's layer order.)
	public void moveBackward(){
		hasBeenChanged = true;
		needToSave_timed = true;
		if(adjustmentControl.currentTargetList.Count!=1){
			return;
		}
		if(adjustmentControl.currentTargetList[0].getLocked()){
			return;
		}
		SceneSaveLoadInstance.instance.moveObjectBackward(adjustmentControl.currentTargetList[0].myOC);
		UpdateSceneContentsList();
	}
	
	// Make the chosen object more forward, (move it forward in it's layer order.)
	public void moveForward(){
		hasBeenChanged = true;
		needToSave_timed = true;
		if(adjustmentControl.currentTargetList.Count!=1){
			return;
		}
		if(adjustmentControl.currentTargetList[0].getLocked()){
			return;
		}
		SceneSaveLoadInstance.instance.moveObjectForward(adjustmentControl.currentTargetList[0].myOC);
		UpdateSceneContentsList();
	}

	/// <summary>
	/// Flips each selected object on its own, skipping locked ones.
	/// </summary>
	public void flipHorizontal(){
		hasBeenChanged = true;
		needToSave_timed = true;
		for(int i = 0;i<adjustmentControl.currentTargetList.Count;i++){
			if(!adjustmentControl.currentTargetList[i].getLocked()){
				adjustmentControl.currentTargetList[i].myOC.flip(true,false);
				}
		}
	}

	public void flipVertical(){
		hasBeenChanged = true;
		needToSave_timed = true;
		for(int i = 0;i<adjustmentControl.currentTargetList.Count;i++){
			if(!adjustmentControl.currentTargetList[i].getLocked()){
				adjustmentControl.currentTargetList[i].myOC.flip(false,true);
			}
		}
	}

	/// <summary>
	/// Rebuilds the rotation from z alone, so any x or y rotation is dropped; e.g. z of 30 becomes
	/// Euler(0,0,-60), which Unity stores as 300.
	/// </summary>
	public void rotate90(){
		hasBeenChanged = true;
		needToSave_timed = true;
		for(int i = 0;i<adjustmentControl.currentTargetList.Count;i++){
			if(!adjustmentControl.currentTargetList[i].getLocked()){
				adjustmentControl.currentTargetList[i].myOC.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(adjustmentControl.currentTargetList[i].myOC.transform.localRotation.eulerAngles.z-90)));
			}
		}
	}

	public void rotate180(){
		hasBeenChanged = true;
		needToSave_timed = true;
		for(int i = 0;i<adjustmentControl.currentTargetList.Count;i++){
			if(!adjustmentControl.currentTargetList[i].getLocked()){
				adjustmentControl.currentTargetList[i].myOC.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(adjustmentControl.currentTargetList[i].myOC.transform.localRotation.eulerAngles.z-180)));
			}
		}
	}
	
	/// <summary>
	/// Spawns the resource at the origin, sized by its image resolution, and makes it the
	/// selection.
	/// </summary>
	public void CreateAndPlaceObject(string nameIs){
		hasBeenChanged = true;
		needToSave_timed = true;
		Vector2 loadResolution = GameControl.instance.resources.GetImageResolution(nameIs);
		

		GameObject con = SceneSaveLoad.instance.CreateObject(nameIs,Vector2.zero,loadResolution,0f);
		adjustmentControl.setObjectActive(con.GetComponent<FurnitureControl>());
	}

	/// <summary>
	/// Same spawn as CreateAndPlaceObject, but the new object is handed to draggingFurniture rather
	/// than selected.
	/// </summary>
	public void CreateAndDragObject(string nameIs){
		hasBeenChanged = true;
		needToSave_timed = true;
		Vector2 loadResolution = GameControl.instance.resources.GetImageResolution(nameIs);
		
		
		GameObject con = SceneSaveLoad.instance.CreateObject(nameIs,Vector2.zero,loadResolution,0f);
		draggingFurniture.setActiveWithGO(con);
	}
	
	
	/// <summary>
	/// Returns baseName if no scene object has that name, else the first free "baseName(n)"
	/// counting from 1; e.g. with "Chair" and "Chair(1)" taken it returns "Chair(2)". Each
	/// candidate rescans the whole sceneObjects list.
	/// </summary>
	public static string getAvailableName(string baseName){
	int index = 0;
	string baseAppend = baseName;
	bool stillSearching = true;
	while(stillSearching){
			stillSearching = false;
			for(int i =0; i<SceneSaveLoadInstance.instance.sceneObjects.Count; i++){
				if(SceneSaveLoadInstance.instance.sceneObjects[i].name == baseAppend){
				stillSearching = true;
				}
			}
			if(stillSearching){
				index +=1;
				baseAppend = baseName + "("+index+")";
			}
		}
		return baseAppend;
	}
	/// <summary>
	/// Hides the UI of every scene object other than theFC; theFC's own UI is left as it is.
	/// </summary>
	public void selectedSceneObject_click(FurnitureControl theFC){
		for(int i = 0; i<SceneSaveLoadInstance.instance.sceneObjects.Count;i++){
			if(SceneSaveLoadInstance.instance.sceneObjects[i].gameObject!=theFC.gameObject){
				SceneSaveLoadInstance.instance.sceneObjects[i].GetComponent<FurnitureControl>().hideUI();
			}
		}
	}
	/// <summary>
	/// Records the background name on SceneSaveLoad, then has SceneSaveLoadInstance build the
	/// background object.
	/// </summary>
	public void setBackground(string nameIs){
		hasBeenChanged = true;
		needToSave_timed = true;
		SceneSaveLoad.instance.background = nameIs;
		SceneSaveLoadInstance.instance.CreateBackgroundObject(nameIs);
	}
}

/*
 * Loads one scene's saved JSON, rebuilds its objects on a UI canvas, and keeps them in
 * sceneObjects, whose order is the drawing order. setIt, run once from Start, loads the file
 * through loadJsonFile, which raises sceneLoaded. tryToCreateObjects, called right after and then
 * every frame from Update, builds everything once sceneLoaded is set and objectsCreated is not.
 * Every reordering ends in arrangeGOZ, which regroups the list so children follow their parents
 * and then makes sibling order match the list. The hop and quit methods stop sound, save through
 * handleSaving according to the active scene, and load the next Unity scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using UnityEngine.UI;
using System.IO.Compression;

public class SceneSaveLoadInstance : MonoBehaviour {
    /// <summary>
    /// Assigned in setIt, together with SceneSaveLoad.instance; the static SceneSaveLoad methods
    /// read this field.
    /// </summary>
    public static SceneSaveLoadInstance instance;
    public BookNavigation book;
    /// <summary>
    /// Background image name, copied from the loaded scene.
    /// </summary>
    public string background;
    public StickerManager sm;
    public RectTransform canvasScene;
    public ObjectListSimu ols;
    

    MadScene myScene;
    /// <summary>
    /// Order is drawing order: later entries sit in front, and the move methods keep a background
    /// at index 0.
    /// </summary>
    public List<ObjectControl> sceneObjects;
    public bool sceneLoaded;
    public bool objectsCreated;
    public SharedNavControl sharedNav;

    private bool isSet = false;

    public Camera mainCam;
    public Canvas mainCanvas;

    bool fileLoaded = false;

    // Start is called before the first frame update
    void Start(){
        setIt();
    }

    /// <summary>
    /// Guarded by isSet, so any second call does nothing. SaveToPrefs is set up before loadJsonFile
    /// reads the scene from it, and instance is assigned before tryToCreateObjects runs, so objects
    /// can be built in this same frame once the load sets sceneLoaded.
    /// </summary>
    public void setIt(){
        if (isSet) {
            return;
        }
        isSet = true;
        SaveToPrefs.setIt();
        instance = this;
        sceneLoaded = false;
        objectsCreated = false;
        SceneSaveLoad.instance = this;
        loadJsonFile(GameControl.instance.sceneName);
        if (sharedNav != null) {
            sharedNav.setIt(this);
        }
        tryToCreateObjects();
    }

    public void backToRepresentMenu() {
        quitToProjectScreen();
    }

	/// <summary>
	/// Flips the shared mute flag and pauses or resumes music to match.
	/// </summary>
	public static void toggleMuteRepresent()
	{
		SoundBox.isMuted = !SoundBox.isMuted;
        if (SoundBox.isMuted) {
            GameControl.instance.sound.pauseMusic();
        }
        else {
            GameControl.instance.sound.unPauseMusic();
        }
	}

    /// <summary>
    /// Scanning from the end of the list, every object that BookNavigation reports as a background
    /// gets the new image, and the one with the lowest index is returned. With toClear, objects
    /// reporting childOfBackground are destroyed and the book's lists refreshed. A new 960 by 540
    /// object named Background, white and locked at the origin, is made only when no background was
    /// found.
    /// </summary>
    public GameObject CreateBackgroundObject(string backgroundName, bool toClear = false) {

        GameObject returnObject = null;
        for (int i = sceneObjects.Count - 1; i >= 0; i--) {
            if (BookNavigation.isThisABackground(sceneObjects[i])) {

                sceneObjects[i].changeImage(backgroundName, null);
                returnObject = sceneObjects[i].gameObject;
            }
            else {
                if (toClear && sceneObjects[i].childOfBackground()) {
                    sceneObjects[i].destroyThis(true);
                }
            }
        }
        if (toClear) {
            book.UpdateSceneContentsList();
            book.adjustmentControl.clearObjectsActive();
        }
         
        if (returnObject != null) {
            return returnObject;
        }
        GameObject go = CreateObject("Background", Vector2.zero, new Vector2(960, 540), 0f, true, true, "ffffff", "", backgroundName, 0, "", 0, ObjectControl.ObjectType.Object,"");
        return go;
    }

    /// <summary>
    /// Unpacks a saved Furniture into the full overload.
    /// </summary>
    public GameObject CreateObject(Furniture furn) {
        return CreateObject(furn.name, furn.pos, furn.size, furn.rotation, furn.visible, furn.locked, furn.color, furn.textcolor, furn.image, furn.value, furn.text, furn.fontSize, furn.objectType, furn.parentName);
        
        
    }

    /// <summary>
    /// Type and defaults come from the name before any '('; for example, "Meter(3)" reads the tags
    /// of "Meter" and uses "Meter" as the image. Otherwise the last Button, Panel or Meter tag in
    /// the list decides the type. A Button text set earlier stays when a later tag is Panel.
    /// </summary>
    public GameObject CreateObject(string nameIs, Vector2 posIs, Vector2 sizeIs, float rotation, bool visible = true, bool locked = false) {
        //For representation to create items
        ObjectControl.ObjectType theType = ObjectControl.ObjectType.Object;
        string nameCheck = nameIs.Split('(')[0];
        string tempText = "";
        string tempColor = "fff";
        string tempTextColor = "000";
        float tempValue = 0;
        if (nameCheck == "Text") {
            theType = ObjectControl.ObjectType.Text;
            tempText = "This is a text field";
            tempColor = "fff0";
        }
        else {
            string[] stringTagList = GameControl.instance.resources.getTagList(nameIs.Split('(')[0]);
            for (int i = 0; i < stringTagList.Length; i++) {
                if (stringTagList[i] == "Button") {
                    theType = ObjectControl.ObjectType.Button;
                    tempText = "Button";
                    Debug.Log("creating Button!!");
                }
                if (stringTagList[i] == "Panel") {
                    theType = ObjectControl.ObjectType.Panel;
                }
                if (stringTagList[i] == "Meter") {
                    theType = ObjectControl.ObjectType.Meter;
                    tempText = "";
                    tempColor = "0B0";
                    tempTextColor = "fff";
                    tempValue = 50;
                }
            }
        }

        return CreateObject(nameIs, posIs, sizeIs, rotation, visible, locked, tempColor, tempTextColor, nameIs.Split('(')[0], tempValue, tempText, 20, theType, "");
    }

    public GameObject CreateObject(string nameIs, Vector2 posIs, Vector2 sizeIs, float rotation, bool visible, bool locked, string color, string textcolor, string image, float value, string text, int fontsize, ObjectControl.ObjectType objectType, string parentName) {
        // The name is passed through BookNavigation.getAvailableName, and that result names the
        // object.
        nameIs = BookNavigation.getAvailableName(nameIs);
        GameObject newObj = GameControl.instance.resources.CreateGameObjectNew(nameIs, image, objectType);
        FurnitureControl newFurnitureControl = newObj.GetComponent<FurnitureControl>();
        newObj.name = nameIs;
        newObj.SetActive(visible);
        // The parent is the first scene object whose name equals parentName. An empty or unknown
        // parentName leaves the object on canvasScene.
        RectTransform parentObj = canvasScene;
        for (int j = 0; j < sceneObjects.Count; j++) {
            if (sceneObjects[j].name == parentName) {
                parentObj = sceneObjects[j].GetComponent<RectTransform>();
                break;
            }
        }
        newObj.transform.SetParent(parentObj);
        newFurnitureControl.myRT.anchoredPosition = posIs;
        newFurnitureControl.myRT.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));
        // SetParent keeps the world position by default and changes local scale to do so, so scale
        // is reset to 1 afterwards.
        newObj.transform.localScale = new Vector3(1, 1, 1);
        newFurnitureControl.setSizeDelta(sizeIs);
        ObjectControl theoc = newObj.GetComponent<ObjectControl>();
        sceneObjects.Add(theoc);
        theoc.myFC = newFurnitureControl;
        theoc.myRT = newFurnitureControl.myRT;
        newFurnitureControl.myOC = theoc;
        // The object must be in sceneObjects with its links and parent name set before
        // setParentList and the attribute changes below run.
        theoc.myParentName = parentName;
        theoc.setParentList(false);

        //set text or whatever other attributes
        theoc.changeColor(color);
        theoc.changeTextColor(textcolor);
        theoc.changeValue(value, 0);
        theoc.setInputFieldActive(false);
        theoc.typeText(text, 0);
        theoc.changeFont(fontsize);

        // With a book, the object is editable and listed in its contents. Without one, raycasts
        // and the FurnitureControl are turned off.
        if (book != null) {
            newFurnitureControl.bookNavigation = book;
            book.UpdateSceneContentsList();
            newFurnitureControl.setLocked(locked);
        }
        else {
            newFurnitureControl.disableRaycast();//for representation
            newFurnitureControl.enabled = false;
        }

        return newObj;        
    }

    /// <summary>
    /// Rebuilds sceneObjects in depth-first order, so each child comes right after its parent's
    /// subtree, and sets nestLevel and transform parents to match. For example, A with no parent, B
    /// with parent A and C with parent B become A, B, C at levels 0, 1, 2. Objects are moved over
    /// one at a time: a root is placed at once, and any other object waits until its parent or a
    /// sibling is already placed.
    /// </summary>
    public void rearrangeListBasedOnParents() {
        List<ObjectControl> newList = new List<ObjectControl>();
        ObjectControl tempOC;
        bool flag = true;
        while(flag && sceneObjects.Count > 0) {
            for (int i = 0; i < sceneObjects.Count; i++) {
                flag = false;
                tempOC = sceneObjects[i];
                if (tempOC.myParentName == "" || tempOC.myParentName == null) {
                    newList.Add(tempOC);
                    sceneObjects.RemoveAt(i);
                    tempOC.transform.SetParent(canvasScene);
                    tempOC.nestLevel = 0;
                    flag = true;
                }
                else {
                    // Searches newList from the end for the parent itself or an already placed
                    // object with the same parent name. Under a parent, the object goes one level
                    // deeper; beside a sibling, it takes the sibling's level and transform parent.
                    // k then skips every deeper entry after j, so the object lands after that
                    // whole subtree.
                    for (int j = newList.Count - 1; j >= 0; j--) {
                        if (newList[j].name == tempOC.myParentName || newList[j].GetComponent<ObjectControl>().myParentName == tempOC.myParentName) {
                            if (newList[j].name == tempOC.myParentName) {
                                tempOC.nestLevel = newList[j].GetComponent<ObjectControl>().nestLevel + 1;
                                tempOC.transform.SetParent(newList[j].transform);
                            }
                            else {
                                tempOC.nestLevel = newList[j].GetComponent<ObjectControl>().nestLevel;
                                tempOC.transform.SetParent(newList[j].transform.parent);
                            }
                            int k = j + 1;
                            while (newList.Count > k && newList[k].GetComponent<ObjectControl>().nestLevel > tempOC.nestLevel ) {
                                k++;
                            }
                            newList.Insert(k, tempOC);
                            sceneObjects.RemoveAt(i);
                            flag = true;
                            break;
                        }
                    }
                }
                // After each placement the scan restarts from the first remaining object. A pass
                // that places nothing leaves flag false and ends the loop.
                if(flag) {
                    break;
                }
            }
        }
        //just in case we have objects with weird parentnames
        for (int i = 0; i < sceneObjects.Count; i++) {
            newList.Add(sceneObjects[i]);
            sceneObjects[i].transform.SetParent(canvasScene);
            sceneObjects[i].nestLevel = 0;
        }
        sceneObjects.Clear();
        // The old list object is emptied and replaced, so any other reference to it now sees an
        // empty list.
        sceneObjects = newList;
    }

    public List<ObjectControl> getChildList(ObjectControl parentIs) {
        return getChildListRecursive(parentIs,new List<ObjectControl>());//need recursive
    }

    /// <summary>
    /// Walks the RectTransform hierarchy depth first, keeping only children that carry an
    /// ObjectControl; a child without one is not descended into. The Contains check skips objects
    /// already collected.
    /// </summary>
    public List<ObjectControl> getChildListRecursive(ObjectControl parentIs, List<ObjectControl> childList) {
        ObjectControl tempOC;
        for (int i = 0; i < parentIs.myRT.childCount; i++) {
            tempOC = parentIs.myRT.GetChild(i).GetComponent<ObjectControl>();
            if (tempOC != null && !childList.Contains(tempOC)) {
                childList.Add(tempOC); 
                childList = getChildListRecursive(tempOC, childList);
            }
        }
        return childList;
    }

    /// <summary>
    /// Calling SetAsLastSibling in list order leaves each parent's children ordered as in the list,
    /// so later entries draw on top.
    /// </summary>
    public void arrangeGOZ() {
        Debug.Log("arranging goz...");
        rearrangeListBasedOnParents();
        for (int i = 0; i < sceneObjects.Count; i++) {
            sceneObjects[i].GetComponent<FurnitureControl>().myRT.SetAsLastSibling();
        }
    }

    /// <summary>
    /// When the first entry is a background, the object goes to index 1, behind everything else but
    /// in front of the background.
    /// </summary>
    public void moveObjectToBack(ObjectControl theOC) {
        sceneObjects.Remove(theOC);
        if (sceneObjects.Count > 0 && BookNavigation.isThisABackground(sceneObjects[0])) {
            sceneObjects.Insert(1, theOC);
        }
        else {
            sceneObjects.Insert(0, theOC);
        }
        arrangeGOZ();
    }

    public void moveObjectToFront(ObjectControl theOC) {
        if (BookNavigation.isThisABackground(theOC)) {
            return;
        }
        sceneObjects.Remove(theOC);
        sceneObjects.Add(theOC);
        arrangeGOZ();
    }

    /// <summary>
    /// Skips past entries with other parent names to the next sibling. After removal, inserting at
    /// that sibling's old index puts the object just after it; for example, A in [BG, A, B, C]
    /// gives [BG, B, A, C]. With no later sibling, the object goes to the end.
    /// </summary>
    public void moveObjectForward(ObjectControl theOC) {
        if (BookNavigation.isThisABackground(theOC)) {
            return;
        }
        int index = sceneObjects.IndexOf(theOC) + 1;

        while (sceneObjects.Count > index && sceneObjects[index].myParentName != theOC.myParentName) {
            index++;
        }
        sceneObjects.Remove(theOC);
        sceneObjects.Insert(Mathf.Min(sceneObjects.Count, index), theOC);
        
        arrangeGOZ();
    }

    /// <summary>
    /// Finds the previous sibling and, after removal, inserts at its index, which puts the object
    /// just before it; for example, B in [BG, A, B] gives [BG, B, A]. Max(1, …) keeps index 0 for
    /// the background, also when no earlier sibling exists.
    /// </summary>
    public void moveObjectBackward(ObjectControl theOC) {
        if (BookNavigation.isThisABackground(theOC)) {
            moveObjectToBack(theOC);
            return;
        }
        int index = sceneObjects.IndexOf(theOC) - 1;
        while (index >= 0 && sceneObjects[index].myParentName != theOC.myParentName) {
            index--;
        }
        sceneObjects.Remove(theOC);
        sceneObjects.Insert(Mathf.Max(1, index), theOC);
        
        arrangeGOZ();
    }

    /// <summary>
    /// The index is read after removal, so the object lands directly before behindOC. Nothing
    /// happens if either object is a background.
    /// </summary>
    public void moveObjectBehindObject(ObjectControl theOC, ObjectControl behindOC) {
        if (theOC == behindOC) {
            return;
        }
        if (BookNavigation.isThisABackground(theOC) || BookNavigation.isThisABackground(behindOC)) {
            return;
        }
        sceneObjects.Remove(theOC);
        sceneObjects.Insert(sceneObjects.IndexOf(behindOC), theOC);
        
        arrangeGOZ();
    }

    /// <summary>
    /// Lands directly after aheadOC; only theOC is checked for being a background.
    /// </summary>
    public void moveObjectAheadOfObject(ObjectControl theOC, ObjectControl aheadOC) {
        if (theOC == aheadOC) {
            return;
        }
        if (BookNavigation.isThisABackground(theOC)) {
            return;
        }

        sceneObjects.Remove(theOC);
        sceneObjects.Insert(sceneObjects.IndexOf(aheadOC)+1, theOC);
        
        arrangeGOZ();
    }

    public GameObject findGameObject(string furnitureName) {
        ObjectControl theOC = findObjectControl(furnitureName);
        if (theOC != null) {
            return theOC.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Returns the first object whose name matches exactly.
    /// </summary>
    public ObjectControl findObjectControl(string furnitureName) {
        for (int i = 0; i < sceneObjects.Count; i++) {
            if (sceneObjects[i].name == furnitureName) {
                return sceneObjects[i];
            }
        }
        return null;
    }

    public void setAllAsNonClickable() {
        for (int i = 0; i < sceneObjects.Count; i++ ) {
            sceneObjects[i].setAsNonClickable();
        }
    }

    public void setEventsClickable() {
        for (int i = 0; i < sceneObjects.Count; i++) {
            sceneObjects[i].checkForListeners();
        }
    }

    /// <summary>
    /// Builds every saved furniture; a null result is only logged, and the loop goes on. Only after
    /// all objects exist are root objects (empty parent name) given setParentList(true), and then
    /// the list is ordered.
    /// </summary>
    void CreateObjects() {
        GameObject tempObj = null;
        foreach (Furniture furn in myScene.furniture) {
            tempObj = CreateObject(furn);
            if (tempObj == null) {
                Debug.LogWarning("Error loading furniture " + furn.image);
            }
        }
        for (int i = 0; i < sceneObjects.Count; i++ ) {
            if (sceneObjects[i].myParentName == "") {
                sceneObjects[i].setParentList(true);
            }
        }
        arrangeGOZ();
        if (book != null) {
            book.UpdateSceneContentsList();
        }
        if (ols != null) {
            GameControl.instance.objectList = ols;
            GameControl.instance.objectList.StartUp();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        tryToCreateObjects();
    }

    void tryToCreateObjects() {
        // Runs once, since objectsCreated blocks later frames. The book's list updates are gated
        // while building and refreshed once at the end. A Background object is created if the
        // scene has none, then moved to the back before stickers load.
        if (sceneLoaded && !objectsCreated) {

            myScene = SceneStates.instance.madScene;
            if (book != null) {
                book.updateListGated = true;
            }
            CreateObjects();
            if (findGameObject("Background") == null) {
                CreateBackgroundObject(myScene.background, false);
            }
            moveObjectToBack(findObjectControl("Background"));
            if (StickerManager.instance != null) {
                StickerManager.instance.loadJson();
            }
            if (book != null) {
                book.updateListGated = false;
                book.UpdateSceneContentsList();
            }
            objectsCreated = true;
        }
    }

    public void nextSceneInScenario() {
        SceneManager.LoadScene("scenarioRunner");
    }

    /// <summary>
    /// Chooses what to save by the active scene's exact name: sceneCreator saves objects, scriptor
    /// saves state nodes, and any other scene saves nothing.
    /// </summary>
    public static void handleSaving() { 
        if (SceneManager.GetActiveScene().name == "sceneCreator") {
            SceneSaveLoad.updateMadScene();        
            SceneStates.instance.saveJson();
        }else if (SceneManager.GetActiveScene().name == "scriptor") {
            SceneSaveLoad.updateDictNodes();
            SceneStates.instance.saveJson();
        }else if (SceneManager.GetActiveScene().name == "ScenarioRunner") {
            //do nothing, just sit there.
        }
    }

    /// <summary>
    /// Sound is stopped and the scene saved before LoadScene, while the current objects still
    /// exist.
    /// </summary>
    public void hopToSceneCreator() {
        GameControl.instance.sound.stopAllLoops();
        GameControl.instance.sound.stopAllOneShots();
        GameControl.transitionText = "none";
        handleSaving();
		SceneManager.LoadScene("sceneCreator");
        
	}
    public void hopToScriptor() {
        GameControl.instance.sound.stopAllLoops();
        GameControl.instance.sound.stopAllOneShots();
        GameControl.transitionText = "none";
        handleSaving();
		SceneManager.LoadScene("scriptor");
	}

    /// <summary>
    /// Unlike the other transitions, looping sounds keep playing here. Analytics data is cleared
    /// and variables are reset before the runner starts.
    /// </summary>
    public void hopToScenarioRunner() {
        GameControl.instance.sound.stopAllOneShots();
        AnalyticsDataCollector.instance.clearData();
        VariableControl.setVariablesInitially();
        handleSaving();
        SceneManager.LoadScene("scenarioRunner");
    }

    public void quitToProjectScreen() {
        GameControl.instance.sound.stopAllLoops();
        GameControl.instance.sound.stopAllOneShots();
        GameControl.transitionText = "none";//so it doesn't get remembered for the next scene
        AnalyticsDataCollector.instance.clearData();
        VariableControl.setVariablesInitially();
        handleSaving();
        SceneManager.LoadScene("projectScreen");
    }

    /// <summary>
    /// Runs at most once per instance. Reads the project's scene JSON from SaveToPrefs,
    /// deserializes it with Newtonsoft into a SerializableScene, and replaces the static
    /// SceneStates.instance with the converted result. sceneLoaded is set last, which lets
    /// tryToCreateObjects build the objects.
    /// </summary>
    public void loadJsonFile(string fileName) {
        if (fileLoaded) {// make sure this only happens onces
            return;
        }
        fileLoaded = true;
        Debug.Log(fileName);
        string jsonText = string.Empty;
        jsonText = SaveToPrefs.grabSceneByName(GameControl.instance.projectName, fileName).jsonText;
        SceneStates.instance = JsonConvert.DeserializeObject<SerializableScene>(jsonText).ToSceneStates();
        background = SceneStates.instance.madScene.background;
        if(BookNavigation.instance != null) {
            BookNavigation.instance.scriptorDrag.setUp();
        }
        if (StickerManager.instance != null) {
            StickerManager.instance.scriptorDrag.setUp();
        }
        sceneLoaded = true;
    }


}

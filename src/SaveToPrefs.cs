using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using System.Runtime.InteropServices;

/// <summary>
/// Extension helpers for moving between 2D and 3D vectors.
/// </summary>
public static class VectorUtilities
{
	public static Vector2 XY( this Vector3 vec )
	{
		return new Vector2( vec.x, vec.y );
	}
	
	/// <summary>
	/// Keeps x and y, and replaces the depth with the given z.
	/// </summary>
	public static Vector3 XYSetZ( this Vector2 vec, float z ) //set Z value for
	{
		return new Vector3( vec.x, vec.y, z );
	}
}

/// <summary>
/// Static store for every project and scene on disk; projectList index order matches the numeric
/// prefixes on folder and file names.
/// </summary>
public class SaveToPrefs : ScriptableObject {

	public static List<ProjectInfo> projectList = null;
	public static bool wasSet = false;
	public static bool filesLoadedFromServer;
	public static string copyBase = "copy";
	public static string mainDirectory;
	public static string backupDirectory;
	public static string testDirectory;

	public static JSONNode userInfo;//profile page



	public static Dictionary<string,List<JsonAndFileName>> allLoadedData;

	public static void setIt(){

		// Later calls return at once, so the disk is read only on the first call.
		if (wasSet) { return; } //don't reinitialize

		wasSet = true;
		projectList = new List<ProjectInfo>();
		loadAllFromDisk ();
	}

	//***************************************************
	//***************************************************
	//***************************************************
	//start of disk functions
	public static void loadAllFromDisk(){

		// All three paths end with a separator, and callers still add another, so built paths hold
		// a doubled separator.
		mainDirectory = Application.streamingAssetsPath + Path.DirectorySeparatorChar + "NewProjectSystem" + Path.DirectorySeparatorChar;
		backupDirectory = Application.streamingAssetsPath + Path.DirectorySeparatorChar + "NewProjectSystem_backup" + Path.DirectorySeparatorChar;
		testDirectory = Application.streamingAssetsPath + Path.DirectorySeparatorChar + "temp" + Path.DirectorySeparatorChar;


		string dirTest = Application.streamingAssetsPath + Path.DirectorySeparatorChar + "quick_test" + Path.DirectorySeparatorChar;
		//check if we're on a mac and if security permission has not been granted
		GameControl.instance.macErrorScreen.SetActive(true);
		// The probe folder is cleared first so CreateDirectory starts from nothing and the delete
		// removes only this run's folder.
		if (Directory.Exists (dirTest)) {
			Directory.Delete (dirTest, true);
		}
		Directory.CreateDirectory (dirTest);
		Directory.Delete (dirTest, true);
		GameControl.instance.macErrorScreen.SetActive(false);




		//check to see if directory even exists, if not, create it
		if (!Directory.Exists (mainDirectory)) {
			Directory.CreateDirectory (mainDirectory);
		}
		List<string> projectNames = findListOfSubDirectories(mainDirectory);
		//every project is a different folder
		for (int whichI = 0; whichI < projectNames.Count; whichI++) {
			// createProject appends to projectList, so index whichI here matches the folder at
			// index whichI.
			createProject (removePrefix (projectNames [whichI]), false);
			ProjectInfo grabPI = projectList [whichI];
			grabPI.pathName = projectNames [whichI];



			//within each folder, there are (one) project info JSON, and many scenes (each with a JSON and thumbnail)
			List<string> fileNames = findListOfSubFiles (mainDirectory + projectNames[whichI] + Path.DirectorySeparatorChar);
			for (int j = 0; j < fileNames.Count; j++) {
				string path = mainDirectory + Path.DirectorySeparatorChar + projectNames[whichI] + Path.DirectorySeparatorChar + fileNames[j] + ".json";
				string jsonText = readFromFile (path);
				string thumbnail = mainDirectory + Path.DirectorySeparatorChar + projectNames[whichI] + Path.DirectorySeparatorChar + fileNames[j] + ".png";
				Texture2D incomingTexture = LoadPNG (thumbnail);
				// The project info file is the first file in the folder; every later file is
				// loaded as a scene.
				if (j == 0) {//first item is always the settings j!=0
					grabPI = putContentsIntoProject (jsonText, grabPI);
					string newPath = getProjectInfoPath (grabPI);
					// When the stored file name no longer matches the project title, it is moved
					// to the name built from the title.
					if (path != newPath) {
						File.Move (path, newPath);
					}
				} else {
					grabPI.sceneList.Add (createSceneFromDisk (fileNames[j], jsonText, incomingTexture, grabPI));
				}
			}
			projectList [whichI] = grabPI;
		}
		//for each project, iterate through directory and pull out project info from 00_ and shove those into their prefs, AND
		//make all SceneInfo into scenelist for that project
		RenameAllProjects();
		for (int i = 0; i < projectList.Count; i++) {
			RenameAllScenesInProject (projectList[i]);
		}
		if (projectList.Count > 0) {
			if (string.IsNullOrEmpty (GameControl.instance.projectName)) {
				GameControl.instance.projectName = projectList [0].title;
				if (projectList [0].sceneList.Count > 0) {
					GameControl.instance.sceneName = projectList [0].sceneList [0].title;
				}
			}
			//because there IS the possibility that the projectList is project=0 sceneList=0, we don't want to go through all that (VariableControl) ugliness
			VariableControl.setToProject ();
		}



	}

	private static List<string> findListOfSubDirectories(string fullPath){
		List<string> tempList = new List<string>();
		string[] directories = Directory.GetDirectories (fullPath);
		System.Array.Sort (directories, System.StringComparer.Ordinal);
		for (int i = 0; i < directories.Length; i++) {
			// Strips the parent path, leaving only the folder name, prefix included.
			string tempSub = directories [i].Substring (fullPath.Length);
			// A folder named BigShots is never treated as a project.
			if (tempSub != "BigShots") {
				tempList.Add (tempSub);
			}
		}
		return tempList;
	}


	private static List<string> findListOfSubFiles(string fullPath){
		List<string> tempList = new List<string>();
		string[] tempFileNames = Directory.GetFiles (fullPath);
		System.Array.Sort (tempFileNames, System.StringComparer.Ordinal);
		for (int i = 0; i < tempFileNames.Length; i++) {
			string tempStringFile = tempFileNames[i].Substring (fullPath.Length);
			// Only the last dot-separated piece counts as the extension, so "a.b.json" is kept as
			// "a.b".
			string[] extensionCheck = tempStringFile.Split ('.');


			if(extensionCheck[extensionCheck.Length-1]=="json"){
				// Removes ".json" (5 characters), so "01_Intro.json" becomes "01_Intro".
				tempStringFile = tempStringFile.Substring (0, tempStringFile.Length - 5);
				if (tempStringFile != "BigShots"){
					//only add when not the thumbnail
					tempList.Add (tempStringFile); //0;//scene info
				}
			}
		}
		return tempList;
	}

	//this function takes a folder name and string of JSON to write it out to file
	public static void writeToFile(string fileName, string theContents){
		TextWriter textWriter = File.CreateText (fileName);
		textWriter.Write (theContents);
		textWriter.Close ();
	}
	//this function takes a path and receives string of JSON
	private static string readFromFile(string whatPath){
		// A missing file gives an empty string in place of an exception.
		return File.Exists(whatPath) ? File.ReadAllText (whatPath) : string.Empty;
	}
	//passing in texture2d (see Load PNG below), we write it out as a png
	public static void writeToPNG(string fileName, Texture2D theContents){
		// A null texture writes nothing, and any PNG already on disk stays as it was.
		if (theContents == null) {
			return;
		}
		byte[] bytes = theContents.EncodeToPNG ();
		File.WriteAllBytes (fileName, bytes);
	}
	//take as input Path where PNG is located and return a usable texture2d to pass to texture
	private static Texture2D LoadPNG(string filePath) {

		Texture2D tex = null;

		if (File.Exists (filePath) ) { //don't worry about it...its' parent is checking if loadin' a real file
			byte[] fileData = File.ReadAllBytes (filePath);
			// The 2x2 size is a placeholder; LoadImage resizes the texture to the image's own
			// size.
			tex = new Texture2D (2, 2);
			tex.LoadImage(fileData);
		}
		return tex;
	}
		
	//takes a given Project and Scene and saves out the string of JSON...no names..just the stuff inside
	public static void saveSceneToDisk(ProjectInfo thePI, SceneInfo theSI){
		string pathToProject = mainDirectory + Path.DirectorySeparatorChar + thePI.pathName;
		
		//the filename of the JSON contents of the scene info is defined as the scene name, including prefix
		string sceneNameAsFileNamePieceName = theSI.pathName;
		// When the project folder is missing, the scene is not written, but the saving notice
		// still shows.
		if (Directory.Exists (pathToProject)) {
			writeToFile (pathToProject + Path.DirectorySeparatorChar + sceneNameAsFileNamePieceName + ".json", theSI.jsonText);
		}
		GameControl.instance.savingNoticeControl.showIt ();
	}

	public static void saveThumbnailToDisk(ProjectInfo thePI, SceneInfo theSI){
		if (theSI.thumbnailTexture == null) { return; }
		string pathToProject = mainDirectory + Path.DirectorySeparatorChar + thePI.pathName;
		string sceneNameAsFileNamePieceName = theSI.pathName;
		writeToPNG (pathToProject + Path.DirectorySeparatorChar + sceneNameAsFileNamePieceName + ".png", theSI.thumbnailTexture);
		Debug.Log ("saving thumb to disk");
	}
	//***************************************************
	//***************************************************
	//***************************************************
	//end of disk functions


	//NOTE this is now just used by the "main app" to turn the project info into a PI, PI.jsonText is then moved around (and edited)
	public static ProjectInfo putContentsIntoProject(string contents, ProjectInfo thePI){
		thePI.jsonText = contents;
		thePI.initialSceneName = string.Empty;
		thePI.lastEdit = "Never";
		thePI.description = string.Empty;

		thePI.myJSON = JSON.Parse (contents);
		thePI.setFromJSON ();

		return thePI;
	}

	public static string GetProjectPrefix(string projName){ //looks up by name projs
		string prefix = string.Empty;
		int theP = grabProjectIntByName (projName);
		return GetProjectPrefix (theP);
	}
	public static string GetProjectPrefix(int projectInt){ //NEW list index projs
		string prefix = string.Empty;


		// Pads to two digits: 3 gives "03_", 12 gives "12_". Values over 99 give three digits.
		if (projectInt < 10) {
			prefix += "0";
		}
		prefix += projectInt + "_";
		return prefix;
	}

	public static string GetProjectPathTitle(string origName){
		if (origName == null || origName == string.Empty) {
			return GetProjectPathTitle (getDefaultProjectName ());
		}
		// Keeps only letters, digits, underscore and parentheses, so "My Game!" becomes "MyGame".
		System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex ("[^a-zA-Z0-9_()]");
		origName = rgx.Replace(origName, string.Empty);
		// A title made only of stripped characters also falls back to a free default name.
		if (origName == null || origName == string.Empty) {
			return GetProjectPathTitle (getDefaultProjectName ());
		}
		return origName;
	}




	//these functions create new scenes (ugh)
	public static SceneInfo createSceneFromDisk(string title, string contents, Texture2D thumbTexture, ProjectInfo thePI){
		SceneInfo theScene = new SceneInfo ();

		theScene.title = removePrefix(title);
		theScene.pathName = title;
		theScene.description = string.Empty;
		theScene.lastEdit = "Never";
		theScene.jsonText = contents;
		theScene.myJSON = JSON.Parse (contents);
		theScene.changesMade = true;
		theScene.thumbnailTexture = thumbTexture;
		theScene.setFromJSON ();
		// The title stored inside the JSON takes priority over the title taken from the file name.
		if (theScene.myJSON ["scene"] != null && theScene.myJSON ["scene"] ["title"] != null) {
			theScene.title = theScene.myJSON ["scene"] ["title"].Value;
		} else {//it's an old file structure and doesn't have this title
			// Older files without a stored title get one added and are written back at once.
			theScene.jsonText = SceneStates.changeTitleInScene (theScene, theScene.title);
			theScene.myJSON = JSON.Parse (theScene.jsonText);
			saveSceneToDisk (thePI, theScene);
		}

		return theScene;
	}


	/// <summary>
	/// Same as createSceneFromDisk, except an added title is not saved to disk here.
	/// </summary>
	public static SceneInfo createSceneNew(string title, string contents, Texture2D thumbTexture, ProjectInfo thePI){
		SceneInfo theScene = new SceneInfo ();

		theScene.title = removePrefix(title);
		theScene.pathName = title;
		theScene.description = string.Empty;
		theScene.lastEdit = "Never";
		theScene.jsonText = contents;
		theScene.myJSON = JSON.Parse (contents);
		theScene.changesMade = true;
		theScene.thumbnailTexture = thumbTexture;
		theScene.setFromJSON ();
		if (theScene.myJSON ["scene"] != null && theScene.myJSON ["scene"] ["title"] != null) {
			theScene.title = theScene.myJSON ["scene"] ["title"].Value;
		} else {//it's an old file structure and doesn't have this title
			theScene.jsonText = SceneStates.changeTitleInScene (theScene, theScene.title);
			theScene.myJSON = JSON.Parse (theScene.jsonText);
		}

		return theScene;
	}





	//PROJECT
	public static List<ProjectInfo> grabProjectInfoList(){
		return projectList;
	}

	//insert at index
	public static void addProject(ProjectInfo newPI, int atI){
		// Builds the path from the insert index. RenameAllProjects below then renumbers every
		// project after it.
		newPI.pathName = GetProjectPrefix (atI) + GetProjectPathTitle (newPI.title);
		if (!Directory.Exists (getProjectFolderPath (newPI))) {//make sure NOT to overwrite a project folder if we have this same name
			Directory.CreateDirectory (getProjectFolderPath (newPI));
			writeToFile (getProjectInfoPath (newPI), newPI.recreateJSON ());

			for (int i = 0; i < newPI.sceneList.Count; i++) {
				saveSceneToDisk (newPI, newPI.sceneList [i]);
				saveThumbnailToDisk (newPI, newPI.sceneList [i]);
			}
		}
		// Insertion happens even when the folder already existed and nothing new was written.
		projectList.Insert(atI, newPI);
		RenameAllProjects ();
	}
	public static void deleteProject(ProjectInfo newPI){
		if (Directory.Exists (getProjectFolderPath (newPI))) {
			Directory.Delete (getProjectFolderPath (newPI), true);
		}
		projectList.Remove (newPI);
		RenameAllProjects ();
	}


	public static void createProject(string title, bool loaded = false){
		ProjectInfo newProj = new ProjectInfo ();
		newProj.sceneList = new List<SceneInfo>();
		newProj.globalVariables = new List<VariableAtom> ();
		newProj.title = title;
		// Prefix uses the count before Add, so the new project takes the next free number.
		newProj.pathName = GetProjectPrefix (projectList.Count) + GetProjectPathTitle (title);
		newProj.description = string.Empty;
		newProj.lastEdit = "Never";
		newProj.initialSceneName = string.Empty;
		projectList.Add (newProj);
		if (!Directory.Exists (getProjectFolderPath (newProj))) {//make sure NOT to overwrite a project folder if we have this same name
			Directory.CreateDirectory (getProjectFolderPath (newProj));
			writeToFile (getProjectInfoPath (newProj), newProj.recreateJSON ());
		}
	}
	
	public static ProjectInfo grabProjectByName(string titleIs){
		for (int i = 0; i < projectList.Count; i++) {
			if (projectList [i].title == titleIs) {
				return projectList [i];
			}
		}
		// An unknown title gives a fresh empty ProjectInfo, not null; its sceneList may be unset.
		return new ProjectInfo();
	}

	public static int grabProjectIntByName(string titleIs){
		for (int i = 0; i < projectList.Count; i++) {
			if (projectList [i].title == titleIs) {
				return i;
			}
		}
		// -1 when no project has this title; callers that use it as an index throw on that.
		return -1;
	}



	/// <summary>
	/// Comparisons are exact and case-sensitive.
	/// </summary>
	public static bool changeProjectTitle(string origTitle, string newTitle){ //IGNORE UPPERS
		for (int i = 0; i < projectList.Count; i++) {
			// Any existing project with the new title blocks the rename, the project itself
			// included.
			if (projectList [i].title == newTitle) {
				return false; //title we want already exists, which it can't be!
			}
		}
		Debug.Log (origTitle);
		Debug.Log (newTitle);
		for (int i = 0; i < projectList.Count; i++) {
			if (projectList [i].title == origTitle) {
				ProjectInfo mod = projectList [i];
				string oldTitle = mod.title;
				mod.title = newTitle;

				// Keeps the project's current index prefix and changes only the title part.
				string newPath = GetProjectPrefix (i) + GetProjectPathTitle (mod.title);

				string theJSON = mod.recreateJSON();
				Debug.Log (oldTitle + ", " + newTitle);
				// The new info file is written before the old one is deleted, so a failure in
				// between leaves both files and no info file is lost; a title that cleans to the same
				// name keeps its one file.
				writeToFile (mainDirectory + Path.DirectorySeparatorChar + mod.pathName + Path.DirectorySeparatorChar + "00_" + GetProjectPathTitle (newTitle) + ".json", theJSON);
				if (GetProjectPathTitle (newTitle) != GetProjectPathTitle (oldTitle)) {
					File.Delete (mainDirectory + Path.DirectorySeparatorChar + mod.pathName + Path.DirectorySeparatorChar + "00_" + GetProjectPathTitle (oldTitle) + ".json");
				}

				// The folder is moved after the info file changes, because both file paths use the
				// old pathName.
				if (mod.pathName != newPath) {
					Directory.Move (mainDirectory + Path.DirectorySeparatorChar + mod.pathName, mainDirectory + Path.DirectorySeparatorChar + newPath);
				}



				mod.pathName = newPath;

				projectList[i] = mod;
			}
		}
		return true;
	}
	public static void changeProjectInitialScene(string projName, string initialScene){
		for (int i = 0; i < projectList.Count; i++) {
			if (projectList [i].title == projName) {
				ProjectInfo mod = projectList [i];
				mod.initialSceneName = initialScene;
				writeToFile (getProjectInfoPath (mod), mod.recreateJSON ());

				projectList [i] = mod;
			}
		}
	}
	public static void changeProjectDescription(string projName, string description){
		for (int i = 0; i < projectList.Count; i++) {
			if (projectList [i].title == projName) {
				ProjectInfo mod = projectList [i];
				mod.description = description;
				writeToFile (getProjectInfoPath (mod), mod.recreateJSON ());
				projectList [i] = mod;
			}
		}
	}
	public static void changeProjectPublished(string projName, bool isPublished){
		for (int i = 0; i < projectList.Count; i++) {
			if (projectList [i].title == projName) {
				ProjectInfo mod = projectList [i];
				mod.isPublished = isPublished;
				writeToFile (getProjectInfoPath(mod), mod.recreateJSON());
				projectList[i] = mod;
			}
		}
	}
	public static void changeProjectVariables(string projName, Dictionary<string, VariableAtom> variableList){
		for (int i = 0; i < projectList.Count; i++) {
			if (projectList [i].title == projName) {
				ProjectInfo mod = projectList [i];
				mod.globalVariables.Clear ();
				foreach (KeyValuePair<string, VariableAtom> pair in variableList) {
					mod.globalVariables.Add (pair.Value);
				}
				writeToFile (getProjectInfoPath (mod), mod.recreateJSON ());

				projectList [i] = mod;
			}
		}
	}
	public static void editedProjectNow(string projName){
		System.DateTime myDateTime = System.DateTime.Now;

		// Stored as "yyyy-MM-dd HH:mm:ss" in local time.
		string sqlFormattedDate = myDateTime.ToString("yyyy-MM-dd");
		string sqlFormattedTime = myDateTime.ToString("HH:mm:ss");

		for (int i = 0; i < projectList.Count; i++) {
			if (projectList [i].title == projName) {
				ProjectInfo mod = projectList [i];
				mod.lastEdit = sqlFormattedDate + " " + sqlFormattedTime;
				writeToFile (getProjectInfoPath (mod), mod.recreateJSON ());
				projectList [i] = mod;
			}
		}
	}

	public static List<SceneInfo> grabSceneInfoList(string projName){
		return grabProjectByName (projName).sceneList;
	}
	public static void addScene(string projName, SceneInfo newSI){
		ProjectInfo mod = grabProjectByName (projName);
		newSI.changesMade = true;
		// Scene prefixes start at 01_, since 00_ belongs to the project info file; Count+1 is the
		// position of the new scene.
		newSI.pathName = GetProjectPrefix (mod.sceneList.Count+1) + GetProjectPathTitle (newSI.title); 
		mod.sceneList.Add(newSI);
		projectList [grabProjectIntByName (projName)] = mod;
		writeToFile (getSceneInfoPath (mod, newSI), newSI.jsonText);

	}
	//insert at index
	public static void addScene(string projName, SceneInfo newSI, int atI){
		ProjectInfo mod = grabProjectByName (projName);
		newSI.changesMade = true;
		Debug.Log ("titles: " + newSI.title);
		// Writes the title into the JSON before saving, so the file carries its own title.
		newSI.jsonText = SceneStates.changeTitleInScene (newSI, newSI.title);
		newSI.pathName = GetProjectPrefix (atI) + GetProjectPathTitle (newSI.title); 
		writeToFile (getSceneInfoPath (mod, newSI), newSI.jsonText);
		mod.sceneList.Insert(atI, newSI);
		projectList [grabProjectIntByName (projName)] = mod;
		// Inserting shifts later scenes, so all scene files are renumbered after the new one is
		// written.
		RenameAllScenesInProject (mod);
	}
	public static void deleteScene(string projName, SceneInfo newSI){
		ProjectInfo mod = grabProjectByName (projName);
		if (File.Exists (getSceneInfoPath (mod, newSI))) {
			File.Delete (getSceneInfoPath (mod, newSI));
		}
		string thumbnailToDelete = mainDirectory + Path.DirectorySeparatorChar + mod.pathName + Path.DirectorySeparatorChar + newSI.pathName + ".png";
		if (File.Exists (thumbnailToDelete)) {
			File.Delete (thumbnailToDelete);
		}
		mod.sceneList.Remove(newSI);
		projectList [grabProjectIntByName (projName)] = mod;
		RenameAllScenesInProject (mod);
		if (mod.initialSceneName == newSI.title) {
			changeProjectInitialScene (projName, string.Empty);
		}
	}
	public static SceneInfo grabSceneByName(string projName, string sceneName){
		ProjectInfo mod = grabProjectByName (projName);
		for (int i = 0; i < mod.sceneList.Count; i++) {
			if (mod.sceneList [i].title == sceneName) {
				return mod.sceneList [i];
			}
		}
		return new SceneInfo ();
	}
	public static int grabSceneIntByName(string projName, string sceneName){
		ProjectInfo mod = grabProjectByName (projName);
		if (mod.sceneList != null) {
			for (int i = 0; i < mod.sceneList.Count; i++) {
				if (mod.sceneList [i].title == sceneName) {
					return i;
				}
			}
		}
		return -1;
	}
	//recreate the path based on title
	//additionally, scan ALL scenes in the project for all places that referenced old escape sticker names
	//_and change!_
	public static bool changeSceneTitle(string projName, string origTitle, string newTitle){
		ProjectInfo mod = grabProjectByName (projName);
		// Empty titles and titles equal to the project name are rejected before anything is
		// touched.
		if (newTitle == string.Empty) {
			return false;
		}
		if (newTitle == projName) {
			return false; //scene can't have same name as project	
		}
		for (int j = 0; j < mod.sceneList.Count; j++) {
			if (mod.sceneList [j].title == newTitle) {
				return false; //title we want already exists, which it can't be!
			}
		}

		for (int i = 0; i < mod.sceneList.Count; i++) {
			if (mod.sceneList [i].title == origTitle) {
				SceneInfo mod2 = mod.sceneList [i];
				mod2.title = newTitle;
				// Scene files are numbered from 1, so index 0 gets "01_".
				int sceneIndex = i + 1;
				string prefixN = sceneIndex + "_";
				if (sceneIndex < 10) {
					prefixN = "0" + sceneIndex + "_";
				}

				File.Move (mainDirectory + Path.DirectorySeparatorChar + mod.pathName + Path.DirectorySeparatorChar + mod2.pathName + ".json",
					mainDirectory + Path.DirectorySeparatorChar + mod.pathName + Path.DirectorySeparatorChar + prefixN + GetProjectPathTitle (newTitle) + ".json");
				string oldThumbnail = mainDirectory + Path.DirectorySeparatorChar + mod.pathName + Path.DirectorySeparatorChar + mod2.pathName + ".png";
				string newThumbnail = mainDirectory + Path.DirectorySeparatorChar + mod.pathName + Path.DirectorySeparatorChar + prefixN + GetProjectPathTitle (newTitle) + ".png";
				// A scene may have no thumbnail yet, so the PNG is moved only when present.
				if (File.Exists (oldThumbnail)) {
					File.Move (oldThumbnail, newThumbnail);
				}
				mod2.pathName = prefixN + GetProjectPathTitle (newTitle); //does not rename in project info JSON file, will be done upon save


				mod2.jsonText = SceneStates.changeTitleInScene (mod2, newTitle);
				saveSceneToDisk (mod, mod2);


				mod.sceneList [i] = mod2;

				//MOST IMPORTANT STEP!!!
				//now check for escape stickers and names that reference this!
				changeSceneNameEverywhere(mod, origTitle, newTitle);
				if (mod.initialSceneName == origTitle) {
					changeProjectInitialScene (projName, newTitle);
				}

			}
		}

		return true;
	}


	public static void changeSceneNameEverywhere(ProjectInfo thePI, string oldSceneName, string newSceneName){
		for (int i = 0; i < thePI.sceneList.Count; i++) {
			SceneInfo incomingSI = thePI.sceneList [i];
			string retStr = SceneStates.changeTitleInSceneEndStickers (thePI.sceneList [i], oldSceneName, newSceneName);
			// A null return means the scene had no reference to change, so it is not saved.
			if (retStr != null) {
				incomingSI.jsonText = retStr;
				thePI.sceneList [i] = incomingSI;

				//can save because it is already "loaded" fully
				saveSceneToDisk (thePI, incomingSI);
			}
		}

	}



	//don't allow changing of scene title, ever
	//2018-5-24 changed because they follow the PROJECT's scene, instead of the global scene
	//so if we are changing a sprite in the scene we're looking at, we have to reload ALL the scenes after
	//making the changes PLUS if that scene has other changes (like adding a variable) we have to reload it as well
	public static void changeSceneJSON(string projName, string origTitle, string newJSON){
		ProjectInfo mod = grabProjectByName (projName);
		for (int i = 0; i < mod.sceneList.Count; i++) {
			if (mod.sceneList [i].title == origTitle) {
				SceneInfo mod2 = mod.sceneList [i];
				mod2.jsonText = newJSON;
				mod2.myJSON = JSON.Parse (newJSON);
				mod2.setFromJSON ();
				saveSceneToDisk(mod, mod2);
				mod.sceneList [i] = mod2;
			}
		}
	}

	public static void changeSceneThumbnail(string projName, string origTitle, Texture2D thumbnail){
		ProjectInfo mod = grabProjectByName (projName);
		for (int i = 0; i < mod.sceneList.Count; i++) {
			if (mod.sceneList [i].title == origTitle) {
				SceneInfo mod2 = mod.sceneList [i];
				mod2.thumbnailTexture = thumbnail;
				saveThumbnailToDisk (mod, mod2);
				mod.sceneList [i] = mod2;
			}
		}
	}

	public static void editedSceneNow(string projName, string sceneName){
		System.DateTime myDateTime = System.DateTime.Now;
		// Local time is written with a literal "Z" suffix. Only memory changes; nothing goes to
		// disk here.
		string sqlFormattedDate = myDateTime.ToString("yyyy-MM-dd\\THH:mm:ss\\Z");
		ProjectInfo mod = grabProjectByName (projName);
		for (int i = 0; i < mod.sceneList.Count; i++) {
			if (mod.sceneList [i].title == sceneName) {
				SceneInfo mod2 = mod.sceneList [i];
				mod2.lastEdit = sqlFormattedDate;
				mod.sceneList [i] = mod2;
			}
		}
	}




	public static void CloneProject(string projectName, string newProjectName){
	}

	//now THAT we always loop through all projects by index, we can just rename them all
	//check project info file to always make sure prefixes match AND match project
	public static void RenameAllProjects(){
		// A project whose target is still another project's folder waits for a later pass, so
		// after an insert the projects move up from the last one.
		for (int pass = 0; pass < projectList.Count; pass++) {
			for (int i = 0; i < projectList.Count; i++) {

				string origPath = projectList [i].pathName;
				string newPath = GetProjectPrefix(i) + GetProjectPathTitle (projectList [i].title);
				if (origPath != newPath && !projectList.Exists (p => p.pathName == newPath)) {
					Debug.Log (origPath + " .. " + newPath);
					ProjectInfo mod2 = projectList [i];
					// An existing folder at the target name that no project holds (such as the one
					// createProject makes while loading) is deleted with all its contents first.
					if (Directory.Exists (mainDirectory + Path.DirectorySeparatorChar + newPath)) {
						//we have a problem! two projects have the same name!!
						Directory.Delete (mainDirectory + Path.DirectorySeparatorChar + newPath, true);
					}
					Directory.Move (getProjectFolderPath(mod2), mainDirectory + Path.DirectorySeparatorChar + newPath);
					mod2.pathName = newPath;
					projectList[i] = mod2;
				}
			}
		}
	}
	//in this case, we need a project, so we can find where its stored and save out its state
	public static void RenameAllScenesInProject(ProjectInfo thePI){
		// A scene whose target is still another scene's file waits for a later pass, as in
		// RenameAllProjects.
		for (int pass = 0; pass < thePI.sceneList.Count; pass++) {
			for (int i = 0; i < thePI.sceneList.Count; i++) {
				string origPath = thePI.sceneList [i].pathName;
				// Builds the same prefixed name addScene uses, from position i+1.
				string newPath = GetProjectPrefix (i + 1) + GetProjectPathTitle (thePI.sceneList [i].title);

				if (origPath != newPath && !thePI.sceneList.Exists (s => s.pathName == newPath)) {
					SceneInfo mod = thePI.sceneList [i];
					// Directory.Move on a file path also renames a single file.
					Directory.Move (getSceneInfoPath(thePI, mod), getProjectFolderPath(thePI) + Path.DirectorySeparatorChar + newPath + ".json");

					string oldThumbnail = mainDirectory + Path.DirectorySeparatorChar + thePI.pathName + Path.DirectorySeparatorChar + mod.pathName + ".png";
					string newThumbnail = mainDirectory + Path.DirectorySeparatorChar + thePI.pathName + Path.DirectorySeparatorChar + newPath + ".png";
					if (File.Exists (oldThumbnail)) {
						File.Move (oldThumbnail, newThumbnail);
					}

					mod.pathName = newPath; //does not rename in project info JSON file, will be done upon save
					thePI.sceneList [i] = mod;
				}
			}
		}
		// Throws when the project title is not found, since the index is -1.
		projectList [grabProjectIntByName (thePI.title)] = thePI;
	}


	public static void replaceVariableNames(string oldName, string newName, string projectName){
		ProjectInfo thePI = grabProjectByName (projectName);
		for(int i = 0; i < thePI.sceneList.Count; i++){
			SceneInfo incomingSI = thePI.sceneList [i];
			string after = incomingSI.jsonText;

			// Replaced only inside the JSON's strings, where the braced references ("{hp}") stand,
			// so the JSON's own braces stay as they are.
			incomingSI.jsonText = System.Text.RegularExpressions.Regex.Replace (incomingSI.jsonText, "\"(?:[^\"\\\\]|\\\\.)*\"", m => m.Value.Replace (oldName, newName));

			// Only scenes whose text actually changed are saved.
			if (after != incomingSI.jsonText) {
				saveSceneToDisk (thePI, incomingSI);
			}
			thePI.sceneList [i] = incomingSI;
		}
	}

	//removes everything before the first underscore (so we can keep the project names in folder system sortable w/ prefixes like 00_ and 01_
	public static string removePrefix(string incoming){
		string ret = string.Empty;
		// "03_My_Scene" gives "My_Scene"; text with no underscore comes back unchanged.
		string[] splitIt = incoming.Split ('_');
		if (splitIt.Length == 1) {
			ret = incoming;
		} else {
			for (int i = 1; i < splitIt.Length; i++) {
				if (i != 1) {
					ret += '_';  //don't add underscore on first one
				}
				ret += splitIt [i];
			}
		}
		return ret;
	}

	public static string replaceSpaces(string incoming){
		// Only spaces are encoded; readableSpaces reverses exactly this.
		incoming = incoming.Replace (" ", "%20");
		return incoming;
	}
	public static string readableSpaces(string incoming){
		incoming = incoming.Replace ("%20", " ");
		return incoming;
	}
	public static string getDefaultProjectName(){
		bool checkForDups = true;
		string defaultTermProj = "New Project";
		int index = 0;
		string ret = defaultTermProj;
		// Tries "New Project", then "New Project 1", "New Project 2" and so on until a title is
		// free.
		while (checkForDups) {
			bool hasDup = false;
			//can't have project with same name
			for (int i = 0; i < projectList.Count; i++) {
				if (projectList [i].title == ret) {
					hasDup = true;
					break;
				}
			}

			if (!hasDup) {
				return ret;	
			}

			index++;
			ret = defaultTermProj + " " + index;
		}
		return string.Empty;
	}
	public static string getDefaultSceneName(string projName){
		List<SceneInfo> scenesList = grabProjectByName (projName).sceneList;
		bool checkForDups = true;
		string defaultTermProj = "Scene";
		// Counting starts at the scene count plus one; with 3 scenes the first try is "Scene 4".
		int index = scenesList.Count + 1;
		string ret = defaultTermProj + " " + index;
		while (checkForDups) {
			bool hasDup = false;
			for (int i = 0; i < scenesList.Count; i++) {
				if (scenesList [i].title == ret) {
					hasDup = true;
					break;
				}
			}
			if (!hasDup) {
				return ret;	
			}
			index++;
			ret = defaultTermProj + " " + index;
		}
		return string.Empty;
	}


	//if its "Grey Jay copy 2" return "Grey Jay" (for copying and duplicating)
	public static string getBaseName(string incomingName){
		// Only a name ending in " copy <integer>" is cut back; "Jay copy x" stays as it is.
		string[] splitIt = incomingName.Split (' ');
		if (splitIt.Length < 2) {
			return incomingName;
		} else {
			if (splitIt [splitIt.Length - 2] != copyBase) {
				return incomingName;
			} else {
				int parseInc = -1;
				if (!int.TryParse (splitIt [splitIt.Length - 1], out parseInc)) {
					//not a base name because it didn't end with a number
					return incomingName;
				} else {
					string builder = string.Empty;
					for (int i = 0; i < splitIt.Length - 2; i++) {
						if (i != 0) {
							builder += ' ';
						}
						builder += splitIt [i];
					}
					return builder;
				}
			}
		}
	}

	public static string getDuplicateProjectName(string projName){
		bool checkForDups = true;
		string realBase = getBaseName (projName);

		int index = 1;
		// Copies start at 1: "Grey Jay" and "Grey Jay copy 1" both first try "Grey Jay copy 1".
		string ret = realBase + ' ' + copyBase + ' ' + index;
		while (checkForDups) {
			bool hasDup = false;
			//for now, can't have project with same name
			for (int i = 0; i < projectList.Count; i++) {
				if (projectList [i].title == ret) {
					hasDup = true;
					break;
				}
			}
			if (!hasDup) {
				return ret;	
			}

			index++;
			ret = realBase + ' ' + copyBase + ' ' + index;
		}
		return string.Empty;
	}


	public static string getDuplicateSceneName(string projName, string sceneName){
		List<SceneInfo> scenesList = grabProjectByName (projName).sceneList; 
		bool checkForDups = true;
		string realBase = getBaseName (sceneName);
		int index = 1;
		string ret = realBase + ' ' + copyBase + ' ' + index;
		while (checkForDups) {
			bool hasDup = false;
			for (int i = 0; i < scenesList.Count; i++) {
				if (scenesList [i].title == ret) {
					hasDup = true;
					break;
				}
			}
			if (!hasDup) {
				return ret;	
			}
			index++;
			ret = realBase + ' ' + copyBase + ' ' + index;
		}
		return string.Empty;
	}

	//Have these functions as a single source of truth for the directory and file path names
	public static string getProjectFolderPath(ProjectInfo thePI){
		return mainDirectory + Path.DirectorySeparatorChar + thePI.pathName;
	}
	public static string getProjectInfoPath(ProjectInfo thePI){ //format of the "title page" for a project
		// The info file is always "00_" plus the cleaned project title, whatever the folder's own
		// prefix is.
		return mainDirectory + Path.DirectorySeparatorChar + thePI.pathName + Path.DirectorySeparatorChar + "00_" + GetProjectPathTitle (thePI.title) + ".json";
	}
	public static string getSceneInfoPath(ProjectInfo thePI, SceneInfo theSI){ //format of a scene "page"
		return mainDirectory + Path.DirectorySeparatorChar + thePI.pathName + Path.DirectorySeparatorChar + theSI.pathName + ".json";
	}
}

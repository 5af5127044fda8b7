/*
 * Finds scene JSON files on an asset server by crawling its directory listing pages, downloads
 * their text into importantJSON, and gathers the sprites and sounds those scenes use. loadJSONList
 * starts loadFolder, which starts a new loadFolder for each subfolder link and hands each .json
 * link to addJson and downloadThis, while outstandingStreams lets loadJSONList wait for the whole
 * tree. preloadAllJSON instead follows nextScript references from one script. buildPreloadList
 * reads whatever importantJSON holds, so it belongs after a load. The coroutines all run on
 * GameControl.instance.
 */
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class LoadJSONControl : MonoBehaviour {


	/// <summary>
	/// Static, so the absolute address set by loadJSONList reaches every instance; each URL here is
	/// this prefix plus a folder path.
	/// </summary>
	public static string server_URL = "game-assets/";
	int outstandingStreams;
    /// <summary>
    /// Folder-relative paths of each .json found, in discovery order; two entries can share a file
    /// name from different folders.
    /// </summary>
    public List<string> jsonPaths;
    /// <summary>
    /// Keyed by bare file name when filled by downloadThis, or by script name without extension
    /// when filled by downloadThisAndChildren; each load replaces it.
    /// </summary>
    public Dictionary<string,string> importantJSON;
    
	public List<string> spritesToPreload;
    public List<string> soundsToPreload;
    /*
	 * =======================
	 * Scene Loading Functions
	 * =======================
	 * */
	
	
	public IEnumerator loadJSONList(string inFolder) {
		outstandingStreams = 0;
        if (jsonPaths == null)
        {
            jsonPaths = new List<string>();
        }
        else
        {
            jsonPaths.Clear();
        }
        importantJSON = new Dictionary<string, string>();

        server_URL = "http://www.assets-host.example/game-assets/users/";
        // StartCoroutine runs loadFolder up to its first yield at once, so the counter is already
        // 1 when the wait loop first tests it; subfolder coroutines raise it before their parent
        // lowers it, so it reaches 0 only after the last folder ends.
        GameControl.instance.StartCoroutine(loadFolder(inFolder));

		while (outstandingStreams != 0)
			yield return null;

        string debugString = "Scripts found online: ";
        for (int aJSON = 0; aJSON < jsonPaths.Count; aJSON++)
        {
            debugString += jsonPaths[aJSON] + ", ";
        }
        Debug.Log(debugString);
    }

	
	public IEnumerator loadFolder(string myHierarchy) {
		outstandingStreams++;
		
		string thisURL = server_URL + myHierarchy;
        Debug.Log(thisURL);
        var data = new WWW(thisURL);
		
		yield return data;
		if(data != null) {
			string result = (string)data.text;
			string[] firstSplit = Regex.Split(result, "<a href=\"");
			
			// Starts at 2, skipping the text before the first link and the first link itself.
			for(int aFile = 2; aFile < firstSplit.Length; aFile++) {
				// Takes the href value up to its closing quote: a piece beginning
				// story_intro.json"> gives story_intro.json.
				string thisFileName = Regex.Split(firstSplit[aFile], "\"")[0];
				if(thisFileName.Length == 0 || thisFileName[0] == '?' || thisFileName[0] == '/') {   // These are filepaths we dont look for
					continue;
				}
				
				if(thisFileName[thisFileName.Length-1] == '/') {   // This is a folder, so lets dig into here and see what we can find
					GameControl.instance.StartCoroutine(loadFolder(myHierarchy + thisFileName));
				}
				
				else if(thisFileName.ToLower().EndsWith(".json")) {   // I found a JSON file, so add it
					// Waits for each download, so files within one folder arrive one at a time.
					yield return GameControl.instance.StartCoroutine(addJson(myHierarchy, thisFileName));
				}
			}
		}
		
		outstandingStreams--;
	}

	
	IEnumerator addJson(string myHierarchy, string thisFileName) {

        jsonPaths.Add(myHierarchy + thisFileName);
        yield return GameControl.instance.StartCoroutine(downloadThis(thisFileName, server_URL + myHierarchy + thisFileName));
	}

    /// <summary>
    /// Returns the first path whose pathToName matches, or an empty string.
    /// </summary>
    public string nameToPath(string sceneName)
    {
        for (int a = 0; a < jsonPaths.Count; a++)
        {
            if (pathToName(jsonPaths[a]) == sceneName)
            {
                return jsonPaths[a];
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Keeps the text after the last underscore up to its first dot: "ch1/story_intro.json" gives
    /// "intro"; with no underscore, "ch1/intro.json" gives "ch1/intro".
    /// </summary>
    public string pathToName(string pathIs)
    {
        string[] splitPath = pathIs.Split('_');
        string secondSplit = splitPath[splitPath.Length - 1];
        string thirdSplit = secondSplit.Split('.')[0];
        return thirdSplit;
    }

    public string grabThisJSON(string fileName)
    {
        if (importantJSON == null)
            return null;

        if (importantJSON.ContainsKey(fileName))
            return importantJSON[fileName];
        return null;
    }

    public IEnumerator preloadAllJSON(string fileName)
    {
        importantJSON = new Dictionary<string, string>();
        yield return GameControl.instance.StartCoroutine(downloadThisAndChildren(fileName));
    }

    /// <summary>
    /// Depth-first walk over nextScript links; a script is cached before its children are fetched,
    /// so a name seen again ends that branch. A failed download adds nothing and follows no links.
    /// </summary>
    public IEnumerator downloadThisAndChildren(string fileName)
    {
        if (importantJSON.ContainsKey(fileName))
            yield break;
        
        

        var data = new WWW(server_URL + "scriptor/" + fileName + ".json");
        yield return data;
				
        if (data.error == null) {
            importantJSON.Add(fileName, data.text);
            
			string[] splitIt = Regex.Split(data.text, "\"nextScript\":");
            for(int i = 1; i < splitIt.Length; i++)
            {
                // Splitting the text after a marker on quotes gives ' ', 'chapter2', ', …' for '
                // "chapter2", …', so index 1 is the name.
                string newScript = Regex.Split(splitIt[i], "\"")[1];

                yield return GameControl.instance.StartCoroutine(downloadThisAndChildren(newScript));
            }
        }
    }
    


    /// <summary>
    /// A second file with an already-cached name, even from another folder, is never downloaded.
    /// </summary>
    public IEnumerator downloadThis(string fileName, string pathIs)
    {
        if (importantJSON.ContainsKey(fileName))
            yield break;

        var data = new WWW(pathIs);
        yield return data;

        if (data.error == null)
        {
            importantJSON.Add(fileName, data.text);
        }
    }


	public IEnumerator buildPreloadList()
	{
		yield return GameControl.instance.StartCoroutine (buildPreloadList (importantJSON));
	}

    public List<string> soundsInThisProject()
    {
        List<string> clipNames = new List<string>();
        ProjectInfo info = SaveToPrefs.grabProjectByName(GameControl.instance.projectName);
        for (int i = 0; i < info.sceneList.Count; i++)
        {
            clipNames.Add(info.sceneList[i].jsonText);
        }

        return buildPreloadList_instant(clipNames);
    }
	
	/// <summary>
	/// Rebuilds both lists without duplicates. Each scene is parsed into the shared
	/// SceneStates.instance, which keeps the last one; scenes with no madScene or background add
	/// nothing, sounds included.
	/// </summary>
	public IEnumerator buildPreloadList (Dictionary<string,string> jsonDict)
	{


        spritesToPreload = new List<string>();
        soundsToPreload = new List<string>();
		
		foreach(KeyValuePair<string, string> entry in jsonDict) 
		{

			SceneStates.instance = JsonConvert.DeserializeObject<SerializableScene>(entry.Value).ToSceneStates();
			yield return SceneStates.instance;
			if (SceneStates.instance.madScene != null && SceneStates.instance.madScene.background != null) 
			{

				if (!spritesToPreload.Contains (SceneStates.instance.madScene.background))
					spritesToPreload.Add (SceneStates.instance.madScene.background);

				for (int i = 0; i < SceneStates.instance.madScene.furniture.Count; i++) 
				{
					string s = SceneStates.instance.madScene.furniture [i].image;
					if (!spritesToPreload.Contains (s))
						spritesToPreload.Add (s);
				}


				foreach(KeyValuePair<int, StateNode> nodeEntry in SceneStates.instance.dictNodes)
				{

					if(nodeEntry.Value.getType() == "sound")
					{
						SoundStateNode sn = nodeEntry.Value as SoundStateNode;
                        if (sn == null)
                            continue;
						if(!soundsToPreload.Contains(sn.clipName))
							soundsToPreload.Add(sn.clipName);
					}
				}
			}
		}


        
	}

    /// <summary>
    /// Synchronous variant returning only distinct clip names; it also overwrites
    /// SceneStates.instance.
    /// </summary>
    public List<string> buildPreloadList_instant(List<string> jsonList)
    {
        List<string> clipNames = new List<string>();
        for (int aJson = 0; aJson < jsonList.Count; aJson++)
        {
            SceneStates.instance = JsonConvert.DeserializeObject<SerializableScene>(jsonList[aJson]).ToSceneStates();
            
            if (SceneStates.instance.madScene != null && SceneStates.instance.madScene.background != null)
            {
                foreach (KeyValuePair<int, StateNode> nodeEntry in SceneStates.instance.dictNodes)
                {

                    if (nodeEntry.Value.getType() == "sound")
                    {
                        SoundStateNode sn = nodeEntry.Value as SoundStateNode;
                        if (sn == null)
                            continue;
                        if (!clipNames.Contains(sn.clipName))
                            clipNames.Add(sn.clipName);
                    }
                }
            }
        }

        return clipNames;
    }

}

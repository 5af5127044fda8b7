/*
 * Crawls a sound folder tree on the asset server the same way the JSON loader does, registering
 * each .ogg file in the ResourceLibrary with a null clip, and downloads clips later on request.
 * setItUp comes first: it switches to the absolute address and drops sounds fetched online before.
 * outstandingStreams counts running folder crawls for isDoneRunning, and openDownloads counts clip
 * requests in flight.
 */
using System.Text.RegularExpressions;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LoadSoundControl : MonoBehaviour {

    public ResourceLibrary rlib;
	private static string server_URL = "game-assets/sound/";
    public int outstandingStreams;
    public bool loadingIt;
    public bool setFromRequestParameters;

    public int openDownloads = 0;

    public void setItUp()
    {
		server_URL = "http://www.assets-host.example/game-assets/sound/";
        outstandingStreams = 0;


        // Walks backwards so RemoveAt does not shift entries not yet visited; each removed clip is
        // destroyed as well.
        for (int aSound = rlib.sounds.Count - 1; aSound >= 0; aSound--)
        {
            if (rlib.sounds[aSound].fromOnline == true)
            {
                Destroy(rlib.sounds[aSound].audioClip);
                rlib.sounds.RemoveAt(aSound);
            }
        }
    }

	
	public IEnumerator loadFolder(string myHierarchy) {
		outstandingStreams++;
		
		string thisURL = server_URL + myHierarchy;
		var data = new WWW(thisURL);
		
		yield return data;
		if(data != null) {
			string result = (string)data.text;
			string[] firstSplit = Regex.Split(result, "<a href=\"");
			
			// Skips the text before the first link and the first link itself.
			for(int aFile = 2; aFile < firstSplit.Length; aFile++) {
				string thisFileName = Regex.Split(firstSplit[aFile], "\"")[0];
				if(thisFileName.Length == 0 || thisFileName[0] == '?' || thisFileName[0] == '/') {   // These are filepaths we dont look for
					continue;
				}
				
				if(thisFileName[thisFileName.Length-1] == '/') {   // This is a folder, so lets dig into here and see what we can find
					GameControl.instance.StartCoroutine ( loadFolder (myHierarchy + thisFileName) );
				}
				
				else if(thisFileName.ToLower().EndsWith(".ogg")) {   // I found a sound file, so add it
					addSound(myHierarchy, thisFileName);
				}
			}
		}
		
		outstandingStreams--;
	}

    public bool isDoneRunning()
    {
        return outstandingStreams == 0;
    }

	/// <summary>
	/// Tag is the file name before its first dot with %20 turned into spaces, and the folder path
	/// loses its trailing slash before being split. For "music/calm/" and "Rain%20Loop.ogg": tag
	/// "Rain Loop", parts music and calm, path "music/calm/Rain%20Loop.ogg". Tags already in the
	/// library are ignored.
	/// </summary>
	void addSound(string myHierarchy, string thisFileName) {

		string[] splits = thisFileName.Split('.');
		string tagName = splits[0];
		
		// We have to take care of URL-encoded spaces as well
		tagName = Regex.Replace(tagName, "%20", " ");
		
		if(rlib.GetSound(tagName) != null) {
			return;
		}
		
		if(myHierarchy.Length >= 1) {
			myHierarchy = myHierarchy.Remove(myHierarchy.Length-1);
		}
		
		rlib.AddSound (tagName, null, myHierarchy.Split ( '/' ), myHierarchy + '/' + thisFileName);
	}

    /// <summary>
    /// Fetches a 2D compressed Ogg Vorbis clip; on error the sound stays unloaded.
    /// </summary>
    public IEnumerator downloadSoundScenarioRunner(ResourceLibrary.Sound theSound)
    {
        openDownloads++;
        var www = new WWW(server_URL + theSound.path);
        yield return www;
        openDownloads--;

        if (www.error == null)
        {
            theSound.soundLoaded = true;
            Debug.Log("about to load sound: " + theSound.path);
            theSound.audioClip = www.GetAudioClipCompressed(false, AudioType.OGGVORBIS);
            Debug.Log("done loading sound");
        }
        
    }

	
	public IEnumerator attemptToFix()
    {
		string url = "";
		var data = new WWW(url);
		
		yield return data;

		AudioClip ac = data.GetAudioClipCompressed(false, AudioType.OGGVORBIS);
		if(ac != null) {
			ac.name = "mySoundFile.ogg";
			gameObject.GetComponent<AudioSource>().clip = ac;
		} else {
			gameObject.GetComponent<AudioSource>().clip = null;
			Debug.Log("no audio found.");
		}
    }

    public void downloadSound(ResourceLibrary.Sound theSound)
    {
        // Runs on GameControl.instance, so the download does not depend on this component staying
        // active.
        GameControl.instance.StartCoroutine(downloadSoundCoroutine(server_URL + theSound.path, theSound));
    }

    IEnumerator downloadSoundCoroutine(string pathName, ResourceLibrary.Sound theSound)
    {
        openDownloads++;
        var www = new WWW(pathName);
        Debug.Log("hunting sound at: " + pathName);

        yield return www;
        openDownloads--;

        if (www.error == null)
        {
            Debug.Log("loaded sound at: " + pathName);
            theSound.audioClip = www.GetAudioClip();
            theSound.soundLoaded = true;
            clearUnusedSounds();
        }
    }


    /// <summary>
    /// Matches the two-scene signature of SceneManager.activeSceneChanged.
    /// </summary>
    public void clearUnusedSounds(Scene arg1, Scene arg2)
    {
        clearUnusedSounds();
    }

    public void clearUnusedSounds()
    {

    }
}

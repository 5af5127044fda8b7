/*
 * Persistent singleton that holds the game-wide services and settings, which scenes reach through
 * GameControl.instance. The first instance survives scene loads, clears PlayerPrefs, loads images
 * and starts an analytics session; later copies destroy themselves. Each frame it scans typed keys
 * for the word "reset" and reloads build scene 2. It also keeps a name-to-float table and builds
 * two-digit numeric prefixes for project and scene files.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour
{
    public AnalyticsData analyticsData;
	public string userName = string.Empty;
	private string inputBuffer = string.Empty;
	private string resetKeyword = "reset";
	public List<string> scriptIndex = new List<string> ();
    public string userInfo = "None";
    public static GameControl instance;

    /// <summary>
    /// Static, so the text outlives scene loads. The "none" set in Awake counts as no message for
    /// SceneTransition.
    /// </summary>
    public static string transitionText;
    public static string previousTransitionText;

    public SceneSaveLoadInstance saveInstance;
    public ResourceLibrary resources;
    public SessionVariables session;
    public SceneTransition transition;
	public SoundManager sound;
	public ObjectListSimu objectList;
	public BookNavigation bookNavigation;
	public  StickerManager stickerManager;

	//whether the user can view scenarios in Scriptor.
	public bool scriptorAvailable;

	public ScriptorSceneControl scriptorSceneControl;

	public BugReporterControl bugReporter;
    public SavingNoticeControl savingNoticeControl;

    public GameObject macErrorScreen;

    public EndScenePanelControl endScenePanelControl;
    public InGameMenuControl inGameMenu;
    private bool renamingFile = false;

    public string projectName, sceneName;
    public string initialJSonFileName;

    public static bool collectingDataOn = false;
    public static bool sendingData = false;
    public static bool brandNewScene;

    /// <summary>
    /// Created only in the first instance's Awake.
    /// </summary>
    private Dictionary<string, float> floatTable;

    public Button editorButton;

    private List<int> sendingQue;
    private int quePos;

    public string directoryInfo;
    public bool loadingFromServer;
    public bool loadingFromServer2;
    private bool loadingFromServer3;
    public Dictionary<string, List<string>> AllDirectoryInfo;
    public int directoryNums, fileNum, loadedFileNum;
    public bool uploadingData;
    public int directoriesMade;
    private string path;

    private List<string> foldersBeingEdited = new List<string>();
	
	void Start() {
        sendingQue = new List<int>();
	}

	void Awake ()
	{
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
			// Every launch starts with an empty PlayerPrefs store.
			PlayerPrefs.DeleteAll ();
			brandNewScene = false;
			transitionText = "none";
            analyticsData = new AnalyticsData();
            collectingDataOn = false;
            floatTable = new Dictionary<string, float>();
            resources.myLoadImageControl.loadImagesFromStreamingAssets ();
            analytics.Initialize();
            analytics.BeginSession();
		}
		else if(instance != this) {
			Destroy (gameObject);
			return;
		}
	}

    public void Update() {
        CheckForRestartCode();
    }

    /// <summary>
    /// Static, so the setting is shared across scenes and instances.
    /// </summary>
    public static bool canMakeLines = true;

    public void ToggleCanMakeLines(bool on)
    {
        canMakeLines = on;
    }

    void CheckForRestartCode()
    {
        // Input.inputString holds only this frame's typed characters, so the buffer accumulates
        // them. The keyword fires when the buffer ends with "reset", for example "abreset".
        if (Input.inputString != string.Empty)
        {
            inputBuffer = inputBuffer + Input.inputString;
            if (inputBuffer.Length >= resetKeyword.Length)
            {
                if (inputBuffer.Substring(inputBuffer.Length - resetKeyword.Length) == resetKeyword)
                {
                    print("Reset keyword triggered");
                    RestartGame();
                }

            }

        }
    }
	

	public List<string> GetScriptList ()
	{
		return scriptIndex;
	}

    public void RestartGame()
    {
        StartCoroutine(RestartRoutine());
    }
    /// <summary>
    /// Its empty body matches SceneTransition.ShowCallbackDelegate.
    /// </summary>
    public void DummyTransitionCallback()
    {
        

    }

    IEnumerator RestartRoutine ()
		{
		
		// Yielding defers the scene load out of the Update call that triggered it.
		yield return new WaitForSeconds (0.0f);
		SceneManager.LoadScene (2);
        analytics.BeginRun();
		}


	public void OnReturnToEditorButton() {
        session.Reset();
        SceneManager.LoadScene(0);
	}

    

    public void SetFloat(string name, float floatValue) {

        // A name that is already set takes the new value.
        floatTable[name] = floatValue;

        

    }

    public float GetFloat(string name) {
        // Throws KeyNotFoundException for a name that was never set; check FloatHasKey first.
        return floatTable[name];
    }

    public bool FloatHasKey(string name) {
        return floatTable.ContainsKey(name);
    }

    public SolraVik.Analytics analytics;
    void OnDestroy() {
        // Only the live singleton ends the session, so destroyed duplicates leave it running.
        if (instance == this && analytics != null) {
            analytics.EndSession();
        }
    }

    private string GetProjectPrefix (string projName)
    {
        //need to check if number is less than 10, if so, don't want to lose 0, so manually add it
        string prefix = string.Empty;
        int value = SaveToPrefs.grabProjectIntByName (projName);
        // Pads one-digit numbers: 7 gives "07_" and 12 gives "12_".
        if (value < 10) {
            prefix += "0";
        }

        prefix += value + "_";
        return prefix;
    }

    private string GetScenePrefix (string projectName, string sceneName)
    {
        string prefix = string.Empty;
        int value = SaveToPrefs.grabSceneIntByName (projectName, sceneName);
        // The +1 shift moves the padding limit to 9: a stored 8 gives "09_" and 9 gives "10_".
        if (value < 9) {
            prefix += "0";
        }

        prefix += (value + 1) + "_"; //0 was taken by the project, so +1
        return prefix;
    }

    public bool HasPrefix(string file)
    {
        // Recognizes the two-digit prefixes built above: "07_Intro" gives true, and "ab" gives
        // false because it is too short.
        if (file.Length < 3) return false;
        return file[2] == '_';
    }
}

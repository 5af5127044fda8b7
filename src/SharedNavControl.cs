/*
 * Drives the shared navigation bar: setIt sets up the buttons and the bottom scene picker for
 * whichever Unity scene is active, and the button callbacks leave for the layout editor, script
 * editor, player or project screen. When a screenshot controller exists and the book has been
 * changed, leaving first waits for a screenshot coroutine run on GameControl.instance. Static
 * flags carry state across scene loads: justLeaped and xPosSaved let the next picker reopen at the
 * same scroll position, and justLeapedTop marks a hop from the top buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class SharedNavControl : MonoBehaviour {
    private SceneSaveLoadInstance sceneSaveLoadInstance;
    public Image titleImage;
    public Text titleText;

    public Button expandButton;
    public CustomButton projectButton;
    public CustomButton layoutButton;
    public CustomButton scriptButton;
    public CustomButton playButton;
    public CustomButton bugButton;
    public Toggle dataToggle;
    public GameObject unHoverGO;

    public RectTransform topBar;
    public RectTransform bottomBar;

    /// <summary>
    /// These are static so they outlive this component when SceneManager.LoadScene replaces the
    /// scene; goToSceneWait sets them and createScenePicker consumes them.
    /// </summary>
    public static bool justLeaped = false;
    public static bool justLeapedTop = false;
    public static float xPosSaved;

    private bool scenarioRunner;
    public ScreenShotControl ssc;

    private float bottomOpenY;
    /// <summary>
    /// Anchored y of the hidden bottom bar; unHoverExpand and createScenePicker move the bar here,
    /// and hoverExpandBottom compares against it exactly.
    /// </summary>
    private float bottomClosedY = -100;

    public Text sceneTitleText;

    private List<ScenePickerAtomControl> scenePickerAtomList;
    public RectTransform scenePickerHolder;
    public ScrollRect sceneScrollRect;
    private float scrollVelocity;

    /// <summary>
    /// Must be called before the layout, script, play or project callbacks, which all go through
    /// the stored SceneSaveLoadInstance. Each editor disables the button that would reload itself;
    /// in ScenarioRunner the play button is disabled, the data toggle is shown and the title is
    /// faded to 10% alpha.
    /// </summary>
    public void setIt(SceneSaveLoadInstance theSSLI) {
        sceneSaveLoadInstance = theSSLI;

        // for scriptor
        GameObject ssco =  GameObject.Find("ScreenShotControl");
        if (ssco != null) {
            ssc = ssco.GetComponent<ScreenShotControl>();
        } else {
            ssc = null;
        }

        titleText.text = "MENU";

        string curScene = SceneManager.GetActiveScene().name;
        layoutButton.setInteractable(curScene != ("sceneCreator"));
        scriptButton.setInteractable(curScene != ("scriptor"));
        scenarioRunner = curScene == ("ScenarioRunner");
        playButton.setInteractable(!scenarioRunner);
        projectButton.setInteractable(true);
        bugButton.setInteractable(true);
        dataToggle.gameObject.SetActive(scenarioRunner);
        if (scenarioRunner) {
            dataToggle.isOn = GameControl.collectingDataOn;
            titleImage.color = new Color(1, 1, 1, 0.1f);
            titleText.color = new Color(0, 0, 0, 0.1f);
        }
        unHoverExpand();

        // The picker appears only outside ScenarioRunner and only when the project has at least
        // two scenes, so a one-scene project hides the bottom bar entirely.
        bool showPicker = !scenarioRunner && SaveToPrefs.grabProjectByName(GameControl.instance.projectName).sceneList.Count >= 2;
        bottomBar.gameObject.SetActive(showPicker);
        if (showPicker) { createScenePicker(); }

        // we usually don't want to do anything after leaping
        if (justLeapedTop) {
            justLeapedTop = false;
        }
    }

    #region button callbacks
    
    public void layoutHit() {
        justLeapedTop = true;
        sceneSaveLoadInstance.hopToSceneCreator();
    }

    public void scriptHit() {
        if (ssc != null && BookNavigation.instance.hasBeenChanged) {
            // The coroutine belongs to GameControl.instance rather than this component, and the
            // hop happens only after the screenshot coroutine finishes.
            GameControl.instance.StartCoroutine(scriptHitWait());
        } else {
            justLeapedTop = true;
            sceneSaveLoadInstance.hopToScriptor();
        }
    }

    private IEnumerator scriptHitWait() {
        yield return GameControl.instance.StartCoroutine(ssc.TakeScreenShot());
        justLeapedTop = true;
        sceneSaveLoadInstance.hopToScriptor();
    }

    public void playHit() {
        if (ssc != null &&  BookNavigation.instance.hasBeenChanged) {
            GameControl.instance.StartCoroutine(playHitWait());
        } else {
            justLeapedTop = true;
            sceneSaveLoadInstance.hopToScenarioRunner();
        }
    }

    private IEnumerator playHitWait() {
        yield return GameControl.instance.StartCoroutine(ssc.TakeScreenShot());
        justLeapedTop = true;
        sceneSaveLoadInstance.hopToScenarioRunner();
    }

    public void projectHit() {
        if (ssc != null && BookNavigation.instance.hasBeenChanged) {
            GameControl.instance.StartCoroutine(projectHitWait());
        } else {
            sceneSaveLoadInstance.quitToProjectScreen();
        }
    }

    private IEnumerator projectHitWait() {
        yield return GameControl.instance.StartCoroutine(ssc.TakeScreenShot());
        sceneSaveLoadInstance.quitToProjectScreen();
    }

    public void dataToggleHit() {
        // for togging things between scenarios, basically.
        ScriptorSceneControl.instance.hitDataToggle();
    }

    public void hoverExpand () {
        // for now, don't do anything
    }

    public void unHoverExpand () {
        // If the bar is exactly at its open position it slides shut over 0.2 s; from any other
        // spot, such as midway through an opening tween, it jumps straight to closed. Cancelling
        // first stops a running tween from fighting the new move.
        if (bottomBar.gameObject.activeSelf) {
            LeanTween.cancel(bottomBar);
            if (bottomBar.anchoredPosition.y == bottomOpenY) {
                // close this sucka'
                LeanTween.move(bottomBar, new Vector2(0,bottomClosedY), 0.2f);
            } else {
                bottomBar.anchoredPosition = new Vector2(0,bottomClosedY);
            }
        }
        unHoverGO.SetActive(false);
    }

	public void hoverExpandBottom () {
        // The bar never opens in ScenarioRunner; unHoverGO stays active while the bar is open
        // until unHoverExpand hides it.
        if (scenarioRunner) { return; }
        LeanTween.cancel(bottomBar);
        if (bottomBar.anchoredPosition.y == bottomClosedY) {
            // open this sucka'
            LeanTween.move(bottomBar, new Vector2(0,bottomOpenY), 0.2f);
        } else {
            bottomBar.anchoredPosition = new Vector2(0,bottomOpenY);
        }
        unHoverGO.SetActive(true);
	}

    #endregion

    #region scene picker
    public void createScenePicker() {
        sceneTitleText.text = GameControl.instance.sceneName;

        // Children are destroyed from the last index down, clearing atoms left by an earlier build
        // before one atom per project scene is created.
        for (int i = scenePickerHolder.childCount - 1; i >= 0; i--) {
            Destroy(scenePickerHolder.GetChild(i).gameObject);
        }

        if (scenePickerAtomList != null) {
            scenePickerAtomList.Clear();
        } else {
            scenePickerAtomList = new List<ScenePickerAtomControl>();
        }

        ProjectInfo theProject = SaveToPrefs.grabProjectByName(GameControl.instance.projectName);

        for (int i = 0; i < theProject.sceneList.Count; i++) {
            GameObject theGO = Instantiate(Resources.Load("Designer_2017/ScenePickerAtom")) as GameObject;
            ScenePickerAtomControl sPAC = theGO.GetComponent<ScenePickerAtomControl>();
            sPAC.setMe(theProject.sceneList[i], this);
            scenePickerAtomList.Add(sPAC);
            
            // SetParent keeps world scale by default, so the local scale is reset to one
            // afterwards.
            theGO.GetComponent<RectTransform>().SetParent(scenePickerHolder);
            theGO.transform.localScale = Vector3.one;
        } 

        // After a jump from the picker, the new scene restores the old scroll offset and shows the
        // bar open; otherwise the bar starts closed.
        if (justLeaped) {
            justLeaped = false;
            scenePickerHolder.anchoredPosition = new Vector2(xPosSaved, 0);
            bottomBar.anchoredPosition = new Vector2(0,bottomOpenY);
            unHoverGO.SetActive(true);
        } else {
            bottomBar.anchoredPosition = new Vector2(0,bottomClosedY);
        }
    }

    public void goToScene(string sceneName) {
        // Picking the scene that is already open does nothing.
        if (sceneName == GameControl.instance.sceneName) { return; }
        GameControl.instance.StartCoroutine(goToSceneWait(sceneName));
    }

    private IEnumerator goToSceneWait(string sceneName) {
        if (ssc != null &&  BookNavigation.instance.hasBeenChanged) {
            yield return GameControl.instance.StartCoroutine(ssc.TakeScreenShot());
        }
        // Saving runs while sceneName still names the scene being left; only then is it switched
        // to the target and the scroll offset recorded for the reload.
        SceneSaveLoadInstance.handleSaving();
        GameControl.instance.sceneName = sceneName;
        justLeaped = true;
        xPosSaved = scenePickerHolder.anchoredPosition.x;
        // From the layout editor the target opens in sceneCreator and is recorded as edited; from
        // anywhere else it opens in scriptor.
        if (SceneManager.GetActiveScene().name == "sceneCreator") {
            SaveToPrefs.editedSceneNow(GameControl.instance.projectName, GameControl.instance.sceneName);
            GameControl.instance.sceneName = sceneName;
            SceneManager.LoadScene ("sceneCreator");
        } else {
            GameControl.instance.sceneName = sceneName;
            SceneManager.LoadScene ("scriptor");
        }
    }

    public void leftPressed () {
        scrollVelocity = -0.1f;
    }

    public void arrowReleased () {
        scrollVelocity = 0;
    }

    public void rightPressed () {
        scrollVelocity = 0.1f;
    }

    #endregion

    void Update() {
        if (scrollVelocity != 0) {
            // Speed 0.1 times 5 moves the normalized position 0.5 per second, so a held arrow
            // crosses the whole list in two seconds; at 60 fps each frame adds about 0.008,
            // clamped to 0..1.
            sceneScrollRect.horizontalNormalizedPosition = Mathf.Clamp(sceneScrollRect.horizontalNormalizedPosition + scrollVelocity * Time.deltaTime * 5.0f, 0, 1);
        }

        // Escape behaves like the project button, including the screenshot wait.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            projectHit();
        }
    }
}

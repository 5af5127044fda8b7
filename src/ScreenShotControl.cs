using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenShotControl : MonoBehaviour {

  // stuff to copy the screen into.
  public RenderTexture renderTexture;
  private Texture2D testTexture1;
  public Texture2D testTexture2;
  public Camera renderingCamera;
  public Camera mainCamera;
  public RectTransform backgroundTransform;
  public GameObject layerPanel;
  public GameObject objectPanel;
  public GameObject layerButton;
  public GameObject objectButton;
  public GameObject sharedNav;
  public Canvas thisCanvas;
  public SpriteRenderer facade;
  public BookNavigation book;

  /// <summary>
  /// Captures the scene into a 320x180 thumbnail over three frames: reads the live screen, hides
  /// the editor panels and re-fits the background to a 16:9 area, reads again, then restores
  /// everything.
  /// </summary>
  public IEnumerator TakeScreenShot(){
    Debug.Log("taking screenshot");
    // First draw to today's scaled screen.
    int screenWidth = Screen.width;
    int screenHeight = Screen.height;

    float width = screenWidth;
    float height = screenHeight;

    float sideBarShift = 0;
    float topBarShift = 0;
    float scaleImage = 1f;

    // Wider than 16:9 keeps full height and shifts the background sideways; taller keeps full
    // width and shrinks it. For 1920x1200, height becomes 1080 and scaleImage is 0.9.
    if(screenWidth > 16f*screenHeight/9f){
      width = 16*screenHeight/9f;
      // The shift is divided by the canvas scale so the screen-pixel offset becomes an anchored
      // position in canvas units.
      sideBarShift = 0.5f*(width - screenWidth)/thisCanvas.transform.localScale.x;
    }else if(screenWidth < 16f*screenHeight/9f){
      height = 9f*screenWidth/16f;
      scaleImage = height/(screenHeight);
      topBarShift = 0.5f*(height - screenHeight)/thisCanvas.transform.localScale.x;
    }

    int width_int = Mathf.RoundToInt(width);
    int height_int = Mathf.RoundToInt(height);

    // ReadPixels copies from the back buffer, so it has to wait until the frame has finished
    // rendering.
    yield return new WaitForEndOfFrame();
    Debug.Log("taking screenshot2");

          // get todays screen.
    testTexture1 = new Texture2D(screenWidth, screenHeight, TextureFormat.RGB24, false);
    testTexture1.ReadPixels(new Rect(0, 0, screenWidth, screenHeight), 0, 0);
    testTexture1.Apply();

          // make a special player that shows the entire scaled screen.
    facade.sprite = Sprite.Create(testTexture1, new Rect(0,0,screenWidth,screenHeight), new Vector2(0.5f, 0.5f), 3f);
    // The screenWidth factors cancel, leaving 320/width*height/screenHeight; this fits the
    // full-screen sprite to the thumbnail size.
    facade.transform.localScale = Vector3.one*320f/screenWidth*screenWidth/width*height/screenHeight;

          // set the main player to global scale to take the screenshot.
    float prevScale = backgroundTransform.localScale.x;
    Vector2 prevPosition = backgroundTransform.anchoredPosition;
    backgroundTransform.localScale = Vector3.one*scaleImage;
    backgroundTransform.anchoredPosition = new Vector2(sideBarShift, topBarShift);

    layerPanel.SetActive(false);
    objectPanel.SetActive(false);
    layerButton.SetActive(false);
    objectButton.SetActive(false);
    sharedNav.SetActive(false);
    book.adjustmentControl.gameObject.SetActive(false);
    book.adjustmentControlHover.gameObject.SetActive(false);
    facade.gameObject.SetActive(false);



    // Waits for a frame rendered without the panels and at the new scale before reading it.
    yield return new WaitForEndOfFrame();
    Debug.Log("taking screenshot3");
    Debug.Log(sideBarShift);

      // get a screenshot of the main camera.
    testTexture2 = new Texture2D(width_int, height_int, TextureFormat.RGB24, false);
    // Reads only the bottom-left 16:9 region, which is where the re-scaled background was placed.
    testTexture2.ReadPixels(new Rect(0, 0, width_int, height_int), 0, 0);
    testTexture2.Apply();

    // Resizes to 320x180 no matter how large the 16:9 region was.
    TextureScale.Bilinear(testTexture2, 320, 180);

          // reset the main playerr.
    backgroundTransform.localScale = Vector3.one*prevScale;
    backgroundTransform.anchoredPosition = prevPosition;

    layerPanel.SetActive(true);
    objectPanel.SetActive(true);
    layerButton.SetActive(true);
    objectButton.SetActive(true);
    sharedNav.SetActive(true);
    book.adjustmentControl.gameObject.SetActive(true);
    book.adjustmentControlHover.gameObject.SetActive(true);
    facade.gameObject.SetActive(true);

            // take the image that is rendered by the camera and just save it to player prefs
    mainCamera.Render();
    facade.gameObject.SetActive(false);
    // The first read and its sprite served only the facade; the thumbnail keeps testTexture2.
    Destroy(facade.sprite);
    Destroy(testTexture1);
    SaveToPrefs.changeSceneThumbnail(GameControl.instance.projectName, GameControl.instance.sceneName, testTexture2);
    Debug.Log("done with screenshot");
  }
}

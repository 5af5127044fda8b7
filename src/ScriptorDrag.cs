/*
 * Pans and zooms a canvas view shared by two editors: the layout editor when bookNavigation is set
 * and the script editor when sm is set. A mouse drag moves the view, and a shift-drag draws a box
 * that selects items lying fully inside it. The scroll wheel, the plus and minus keys, held zoom
 * buttons and a slider all zoom through setScale. setScale keeps the point under the mouse fixed,
 * clamps the value to the slider's range and mirrors it back to the slider. Every pan or zoom
 * stores position and scale in SceneStates, so setUp can restore the view later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScriptorDrag : MonoBehaviour {

  public RectTransform moveTransform;
  public StickerManager sm;

  /// <summary>
  /// The current zoom; it must match moveTransform.localScale, because setScale divides by it to
  /// keep the anchor point fixed.
  /// </summary>
  private float scaleValue = 1f;
  private bool isDragging = false;
  private Vector3 initialMouse;

  public Slider zoomSlider;

  /// <summary>
  /// Time of the last press made without shift, used to detect a second press within 0.3 s.
  /// </summary>
  private float doubleClickStart;

  public BookNavigation bookNavigation;

  public RectTransform selectBox;  // always in local coordinates
  private Vector2 selectStartPostion; // always in local coordinates
  private bool selecting = false;

  /// <summary>
  /// True while the slider drives a zoom, so setScale does not write the value back into the slider
  /// that sent it.
  /// </summary>
  private bool pauseSlider = false;

  private bool zoomingIn = false;
  private bool zoomingOut = false;

  /// <summary>
  /// Seconds a zoom button has been held; the 20 set on press exceeds the 0.2 threshold, so
  /// repeating starts on the very next frame.
  /// </summary>
  private float zoomDelay;

  public void setUp(){
    // A saved layout view takes priority over a saved scriptor view. Position is restored first;
    // setScale with Vector2.zero then leaves it unchanged, since scaleValue already equals the new
    // scale, unless the slider clamps it.
    if(bookNavigation != null && SceneStates.instance.madScene.layoutParamSet){
      scaleValue = SceneStates.instance.madScene.layoutScale;
      moveTransform.anchoredPosition = SceneStates.instance.madScene.layoutPosition;
      setScale(SceneStates.instance.madScene.layoutScale, Vector2.zero);
      return;
    }else  if(sm != null && SceneStates.instance.madScene.scriptorParamSet){
      scaleValue = SceneStates.instance.madScene.scriptorScale;
      moveTransform.anchoredPosition = SceneStates.instance.madScene.scriptorPosition;
      setScale(SceneStates.instance.madScene.scriptorScale, Vector2.zero);
      return;
    }

    // With no saved view the default zoom is set without the slider, which is then taken back, so
    // later zooms are still clamped and mirrored to it.
    Slider keptSlider = zoomSlider;
    zoomSlider = null;
    if(bookNavigation != null){ // in novel engine
      setScale(0.5f, Vector2.zero);
    }else if(sm != null){ // scripter
      setScale(0.58f, Vector2.zero);
      // The offset is applied after the scale, so it is in scaled units; e.g. a scale of 0.58
      // gives (-116, -116).
      moveTransform.anchoredPosition = new Vector2(-200*scaleValue, -200*scaleValue);
    }
    zoomSlider = keptSlider;
  }

  public void mouseDown() {
    if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)){
      // Squared pixel distance from the previous press; the 200 limit below is about 14 pixels.
      float distanceMoved = (Input.mousePosition - initialMouse).sqrMagnitude;
      initialMouse = Input.mousePosition;

      if(sm != null && Input.GetMouseButtonDown(1)){ // if you are the scriptor: right clicking is instant
        sm.popUpSticker.lineExistsAfterPopup = false;
        sm.popUpSticker.PopupAtMouse();
        return;
      }

      if(!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)){
        isDragging = true;

        // A double click needs a second press within 0.3 s and 200 squared pixels; the time resets
        // in both branches, so a quick third press counts again.
        if(Time.time - doubleClickStart < 0.3f && distanceMoved < 200){
          doubleClickStart = Time.time;

          if(sm != null){ // if you are the scriptor, popupluplsy
            sm.popUpSticker.lineExistsAfterPopup = false;
            sm.popUpSticker.PopupAtMouse();
          }
        }else{
          doubleClickStart = Time.time;
        }
      }else{  // make the select box
        selecting = true;
        // The start point is taken in moveTransform's local space, the same space selectBox is
        // kept in.
        selectStartPostion = findMousePos_Canvas();
        selectBox.gameObject.SetActive(true);
      }
    }
  }

  public void mouseUp(){
    if(selecting){
      selecting = false;
      // Corners are the centre minus and plus half the size; sizeDelta is non-negative because
      // Update sets it from absolute deltas.
      SelectAllIn(selectBox.anchoredPosition - 0.5f*selectBox.sizeDelta, selectBox.anchoredPosition + 0.5f*selectBox.sizeDelta);
      selectBox.gameObject.SetActive(false);
    }
  }

  private void SelectAllIn(Vector2 min, Vector2 max){
    if(sm != null){
      sm.selectedStickers.Clear();
      foreach(StickerControl sc in sm.stickers){
        Vector2 theSize = sc.GetComponent<RectTransform>().sizeDelta;
        Vector2 thePosition = sc.GetComponent<RectTransform>().anchoredPosition;
        // Stickers are treated as anchored at their top centre, spanning their full height below
        // the position.
        float xMin = thePosition.x - 0.5f*theSize.x; float yMin = thePosition.y - 1f*theSize.y;
        float xMax = thePosition.x + 0.5f*theSize.x; float yMax = thePosition.y + 0.0f*theSize.y;
        // The comparisons are strict, so an item is selected only when it lies wholly inside the
        // box, not when it touches an edge.
        if(min.x < xMin && min.y < yMin && max.x > xMax && max.y > yMax){
          sc.selectMeFromDrag();
        }
      }
    }
    // If both editors are set, both branches run, and each first clears its own previous
    // selection.
    if(bookNavigation != null){
      bookNavigation.adjustmentControl.clearObjectsActive();
      Debug.Log(min + ", " + max);
      foreach(ObjectControl oc in SceneSaveLoadInstance.instance.sceneObjects){
        if(oc.gameObject.activeSelf){
          Vector2 theSize = oc.GetComponent<RectTransform>().sizeDelta;
          Vector2 thePosition = oc.GetComponent<RectTransform>().anchoredPosition;
          // Scene objects are treated as centre-anchored, unlike stickers, and inactive ones are
          // skipped.
          float xMin = thePosition.x - 0.5f*theSize.x; float yMin = thePosition.y - 0.5f*theSize.y;
          float xMax = thePosition.x + 0.5f*theSize.x; float yMax = thePosition.y + 0.5f*theSize.y;
          if(min.x < xMin && min.y < yMin && max.x > xMax && max.y > yMax){
            bookNavigation.adjustmentControl.addObjectActive(oc.myFC);
          }
        }
      }
    }
  }

  /// <summary>
  /// Maps the mouse into a 960x540 frame centred on the screen; e.g. on a 1920x1080 screen a mouse
  /// at (1440, 810) shifts to (480, 270), becomes viewport (0.25, 0.25) and returns (240, 135).
  /// </summary>
  public static Vector2 findMousePos_Canvas2(){
    Vector2 mousePos = Input.mousePosition;
    mousePos.x = mousePos.x - 0.5f*Screen.width; mousePos.y = mousePos.y - 0.5f*Screen.height;
    mousePos = Camera.main.ScreenToViewportPoint(mousePos);
    mousePos.x = mousePos.x * 960f; mousePos.y = mousePos.y*540f;
    return mousePos;
  }

  public Vector2 findMousePos_Canvas(){
    return moveTransform.InverseTransformPoint(Input.mousePosition);
  }

  void Update() {

    // While a button is held, zoom repeats each frame scaled by frame time, a factor of 1.01 per
    // 1/30 s, which is about 1.35x per second.
    if(zoomingIn){
      if(zoomDelay > 0.2f){
        zoomInOneIncrement(1.01f, true);
      }else{
        zoomDelay += Time.deltaTime;
      }
    }
    if(zoomingOut){
      if(zoomDelay > 0.2f){
        zoomInOneIncrement(1/1.01f, true);
      }else{
        zoomDelay += Time.deltaTime;
      }
    }

    // mouseUp runs before the selection update below, so a release closes the box on the same
    // frame.
    if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)){
      mouseUp();
    }

    Vector3 mousePos = Input.mousePosition;
    if(selecting){
      Vector2 mousePos_Canvas = findMousePos_Canvas();
      Vector2 boxPos = (selectStartPostion + mousePos_Canvas)/2f;
      if(sm != null){
        // In the script editor the box centre is shifted down by half of moveTransform's height.
        boxPos.y -= 0.5f*moveTransform.sizeDelta.y;
      }
      selectBox.anchoredPosition = boxPos;
      Vector2 deltaPos = selectStartPostion - mousePos_Canvas;
      selectBox.sizeDelta = new Vector3(Mathf.Abs(deltaPos.x), Mathf.Abs(deltaPos.y), selectBox.localScale.z);

    }

    // Scroll zoom runs only while not dragging and, for each editor present, only when the mouse
    // is over its main window.
    if(!isDragging){
      if(bookNavigation == null || bookNavigation.mouseIsOverMainWindow()){
        if(sm == null || sm.mouseIsOverMainWindow()){
          float scrollY = Input.mouseScrollDelta.y;

          if(scrollY != 0) {
            // This is the same conversion as findMousePos_Canvas2, done inline.
            Vector2 mousePos_Canvas = (Vector2)mousePos;
            mousePos_Canvas.x = mousePos_Canvas.x - 0.5f*Screen.width;
            mousePos_Canvas.y = mousePos_Canvas.y - 0.5f*Screen.height;
            mousePos_Canvas = Camera.main.ScreenToViewportPoint(mousePos_Canvas);
            mousePos_Canvas.x = mousePos_Canvas.x * 960f; mousePos_Canvas.y = mousePos_Canvas.y*540f;

            // One scroll notch multiplies the zoom by 1.01, e.g. 0.5 becomes 0.505, anchored at
            // the mouse.
            setScale(scaleValue*Mathf.Pow(1.01f, scrollY), mousePos_Canvas);
          }
        }
      }
    }

    // While any InputField has focus, the plus and minus keys type instead of zooming by 10%.
    bool editingText = false;
    if(sm != null && sm.eventSystem.currentSelectedGameObject != null && sm.eventSystem.currentSelectedGameObject.GetComponent<InputField>() != null){
      editingText = true;
    }
    if(bookNavigation != null && (bookNavigation.eventSystem.currentSelectedGameObject != null  && bookNavigation.eventSystem.currentSelectedGameObject.GetComponent<InputField>() != null)){
      editingText = true;
    }

    if(!editingText){
      if(Input.GetKeyDown(KeyCode.Equals)){
        setScale(scaleValue*1.1f, Vector2.zero);
      }

      if(Input.GetKeyDown(KeyCode.Minus)){
        setScale(scaleValue/1.1f, Vector2.zero);
      }
    }

    if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)){
      isDragging = false;
    }

    if(isDragging){
      // initialMouse is reused: it first becomes this frame's mouse delta, which is added to the
      // world position, and then holds the current mouse for the next frame.
      initialMouse = mousePos - initialMouse;
      moveTransform.position += initialMouse;
      initialMouse = mousePos;

      // Position is saved on every dragging frame, even when the mouse has not moved.
      savePosAndScale();
    }
  }

  public void setScaleFromSlider(Slider theSlider){
    pauseSlider = true;
    setScale(theSlider.value, Vector2.zero);
    pauseSlider = false;
  }

  public void pressedZoomIn(){
    zoomingIn = true;
    zoomDelay = 20;
    // The press itself zooms one full 1.01 step without frame-time scaling.
    zoomInOneIncrement(1.01f, false);
  }
  public void releasedZoomIn(){
    zoomingIn = false;
  }
  public void pressedZoomOut(){
    zoomingOut = true;
    zoomDelay = 20;
    zoomInOneIncrement(1/1.01f, false);
  }
  public void releasedZoomOut(){
    zoomingOut = false;
  }

  public void zoomInOneIncrement(float amount, bool scaleByTime){
    // With scaleByTime the step is amount^(30*deltaTime); e.g. at 60 fps this is 1.01^0.5, about
    // 1.005 per frame, so zoom speed does not depend on frame rate.
    float scaler = Mathf.Pow(amount, Time.deltaTime*30);
    if(!scaleByTime){
      scaler = amount;
    }
    setScale(scaleValue*scaler, Vector2.zero);
  }

  private void setScale(float newScale, Vector2 mousePos){
    if(zoomSlider != null ){
      newScale = Mathf.Clamp(newScale, zoomSlider.minValue, zoomSlider.maxValue);
    }
    // Keeps the content point under mousePos fixed by scaling offsets from it by new/old; e.g.
    // position (100,0), mouse (0,0), zooming 0.5 to 1.0 gives (200,0).
    moveTransform.anchoredPosition = (moveTransform.anchoredPosition - mousePos) * newScale/scaleValue + mousePos;
    moveTransform.localScale = Vector3.one*newScale;
    scaleValue = newScale;
    if(!pauseSlider && zoomSlider != null){
      zoomSlider.value = newScale;
    }
    savePosAndScale();

    if(bookNavigation != null){
      // Both adjustment controls are notified after every zoom, including the zoom applied in
      // setUp.
      bookNavigation.adjustmentControl.zoomChanged();
      bookNavigation.adjustmentControlHover.zoomChanged();
    }
  }

  private void savePosAndScale(){
    if(bookNavigation != null){
      // Setting the flag is what lets setUp restore this view instead of the default one.
      SceneStates.instance.madScene.layoutParamSet = true;
      SceneStates.instance.madScene.layoutPosition = moveTransform.anchoredPosition;
      SceneStates.instance.madScene.layoutScale = scaleValue;
    }
    if(sm != null){
      SceneStates.instance.madScene.scriptorParamSet = true;
      SceneStates.instance.madScene.scriptorPosition = moveTransform.anchoredPosition;
      SceneStates.instance.madScene.scriptorScale = scaleValue;
    }
  }

  /// <summary>
  /// Only zooms in; a minScale at or below the current zoom leaves the view unchanged.
  /// </summary>
  public void setWithMinScale(float minScale){
    if(minScale > scaleValue){
      setScale(minScale, Vector2.zero);
    }
  }

  public void moveToCenterOnObject(GameObject theGO){
    // Centres on the object by using its negated, scaled position, then shifts the content down by
    // 200 scaled units; the zoom is unchanged.
    moveTransform.anchoredPosition = -theGO.GetComponent<RectTransform>().anchoredPosition*scaleValue + new Vector2(0, -200*scaleValue);
    savePosAndScale();
  }
}

/*
 * Detects a left-button double click, meaning two presses under one second apart, from static
 * state. Call it once per frame, since each press is seen only on its down frame.
 */
using UnityEngine;

public static class InputExtensions {


    private static bool clickedOnce;
    private static float lastClickTime = 0;
    
    
    public static bool DoubleClicked() {
        if (Input.GetMouseButtonDown(0)) {
            if (clickedOnce) {
                if (Time.time - lastClickTime < 1) {
                    clickedOnce = false;
                    return true;
                }
            } else {
                lastClickTime = Time.time;
                clickedOnce = true;
            }
        }

        if (Time.time - lastClickTime > 1) {
            clickedOnce = false;
        }

        return false;
    }

	
}

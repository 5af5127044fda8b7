/*
 * Wraps a named parameterless UnityEvent, serializable so it can be set up in the Inspector and
 * invoked on demand.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class AnimationAction  {

    [System.Serializable]
    public class ActionEvent : UnityEvent
    {

    }

    public string name;

    public ActionEvent actionEvent = new ActionEvent();

    public void InvokeAnimationAction()
    {
        actionEvent.Invoke();
    }
	
}

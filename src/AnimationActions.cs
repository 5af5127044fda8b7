using UnityEngine;


public class AnimationActions : MonoBehaviour {

    // Invokes events from a pre-defined list when InvokeAnimationAction is called, typically from
    // animation events, which pass a single string parameter. Every action whose name equals
    // the parameter gets its event invoked.

    public AnimationAction[] events;

    public void InvokeAnimationAction(string name)
    {
        if (events == null || events.Length == 0)
            return;

        for (int i = 0; i < events.Length; i++)
        {
            if(events[i] == null || events[i].actionEvent == null)
            {
                continue;
            }

            // The match is exact and case-sensitive. Null entries and null events are skipped, and
            // a name with no match does nothing.
            if(events[i].name != name)
            {
                continue;
            }

            events[i].InvokeAnimationAction();
        }


    }

}

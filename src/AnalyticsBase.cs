/*
 * Defines the analytics events a platform back end can receive: session and run boundaries, plus
 * four choice events carrying scene name, choice position, choice node, current node and text.
 * Each method here only logs an error. A subclass that leaves one method un-overridden therefore
 * reports it in the console at runtime rather than dropping the event silently.
 */
using UnityEngine;

public class AnalyticsBase
{
    public virtual void BeginSession()
    {
        Debug.LogError("[Analytics] Unimplemented");
    }

    public virtual void EndSession()
    {
        Debug.LogError("[Analytics] Unimplemented");
    }

    public virtual void BeginRun()
    {
        Debug.LogError("[Analytics] Unimplemented");
    }

    public virtual void EndRun()
    {
        Debug.LogError("[Analytics] Unimplemented");
    }

    public virtual void ChoiceHoverStart(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        Debug.LogError("[Analytics] Unimplemented");
    }

    public virtual void ChoiceHoverEnd(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        Debug.LogError("[Analytics] Unimplemented");
    }

    public virtual void ChoiceSelect(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        Debug.LogError("[Analytics] Unimplemented");
    }

    public virtual void ChoiceConfirm(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        Debug.LogError("[Analytics] Unimplemented");
    }
}

/*
 * Writes each analytics event to the Unity console as one readable line. Every base method is
 * overridden, so none falls through to the base error message. The four choice events print the
 * same fields in the order scene, current node, choice node, choice position, text. That order
 * differs from the parameter order, so reading a log line against a call site needs care.
 */
using UnityEngine;

public class AnalyticsConsole : AnalyticsBase
{
    public override void BeginSession()
    {
        Debug.Log("[Analytics] Begin Session");
    }

    public override void EndSession()
    {
        Debug.Log("[Analytics] End Session");
    }

    public override void BeginRun()
    {
        Debug.Log("[Analytics] Begin Run");
    }

    public override void EndRun()
    {
        Debug.Log("[Analytics] End Run");
    }

    public override void ChoiceHoverStart(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        // String concatenation turns a null scene name or text into an empty string, so a missing
        // value shows as a blank after its label rather than throwing.
        Debug.Log("[Analytics] Choice Hover Start - Scene: " + sceneName + " At Node: " + atNode + " Choice Node: " + choiceNode + " Choice Position: " + choicePosition + " Text: " + text);
    }

    public override void ChoiceHoverEnd(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        Debug.Log("[Analytics] Choice Hover End - Scene: " + sceneName + " At Node: " + atNode + " Choice Node: " + choiceNode + " Choice Position: " + choicePosition + " Text: " + text);
    }

    public override void ChoiceSelect(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        Debug.Log("[Analytics] Choice Hover Select - Scene: " + sceneName + " At Node: " + atNode + " Choice Node: " + choiceNode + " Choice Position: " + choicePosition + " Text: " + text);
    }

    public override void ChoiceConfirm(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        Debug.Log("[Analytics] Choice Confirm - Scene: " + sceneName + " At Node: " + atNode + " Choice Node: " + choiceNode + " Choice Position: " + choicePosition + " Text: " + text);
    }
}

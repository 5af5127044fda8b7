/*
 * Two AnalyticsBase implementations. AnalyticsScooperLogger sends session start and end to the
 * LoggerStartup component in its logger field. It sends run bounds and choice events to the
 * TheLogger singleton, and every choice event carries the same five fields as a JSON object tagged
 * with an integer event code. AnalyticsUnity records nothing: BeginSession only logs an error and
 * the other overrides are empty. The logger field must be assigned before BeginSession or
 * EndSession runs, or those calls throw a NullReferenceException.
 */
using UnityEngine;
using SimpleJSON;

public class AnalyticsScooperLogger : AnalyticsBase {
	public LoggerStartup logger; // spawned in game control

	public AnalyticsScooperLogger() { }

	public override void BeginSession() {
		logger.Begin();
	}

	public override void EndSession() {
		logger.End();
	}

    public override void BeginRun()
    {
        TheLogger.instance.BeginRun(string.Empty, null);
    }

    public override void EndRun()
    {
        TheLogger.instance.EndRun(null);
    }


    public override void ChoiceHoverStart(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        // Numbers are turned into text with ToString, so every field in the payload is a JSON
        // string; for example choicePosition 2 is stored as "2".
        JSONClass jj = new JSONClass();
        jj.Add("ChoiceString", text);
        jj.Add("ChoiceNode", choiceNode.ToString());
        jj.Add("AtNode", atNode.ToString());
        jj.Add("ChoicePosition", choicePosition.ToString());
        jj.Add("SceneName", sceneName);
        // The enum value is cast to int, so the event is sent as its numeric code with the JSON
        // payload.
        TheLogger.instance.TakeAction((int)ScooperLoggingEvents.event__ChoiceHoverStart, jj);
    }

    public override void ChoiceHoverEnd(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        JSONClass jj = new JSONClass();
        jj.Add("ChoiceString", text);
        jj.Add("ChoiceNode", choiceNode.ToString());
        jj.Add("AtNode", atNode.ToString());
        jj.Add("ChoicePosition", choicePosition.ToString());
        jj.Add("SceneName", sceneName);
        TheLogger.instance.TakeAction((int)ScooperLoggingEvents.event__ChoiceHoverEnd, jj);
    }

    public override void ChoiceSelect(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        JSONClass jj = new JSONClass();
        jj.Add("ChoiceString", text);
        jj.Add("ChoiceNode", choiceNode.ToString());
        jj.Add("AtNode", atNode.ToString());
        jj.Add("ChoicePosition", choicePosition.ToString());
        jj.Add("SceneName", sceneName);
        // A selection is logged under the event__ChoiceHoverSelect value of ScooperLoggingEvents.
        TheLogger.instance.TakeAction((int)ScooperLoggingEvents.event__ChoiceHoverSelect, jj);
    }

    public override void ChoiceConfirm(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
        JSONClass jj = new JSONClass();
        jj.Add("ChoiceString", text);
        jj.Add("ChoiceNode", choiceNode.ToString());
        jj.Add("AtNode", atNode.ToString());
        jj.Add("ChoicePosition", choicePosition.ToString());
        jj.Add("SceneName", sceneName);
        TheLogger.instance.TakeAction((int)ScooperLoggingEvents.event__ChoiceConfirm, jj);
    }
}

public class AnalyticsUnity : AnalyticsBase {

	public AnalyticsUnity() {}
	
	public override void BeginSession() {
		// Apart from this error log, every override in this class is empty, so calls through it
		// are accepted and discarded.
		Debug.LogError("Unity analytics must be enabled in the services window");
	}

	public override void EndSession() {
	}
	
	public override void BeginRun() {
	}
	
	public override void EndRun() {
	}

    public override void ChoiceHoverStart(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {

    }

    public override void ChoiceHoverEnd(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
    }

    public override void ChoiceSelect(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
    }

    public override void ChoiceConfirm(string sceneName, int choicePosition, int choiceNode, int atNode, string text)
    {
    }
}

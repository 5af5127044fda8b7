/*
 * Shows a bug-report form with blank fields. On submit it forwards the bug text, name and email to
 * the analytics collector singleton, then hides the form again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BugReporterControl : MonoBehaviour
{
    public InputField bugIF;
    public InputField nameIF;
    public InputField emailIF;

    public void popUp()
    {
        bugIF.text = string.Empty;
        nameIF.text = string.Empty;
        emailIF.text = string.Empty;
        gameObject.SetActive(true);

        return;
    }

    public void closeMe()
    {
        gameObject.SetActive(false);

        return;
    }

    public void submitMe()
    {
        string bugString = bugIF.text;
        string name = nameIF.text;
        string email = emailIF.text;

        // Null fields become empty strings, so the report call always receives three non-null
        // values.
        if (bugString == null) { bugString = string.Empty; }
        if (name == null) { name = string.Empty; }
        if (email == null) { email = string.Empty; }

        AnalyticsDataCollector.instance.SendBugReport(bugString, name, email);

        closeMe();

        return;
    }
}

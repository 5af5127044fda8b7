/*
 * Owns the session's analytics record and posts it, or a bug report, as form data to web
 * endpoints. Start registers the static instance and picks the record in this order: one assigned
 * in the inspector, then GameControl's, then a new one; it then stamps the start fields. Send
 * refreshes variable values from VariableControl, stamps end time and completion, serializes the
 * record to indented JSON and posts it in a coroutine. clearData replaces the record with a
 * freshly started one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsDataCollector : MonoBehaviour
{
  /// <summary>
  /// Alphabet of 36 lowercase letters and digits, used for random keys and for the bug-report file
  /// suffix.
  /// </summary>
  const string glyphs = "abcdefghijklmnopqrstuvwxyz0123456789";

    public static AnalyticsDataCollector instance;

    public AnalyticsData analyticsData;

    void Start()
    {
        instance = this;

        if (analyticsData == null)
        {
          analyticsData = GameControl.instance.analyticsData;
          if(analyticsData == null){
            analyticsData = new AnalyticsData();
          }
        }

        // This runs even when the record came from GameControl, so its ids and start time are
        // reset each time Start runs.
        analyticsData.setItStart();
    }

    public static string getRandomKey(int ofLength){
      string toKey = String.Empty;

  		for (int i = 0; i < ofLength; i++)
  		{
  			// Random.Range with int bounds excludes the upper bound, so indexes fall in 0..35; a
  			// length of 0 returns an empty string.
  			toKey += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
  		}

      return toKey;
    }

    public void clearData(){
      analyticsData = new AnalyticsData();
      analyticsData.setItStart();
    }

    public void Send(int wasCompleted){

      Debug.Log("sending data");

      // Cleared first so that values from an earlier send are not listed again before
      // VariableControl adds the current ones.
      analyticsData.variable_values.Clear();
      VariableControl.addVariablesToAnalytics(analyticsData);

      analyticsData.end_time = AnalyticsData.getTimeElapsed();

      analyticsData.was_completed = wasCompleted;

      // delete ":" or else reading file doesn't work
      string makeFileSafe = System.DateTime.UtcNow.ToString().Replace(":", "_").Replace(" ", "_").Replace("/", "_");

      // make Json
      string json = Newtonsoft.Json.JsonConvert.SerializeObject(analyticsData, Newtonsoft.Json.Formatting.Indented);

      //make sure the file at least has SOME author
      string author = GameControl.instance.userName;
      // An empty or null user name falls back to "default" so the file name always has an author
      // part.
      if(author == null || author == String.Empty){
        author = "default";
      }

      // make sure the file at least has SOME project name
      string project = GameControl.instance.projectName;
      project = SaveToPrefs.GetProjectPathTitle(project);

      // make a form to send json data
      WWWForm form = new WWWForm();
      form.AddField("user","ANALYTICS_USER");
      form.AddField("pass","ANALYTICS_PASSWORD");
      form.AddField("json",json.Trim());
  		// e.g. author "default", project "story", session "ab12cd34" gives
  		// default__story__ab12cd34.json.
  		form.AddField("file", author + "__" + project + "__" + analyticsData.session_id + ".json");
      form.AddField("author", author);
      form.AddField("project", project);
      //sends 'files' to php, but is reading as if the text is being given.

      // send the form to the json webhook!
      WWW www = new WWW("https://analytics.example/analytics/json_to_server_post_tree.php",form);
      // The request starts here and DoWWW waits on it, so Send returns before the upload finishes.
      StartCoroutine (DoWWW(www));
    }

    public void SendBugReport(string theReport, string theUser, string emailAddress){
      string makeFileSafe = System.DateTime.UtcNow.ToString().Replace(":", "_").Replace(" ", "_").Replace("/", "_");
        string additionalInfo = string.Empty;
    		// Five random glyphs follow the timestamp so that reports filed within the same second
    		// still get distinct file names.
    		for (int i = 0; i < 5; i++)
    		{
    			additionalInfo += glyphs[UnityEngine.Random.Range(0, glyphs.Length)];
    		}

        WWWForm form = new WWWForm();
        form.AddField("user","ANALYTICS_USER");
        form.AddField("pass","ANALYTICS_PASSWORD");
        form.AddField("json",theReport + "  --  " + theUser + "  --  " + emailAddress + " -- " + TitleScreenControl.getVersionNumber());
  		  form.AddField("file",makeFileSafe + "_" + additionalInfo + ".json");

        WWW www =new WWW("https://analytics.example/analytics/json_to_server_post_bugs.php",form);
        StartCoroutine (DoWWW(www));
    }

    IEnumerator DoWWW(WWW www)
 	    {
        // Yielding a WWW suspends until the request completes; an error is only logged, never
        // retried, and Dispose runs in either case.
        yield return www;
        if(www.error != null) {
           Debug.Log("Web error: " + www.error);
        }
        www.Dispose();
    }
}

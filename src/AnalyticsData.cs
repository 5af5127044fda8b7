/*
 * Holds the serializable record of one play session that gets turned into JSON when it is sent:
 * session identity and environment, the scenes visited with the choices made in each, and variable
 * values. Two static fields are shared by every instance. events_logged numbers choice and
 * variable events in creation order, and starting_time anchors every elapsed-time stamp.
 * setItStart sets starting_time; before it runs, elapsed times count from game start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnalyticsData
{
	public string player_id;
	public string session_id;
	public string start_time;
	public string start_date;
	public string browser;
	public string operating_system;
	public string location;
    public string project_creator;
    public string project_name;
    /// <summary>
    /// Set to 0 by setItStart; when the data is sent it takes whatever int the caller passes to
    /// Send.
    /// </summary>
    public int was_completed;
  // not in book, may be helpful
	public string end_time;
    //For the Prelaunch we only log end time in when we are sending analytics

    public static int events_logged;

    /// <summary>
    /// Time.time at the last setItStart; because it is static, starting a new record resets the
    /// elapsed clock for all instances.
    /// </summary>
    public static float starting_time;

	public List<SceneData> scenes = new List<SceneData>();

  public List<VariableData> variable_values = new List<VariableData>();

	public void AddVariable(VariableData data)
  {
      variable_values.Add(data);
  }

	/// <summary>
	/// Both lists are reassigned here even though the field initializers already create them, so
	/// every instance starts with empty scenes and variables.
	/// </summary>
	public AnalyticsData()
	{
		scenes = new List<SceneData>();
    variable_values = new List<VariableData>();
	}

  public void setItStart(){

    // Each call generates new 8-character keys for both ids, so the player id is not carried over
    // from one record to the next.
    player_id = AnalyticsDataCollector.getRandomKey(8);
    session_id = AnalyticsDataCollector.getRandomKey(8);
    operating_system = SystemInfo.operatingSystem;

    // Both stamps use UTC, formatted for example as 14:05:09.123 and 2019-04-01.
    start_time = getCurrentTime();
    start_date = getCurrentDate();
    browser = "TBA";
    location = "TBA";
    // Reads the GameControl singleton, so that object must exist before a record is started.
    project_creator = GameControl.instance.userName;
    project_name = GameControl.instance.projectName;
    was_completed = 0;
    starting_time = Time.time;

  }

  public static string getCurrentTime(){
    //  Hour_Minute_Second_Millisecond
    return DateTime.UtcNow.ToString("HH:mm:ss.fff");
  }

  public static string getCurrentDate(){
    //Year(2019)_Month(04)_Day(01)
    return DateTime.UtcNow.ToString("yyyy-MM-dd");
  }

  public static string getTimeElapsed(){
    // Elapsed seconds as text; e.g. Time.time 75.5 with starting_time 60 gives "15.5".
    return (Time.time - starting_time) + "";
  }

}


[System.Serializable]
public class SceneData
{
	public string scene_name;

  // not in book YET, may be helpful
	public String start_time;

	public List<ChoiceData> choices_made;
  public List<VariableData> variables_set;

	public void AddChoiceMade(ChoiceData data)
  {
      choices_made.Add(data);
  }

  public void AddVariable(VariableData data)
  {
      variables_set.Add(data);
  }

	public SceneData()
	{
    	scene_name = "none";
   		choices_made = new List<ChoiceData>();
      variables_set = new List<VariableData>();
	}

  public void setIt(){
    // Unlike the session's clock start_time, a scene's start_time is elapsed seconds since
    // setItStart.
    start_time = AnalyticsData.getTimeElapsed();
  }

}

[System.Serializable]
public class ChoiceData
{
  public bool open_response;
	public int current_index; // n

	public int destination_index;

	public string question;
	public string choice_chosen_text;
	public int choice_chosen_int;

	public string start_time;

	public string end_time;

  public int sequence_number;

	/// <summary>
	/// destination_index comes from choiceI, while choicePickedNum becomes choice_chosen_int; the
	/// two ints are easy to swap at call sites.
	/// </summary>
	public ChoiceData(int currI, string q, string c, string st, string et, int choicePickedNum, int choiceI, bool openResponseHuh)
	{

    current_index = currI;

    question = q;
    choice_chosen_text = c;
    choice_chosen_int = choicePickedNum;

    start_time = st;

    end_time = et;

    destination_index = choiceI;

    open_response = openResponseHuh;

    // Choices and variables draw from one shared counter, so their sequence numbers interleave;
    // e.g. after two events this gets 2 and the counter becomes 3.
    sequence_number = AnalyticsData.events_logged;
    AnalyticsData.events_logged++;
  }
}


[System.Serializable]
public class VariableData
{

  public string name;

  public string value;

  // or scene name
  public string node_index;

  public string type;

  // Global vs Scene
  public string kind;

  public string time_set;

  public int sequence_number;

  // for interaction analytics
  public VariableData(string n, string v, string t, string k, int node, string timeStamp)
  {
    name = n;
    value = v;
    type = t;
    kind = k;

    time_set = timeStamp;

    // The node index is stored as text; the other constructor puts the marker "final_value" in
    // this same field.
    node_index = node + "";

    sequence_number = AnalyticsData.events_logged;
    AnalyticsData.events_logged++;
  }

  // for the last pass to pick up variables that were set and did not get a value assigned
  public VariableData(string n, string v, string t, string k, string timeStamp)
  {
    name = n;
    value = v;
    type = t;
    kind = k;
    time_set = timeStamp;

    // This constructor takes no sequence number: sequence_number stays 0 and the shared counter
    // does not advance.
    node_index = "final_value";
  }

}

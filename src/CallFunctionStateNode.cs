/*
 * Runs one operation selected by functionType with the two detail strings, which are parsed
 * through VariableParser on each run: call a custom function, switch an event node on or off, send
 * an HTTP GET or POST, write a text file, open a URL or reload an image. Most kinds are finished
 * as soon as run returns, because done is set before the switch. The two API kinds clear done and
 * hand the request to the waitForAPI coroutine, which sets done when the response arrives. toDict
 * and fromDict save and restore the kind and both details.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class CallFunctionStateNode : StateNode
{ 
    //specific variables
	public FunctionType functionType;

	public string functionDetail; //for call function -- function name // for calling event activation -- event name
	/// <summary>
	/// For GET this is the name of the variable that receives the response body; for POST it is the
	/// form body in "key=value&amp;key=value" form.
	/// </summary>
	public string functionDetail2;

	public int stickerToReturnTo;
	private bool currentlyRunning;

	public ObjectControl objectToCheck; //need this for event node!

    public CallFunctionStateNode() 
    {
        functionDetail = string.Empty;
		functionDetail2 = string.Empty;
		functionType = FunctionType.CustomFunction;
        type = "callfunction";
        name = "Call Function State";
    }

    /// <summary>
    /// stickerToReturnTo, objectToCheck and currentlyRunning are not copied.
    /// </summary>
    public CallFunctionStateNode(CallFunctionStateNode s)
    {
		functionType = s.functionType;
		functionDetail = s.functionDetail;
		functionDetail2 = s.functionDetail2;
        name = s.name;
        next = s.next;
        tru = s.tru;
        index = s.index;
        posX = s.posX;
        posY = s.posY;
        done = s.done;
        type = s.type;
    }

    public override void reset()
    {
    }

    public override string writeForTranscript()
    {
        string retVal = "Call Function: " + functionType.ToString() + ", " + functionDetail + " (" + PrintScript.convertIndex(next) + ")\r\n";
        return retVal;
    }

    public override bool doIContainText(string theText)
    {
        if (SafeContains(functionDetail, theText))
        { return true; }
        if (SafeContains(functionType.ToString(), theText))
        { return true; }
        return false;
    }

    public override string getType()
    {
        return "callfunction";
    }

    public override void replaceObjectName(string origName, string newName)
    {
        if (functionDetail != null)
        {
            // Only "{name." references are rewritten, leaving other text that happens to match the
            // name untouched.
            functionDetail = functionDetail.Replace("{" + origName + ".", "{" + newName + ".");
        }
        if (functionDetail2 != null)
        {
            functionDetail2 = functionDetail2.Replace("{" + origName + ".", "{" + newName + ".");
        }
    }

    public override void replaceVariableName(string origName, string newName)
    {
        if (functionDetail != null)
        {
            functionDetail = functionDetail.Replace(origName, newName);
        }
        if (functionDetail2 != null)
        {
            functionDetail2 = functionDetail2.Replace(origName, newName);
        }
    }

    public override void run(GameObject info)
    {
		if (currentlyRunning)
		{return;}

		currentlyRunning = true;


		currentlyRunning = false;
		// done is set before dispatch so the synchronous kinds count as finished; the API branches
		// turn it back off.
		done = true; // don't want function calls to have to worry about setting this to true themselves

        string detail = VariableParser.parseToString(functionDetail);
        string detail2 = VariableParser.parseToString(functionDetail2);

		if (functionType==FunctionType.CustomFunction)
		{
			ScriptorSceneControl.instance.calledCustomFunction(detail);		
		}else
		if (functionType==FunctionType.ActivateEvent)
		{
			ScriptorSceneControl.instance.setEventNodeActive(detail, true);
			
		}else
		if (functionType==FunctionType.DeactivateEvent)
		{
			ScriptorSceneControl.instance.setEventNodeActive(detail, false);
			
		}else
		if (functionType==FunctionType.CallAPI_GET)
		{
			done = false; // in case this will take time
			currentlyRunning = true;
			Debug.Log("Calling API GET "+detail);
			WWW www = new WWW(detail);
			// The raw functionDetail2, not the parsed detail2, is passed on as the variable name
			// to fill.
			GameControl.instance.StartCoroutine (waitForAPI(www, functionDetail2));
			
		}else
		if (functionType==FunctionType.CallAPI_POST)
		{
			done = false; // in case this will take time
			currentlyRunning = true;
			Debug.Log("Calling API POST "+detail);
			WWWForm form = new WWWForm();
			// Example: "name=Ann&age=7" adds fields name/Ann and age/7; a piece without exactly
			// one '=', such as "a=b=c" or "flag", is skipped.
			string[] fields = detail2.Split('&');
			for (int i = 0; i<fields.Length; i++){
				string[] fieldArray = fields[i].Split('=');
				if (fieldArray.Length == 2){
					form.AddField(fieldArray[0],fieldArray[1]);
					Debug.Log(fieldArray[0]+", "+fieldArray[1]);
				}
			}
			
			WWW www = new WWW(detail, form);
			// A null variable name means the POST response is not stored anywhere.
			GameControl.instance.StartCoroutine (waitForAPI(www, null));
			
		}else
		if (functionType==FunctionType.WriteToTextBox)
		{
			// Both file writing and local-path handling for URLs depend on the PELLANIX_DAY flag;
			// without it WriteToTextBox does nothing.
			if (ScriptorSceneControl.instance.PELLANIX_DAY)
			{
				Debug.Log(detail);
				Debug.Log(detail.Split('\n').Length);
				Debug.Log(detail.Split('\r').Length);
				// Every line ending style is first reduced to "\n" and then expanded, so "a\rb\nc"
				// ends up as "a\r\nb\r\nc".
				detail = detail.Replace("\r\n","\n");
				detail = detail.Replace("\n\r","\n"); 
				detail = detail.Replace("\r","\n");
				detail = detail.Replace("\n","\r\n"); // this should make it so there are only instances of \r\n for the external text boxes
				// The file name includes the node's index, so each node writes to its own file and
				// overwrites it on every run.
				System.IO.File.WriteAllText (Application.dataPath+System.IO.Path.DirectorySeparatorChar+"foromid_" + index + ".txt", detail);
			}
			
		}else
		if (functionType==FunctionType.LinkToURL)
		{
			if (ScriptorSceneControl.instance.PELLANIX_DAY)
			{
				// An existing path is opened as given; anything else is treated as relative to
				// Application.dataPath.
				if ( System.IO.File.Exists(detail))
				{
					Application.OpenURL(detail);
				}else{	
					Application.OpenURL(Application.dataPath+System.IO.Path.DirectorySeparatorChar+detail);
				}
			}else
			{
				Application.OpenURL(detail);
			}
		}else
		if (functionType==FunctionType.ReloadImageFromServer)
		{
			GameControl.instance.resources.myLoadImageControl.reloadImage(detail);
		}



    }

	/// <summary>
	/// Yielding a WWW suspends the coroutine until the request finishes; done and currentlyRunning
	/// are cleared whether or not a body was stored.
	/// </summary>
	IEnumerator waitForAPI(WWW theWWW, string varName)
	{
		yield return theWWW;
		if (theWWW!=null && varName!=null){
			VariableControl.setExistingVarFromString(varName, theWWW.text);
			Debug.Log(theWWW.text);
		}
		currentlyRunning = false;
		done = true;
	}
    public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
    {
		dict.Add("functionType", functionType.ToString());
        dict.Add("functionDetail", functionDetail);
        dict.Add("functionDetail2", functionDetail2);
        
        return base.toDict(dict);
    }
    /// <summary>
    /// Fields are reset first so keys missing from dict do not leave old values; an unknown
    /// functionType name makes Enum.Parse throw.
    /// </summary>
    public override void fromDict(Dictionary<string, string> dict)
    {
		functionType = FunctionType.CustomFunction;
        functionDetail = string.Empty;
        functionDetail2 = string.Empty;
        if (dict.ContainsKey("functionType"))
        {
            functionType = (FunctionType)System.Enum.Parse(typeof(FunctionType), dict["functionType"]);
        }        
        if (dict.ContainsKey("functionDetail"))
        {
            functionDetail = dict["functionDetail"];
        }
        if (dict.ContainsKey("functionDetail2"))
        {
            functionDetail2 = dict["functionDetail2"];
         }
        base.fromDict(dict);
    }
}

/*
 * Makes a named scene object carry out one action, such as moving, resizing, rotating, recolouring
 * or typing text, as a step in a graph of state nodes. The action's settings live in pDict as
 * unparsed strings keyed by the action's variable names, and they are only evaluated through
 * VariableParser when the node runs. setUpParameterDictionary must have built pDict from
 * actionName before run, because runCore reads the keys directly. run also drives the shared
 * DialogBox, while runParallel only updates the node's own done and running flags. toDict and
 * fromDict save settings under "action_"-prefixed keys and read them back, turning three older
 * action names into current ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class ActionStateNode : StateNode { 
    //specific variables
    public string actionTarget; //object name that does the action
    public string actionName; //action to be performed
    public ObjectControl.Actions actionEnum;
    /// <summary>
    /// Parameter name to unparsed expression text; entries are only added by
    /// setUpParameterDictionary, so setParameter cannot create new keys.
    /// </summary>
    public Dictionary<string,string> pDict;
    /// <summary>
    /// Set while an action is in progress; run and runParallel return at once while it is true.
    /// </summary>
    public bool running;


    public ActionStateNode() 
    {
        actionName = string.Empty;
        type = "action";
    }

    public ActionStateNode(string obj, string name)
    {
        actionTarget = obj;
        actionName = name;
        type = "action";
        this.name = "Action Sticker";      
    }

    /// <summary>
    /// Used by Json.NET; pDict and actionEnum are not set here, so setUpParameterDictionary still
    /// has to run before the node is executed.
    /// </summary>
    [JsonConstructor] public ActionStateNode(string actionTarget, string actionName, int next, bool els, int index, 
                               float posX, float posY, List<int> choices, bool done, string type, string name) 
                                :base(name, next, els, index, posX, posY, choices, done, type) {
        this.actionTarget = actionTarget;
        this.actionName = actionName;  
    }

	/// <summary>
	/// Returns an empty string both when pDict has not been built and when the name is unknown, so
	/// callers cannot tell those cases apart.
	/// </summary>
	public string getParameter(string withName){
		if( pDict!=null && pDict.ContainsKey(withName) ){
			return pDict[withName];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Builds the dictionary on first use from the current actionName; names that the action does
	/// not define are silently ignored.
	/// </summary>
	public void setParameter(string withName, string withValue){
		if( pDict==null ){
			setUpParameterDictionary();
		}
		if( pDict.ContainsKey(withName) ){
			pDict[withName]=withValue;
		}
	}

    /// <summary>
    /// Syncs pDict with the variable list of the current action: entries the action no longer has
    /// are dropped, entries it still has keep their values, and missing ones get the variable's
    /// initial value. Example: switching from MoveTo to RotateTo keeps "time" and "easing", removes
    /// "x-position" and "y-position", and adds "angle".
    /// </summary>
    public void setUpParameterDictionary()
    {
        // actionEnum is cached here and nowhere else in this class, so runCore and run only see a
        // changed actionName after this method is called again.
        actionEnum = ObjectControl.actionNameToEnum(actionName);

        //now we fill up the parameter list
        List<VariableAtom> action_variables = ObjectControl.getActionVariables(actionEnum);
        if (pDict == null)
        {
            pDict = new Dictionary<string, string>();
        }

        //if we already have parameters, we want to preserve them if we can
        //we will remove stray parameters
        List<string> toRemove = new List<string>();
        foreach (KeyValuePair<string, string> kvp in pDict)
        {
            bool foundTheOne = false;
            for (int i = 0; i < action_variables.Count; i++)
            {
                if (kvp.Key == action_variables[i].name)
                { 
                    foundTheOne = true;
                }
            }

            if (!foundTheOne)
            {
                toRemove.Add(kvp.Key);
            }
        }
        for (int i = 0; i < toRemove.Count; i++)
        {
            pDict.Remove(toRemove[i]);
        }

        //then we go through the variables and add the new ones
        for (int i = 0; i < action_variables.Count; i++)
        {
            if (!pDict.ContainsKey(action_variables[i].name))
            {
                pDict.Add(action_variables[i].name, action_variables[i].writeValueInitial());
            }
        }
    }

	public void listActionParameters(){
		foreach( KeyValuePair<string, string> pair in pDict  )
			{
				Debug.Log(pair.Key+", "+pair.Value);
			}
	}

    /// <summary>
    /// Clears both flags so the node can be run again; pDict values are kept.
    /// </summary>
    public override void reset()
    {
        done = false;
        running = false;
    }

    public override string getType()
    {
        return "action";
    }
    public override string writeForTranscript()
    {
        string retVal = "Action\r\n";
        return retVal;
    }

    /// <summary>
    /// Checks the target, the action name and every parameter value, but not parameter names.
    /// </summary>
    public override bool doIContainText(string theText)
    {
        if (SafeContains(actionTarget, theText))
        { return true; }
        if (SafeContains(actionName, theText))
        { return true; }
        if (pDict != null)
        {
            foreach (KeyValuePair<string, string> pair in pDict)
            { 
                if (SafeContains(pair.Value, theText))
                { return true; }
            }
        }
        return false;
    }

    /// <summary>
    /// Only the "{name." prefix inside values is rewritten, so "{Box.posx}" becomes "{Crate.posx}"
    /// while a bare "Box" in a value is left alone. Keys are copied to a list first so values are
    /// reassigned outside the enumeration of pDict.
    /// </summary>
    public override void replaceObjectName(string origName, string newName)
    {
        if (actionTarget == origName)
        { actionTarget = newName; }
        if (pDict != null)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, string> pair in pDict)
            {
                keys.Add(pair.Key);
            }
            Debug.Log(actionTarget);
            foreach (string key in keys)
            {
                if (pDict[key] != null)
                {
                    pDict[key] = pDict[key].Replace("{" + origName + ".", "{" + newName + ".");
                }
            }
        }
    }

    /// <summary>
    /// A plain substring replace on every value, so renaming "score" to "pts" also changes
    /// "highscore" to "highpts".
    /// </summary>
    public override void replaceVariableName(string origName, string newName)
    {
        if (pDict != null)
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, string> pair in pDict)
            {
                keys.Add(pair.Key);
            }
            foreach (string key in keys)
            {
                if (pDict[key] != null)
                {
                    pDict[key] = pDict[key].Replace(origName, newName);
                }
            }
        }
    }

    /// <summary>
    /// The DialogBox under the object named "SceneCanvas" is located on every call; its next button
    /// is disabled and its text cleared before the action starts, so each mode below decides how
    /// the story continues.
    /// </summary>
    public override void run(GameObject actionOwner)
    {
        if (running)
        {return;}

		DialogBox theBox = GameObject.Find("SceneCanvas").GetComponentInChildren<DialogBox>();
		theBox.DisableNextButton();
		theBox.ClearDialog();

        done = false;
        running = true;
        runCore(actionOwner);
        
        
   		if( advanceMode==AdvanceMode.Instantly){
            done = true;
            running = false;
   		}else
        if (advanceMode == AdvanceMode.WhenCompleted)
        {
            // With no owner or no action, nothing will ever report completion, so the node
            // finishes at once; otherwise done stays false here and completion is left to whatever
            // receives the node passed into ObjectControl.
            if ((actionOwner == null) || (actionEnum == ObjectControl.Actions.None))
            { done = true;
            running = false;
            }
        }
        else if (advanceMode == AdvanceMode.AfterTime)
        {
            // done is not set in this mode; the DialogBox is asked to advance after the parsed
            // advanceTime.
            theBox.invokeNextWithTime(VariableParser.parseToFloat(advanceTime));
        }
        else if (advanceMode == AdvanceMode.OnClick)
        {

            theBox.EnableNextButton();
        }
    }

    /// <summary>
    /// Each branch reads its parameters with the indexer, so a pDict not built for the current
    /// actionEnum throws KeyNotFoundException. Nothing happens when actionOwner is null.
    /// </summary>
    private void runCore(GameObject actionOwner)
    {
        if (actionOwner != null)
        {
            ObjectControl oc = actionOwner.GetComponent<ObjectControl>();
            if (actionEnum == ObjectControl.Actions.MoveTo)
            {
                oc.moveTo(VariableParser.parseToFloat(pDict["x-position"]), VariableParser.parseToFloat(pDict["y-position"]), VariableParser.parseToFloat(pDict["time"]), VariableParser.parseToString(pDict["easing"]), this);
            }
			if (actionEnum == ObjectControl.Actions.MoveBy)
			{
				// Relative move turned into an absolute one: with localPosition.x 100 and an
				// "x-difference" of 20, moveTo receives 120.
				oc.moveTo(oc.transform.localPosition.x+VariableParser.parseToFloat(pDict["x-difference"]), oc.transform.localPosition.y+VariableParser.parseToFloat(pDict["y-difference"]), VariableParser.parseToFloat(pDict["time"]), VariableParser.parseToString(pDict["easing"]), this);
			}
            if (actionEnum == ObjectControl.Actions.ChangeSize)
            {
                oc.changeSize(VariableParser.parseToFloat(pDict["width"]),VariableParser.parseToFloat(pDict["height"]), VariableParser.parseToFloat(pDict["time"]), VariableParser.parseToString(pDict["easing"]), this);
            }
			if (actionEnum == ObjectControl.Actions.ChangeScaleBy)
			{
				oc.changeScaleBy(VariableParser.parseToFloat(pDict["widthchange"]),VariableParser.parseToFloat(pDict["heightchange"]), VariableParser.parseToFloat(pDict["time"]), VariableParser.parseToString(pDict["easing"]), this);
			}
			if (actionEnum == ObjectControl.Actions.RotateTo)
			{
				oc.rotateTo(VariableParser.parseToFloat(pDict["angle"]), VariableParser.parseToFloat(pDict["time"]), VariableParser.parseToString(pDict["easing"]), this);
            }
			if (actionEnum == ObjectControl.Actions.RotateBy)
			{
				// Adds "angle" to the current z Euler angle, so a node at 90 with angle 45 rotates
				// to 135.
				oc.rotateTo(oc.transform.localRotation.eulerAngles.z+VariableParser.parseToFloat(pDict["angle"]), VariableParser.parseToFloat(pDict["time"]), VariableParser.parseToString(pDict["easing"]), this);
			}
			if (actionEnum == ObjectControl.Actions.ChangeImage)
			{
				oc.changeImage(VariableParser.parseToString(pDict["image-name"]), this);
			}
			if (actionEnum == ObjectControl.Actions.Visibility)
			{
				oc.changeVisibility(VariableParser.parseToBool(pDict["hidden"]), this);
			}
			if (actionEnum == ObjectControl.Actions.ZOrder)
			{
				oc.changeZOrder(VariableParser.parseToString(pDict["z-order"]), this);
			}
			if (actionEnum == ObjectControl.Actions.Flip)
			{
                oc.flip(VariableParser.parseToBool(pDict["horizontal"]), VariableParser.parseToBool(pDict["vertical"]), this);
			}
			if (actionEnum == ObjectControl.Actions.ChangeParent)
			{
				oc.changeParent(VariableParser.parseToString(pDict["parent-name"]), this);
			}
			if (actionEnum == ObjectControl.Actions.TypeText)
			{
				oc.typeText(VariableParser.parseToString(pDict["text"]), VariableParser.parseToFloat(pDict["type-speed"]), this);
			}
			if (actionEnum == ObjectControl.Actions.ChangeFont)
			{
				oc.changeFont(VariableParser.parseToInt(pDict["font-size"]), this);
			}
			if (actionEnum == ObjectControl.Actions.ChangeColor)
			{
				oc.changeColor(VariableParser.parseToString(pDict["color"]), this);
			}
            if (actionEnum == ObjectControl.Actions.ChangeTextColor)
            {
                oc.changeTextColor(VariableParser.parseToString(pDict["text-color"]), this);
            }
            if (actionEnum == ObjectControl.Actions.ChangeValue)
            {
                oc.changeValue(VariableParser.parseToFloat(pDict["value"]), VariableParser.parseToFloat(pDict["time"]), VariableParser.parseToString(pDict["easing"]), this);
            }
        }
    }

    /// <summary>
    /// Same start and completion rules as run, without touching the DialogBox.
    /// </summary>
    public override void runParallel(GameObject actionOwner)
    {
        if (running)
        { return; }
        
        done = false;
        running = true;
        runCore(actionOwner);


        if (advanceMode == AdvanceMode.Instantly)
        {
            completedMe();
        }
        else
            if (advanceMode == AdvanceMode.WhenCompleted)
            {
                if ((actionOwner == null) || (actionEnum == ObjectControl.Actions.None))
                {
                    completedMe();
                }
            }
            else if (advanceMode == AdvanceMode.AfterTime)
            {
                // The coroutine is started on GameControl.instance, since this node is not a
                // MonoBehaviour and cannot run coroutines itself.
                GameControl.instance.StartCoroutine(completedMeWait(VariableParser.parseToFloat(advanceTime)));
            }
            else if (advanceMode == AdvanceMode.OnClick)
            {
                // In parallel there is no next button to wait for, so click mode completes at
                // once.
                completedMe();
            }
    }

    IEnumerator completedMeWait(float timeToWait)
    { 
        yield return new WaitForSeconds(timeToWait);
        completedMe();
    }

    private void completedMe()
    {
        done = true;
        running = false;
    }


    /// <summary>
    /// Parameters are written as "action_" plus the name, e.g. "time" becomes "action_time";
    /// dict.Add throws if a key is already present.
    /// </summary>
    public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
    {
        dict.Add("actionTarget", actionTarget);
        dict.Add("actionName", actionName);
        if (pDict != null)
        {
            foreach (KeyValuePair<string, string> pair in pDict)
            {
                dict.Add("action_" + pair.Key, pair.Value);
            }
        }
        return base.toDict(dict);
    }
    public override void fromDict(Dictionary<string, string> dict)
    {
        // A missing "pList" gives an empty string, and Split on it yields one empty entry, so
        // parameterList[0] always exists.
        string pList = string.Empty;
        if (dict.ContainsKey("pList"))
        { pList = dict["pList"]; }
        List<string> parameterList = new List<string>();
        string[] parameterSplit = pList.Split(',');
        foreach (string parameter in parameterSplit)
        {
            parameterList.Add(parameter);
        }
        if (dict.ContainsKey("actionTarget"))
        {
            actionTarget = dict["actionTarget"];
        }
        if (dict.ContainsKey("actionName"))
        {
            actionName = dict["actionName"];
        }
        //legacy scripts --- changing stickers
        if (actionName == "Toggle Visibility")
        {
            actionName = "Visibility";
            setUpParameterDictionary();
            setParameter("hidden", "false"); //was never changed, so it actually will just become visible...
            //old version toggled, which means it started off in a hidden state
        }
        else if (actionName == "Move Forward")
        {
            actionName = "MoveTo";
            setUpParameterDictionary();
            if (parameterList[0] != string.Empty)
            {
                float width = 0;
                float.TryParse(parameterList[0], out width);
				// x-position becomes the first pList entry multiplied by this factor; time becomes
				// an expression on the target's posx, so it is evaluated each time the node runs.
				width*=50.943394f;
				setParameter("x-position",width+string.Empty);
				setParameter("y-position","{"+actionTarget+".posy}");
				setParameter("time","({"+actionTarget+".posx}-"+parameterList[0]+")/150");
            }

        }
        else if (actionName == "Turn Around")
        {
            actionName = "Flip";
            setUpParameterDictionary();
            setParameter("horizontal","true");
            setParameter("vertical","false");
        }
        else
        {
            // Only keys longer than seven characters that start with "action_" are used, so
            // "action_angle" sets "angle" and a key of exactly "action_" is skipped.
            foreach (KeyValuePair<string, string> pair in dict)
            {
                if (pair.Key.Length > 7)
                {
                    if (pair.Key.Substring(0, 7) == "action_")
                    {
                        setParameter(pair.Key.Substring(7, pair.Key.Length - 7), pair.Value);
                    }
                }
            }
        }
        base.fromDict(dict);
    }
}

/*
 * Stores the name of a custom function and a takesFocus flag for a node in the state graph;
 * running the node only marks it done. toDict and fromDict save and restore both fields.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class CustomFunctionStateNode : StateNode
{ 
    //specific variables
    public string functionName;
	public bool takesFocus;
	public int stickerToReturnTo;
	public ObjectControl objectToCheck; //need this for event node!



    public CustomFunctionStateNode() 
    {
        functionName = string.Empty;
		takesFocus = true;
        type = "customfunction";
        name = "Custom Function State";
    }

    /// <summary>
    /// stickerToReturnTo and objectToCheck are not copied.
    /// </summary>
    public CustomFunctionStateNode(CustomFunctionStateNode s)
    {
		takesFocus = s.takesFocus;
		functionName = s.functionName;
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
        string retVal = "Custom Function: " + functionName + ",  (" + PrintScript.convertIndex(next) + ")\r\n";
        return retVal;
    }

    public override bool doIContainText(string theText)
    {
        if (SafeContains(functionName, theText))
        { return true; }
        return false;
    }

    public override string getType()
    {
        return "customfunction";
    }

    public override void replaceObjectName(string origName, string newName)
    {
        if (functionName != null)
        {
            // Only "{name." references are rewritten, so plain text matching the object name is
            // left as is.
            functionName = functionName.Replace("{" + origName + ".", "{" + newName + ".");
        }
    }

    public override void replaceVariableName(string origName, string newName)
    {
        if (functionName != null)
        {
            functionName = functionName.Replace(origName, newName);
        }
    }

    public override void run(GameObject info)
    {
        done = true;
    }
    public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
    {

        dict.Add("functionName", functionName);
        dict.Add("takesFocus", takesFocus.ToString());
        
        return base.toDict(dict);
    }
    public override void fromDict(Dictionary<string, string> dict)
    {
        functionName = string.Empty;
        takesFocus = true;
        if (dict.ContainsKey("functionName"))
        {
            functionName = dict["functionName"];
        }
        if (dict.ContainsKey("takesFocus"))
        {
            // Absent keeps true; a present value that does not parse sets takesFocus to false.
            bool.TryParse(dict["takesFocus"], out takesFocus);
        }
        base.fromDict(dict);
    }
}

/*
 * Shows one line of dialogue spoken by an owner object through the DialogBox on the GameObject
 * passed to run. The displayed flag keeps the line from being shown again on later calls, and
 * reset clears it and done so the node can play again. run never sets done itself. toDict and
 * fromDict save and restore content, owner and speaking.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable] public class DialogStateNode : StateNode { 
    //specific variables
    public string content;
    bool setChoices;
    public string owner;
    public bool speaking;

    public bool displayed;

    public DialogStateNode() 
    {
        content = string.Empty;
        type = "dialogue";
        displayed = false;
        setChoices = false;
        speaking = true;
        name = "Dialogue State";
    }

    /// <summary>
    /// Used by Json.NET; the base receives the shared fields and the display flags start cleared.
    /// </summary>
    [JsonConstructor] public DialogStateNode(string name, string content, string owner, bool speaking, int next, bool els, int index, 
                               float posX, float posY, List<int> choices, bool done, string type) 
                                :base(name, next, els, index, posX, posY, choices, done, type) {
        this.content = content;
        this.speaking = speaking;
        this.owner = owner;
        displayed = false;
        setChoices = false;
    }

    /// <summary>
    /// Does not assign type or name here.
    /// </summary>
    public DialogStateNode(string content, string owner)
    {
        this.content = content;
        this.owner = owner;
        displayed = false;
        speaking = true;
    }

    public DialogStateNode(DialogStateNode s)
    {
        content = s.content;
        setChoices = s.setChoices;
        owner = s.owner;
        speaking = s.speaking;
        displayed = s.displayed;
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
        displayed = false;
        done = false;
    }

    /// <summary>
    /// Equal only when both content and next match; owner and speaking are ignored.
    /// </summary>
    public bool isTheSameContent(DialogStateNode dsn)
    { 
        if (dsn.content==content)
        {
            return dsn.next==next;
        }
        return false;
    }

    public override string writeForTranscript()
    {
        string retVal = owner+": "+content+" (" + PrintScript.convertIndex(next) + ")\r\n";
        return retVal;
    }

    public override bool doIContainText(string theText)
    {
        if (SafeContains(owner, theText))
        { return true; }
        if (SafeContains(content, theText))
        { return true; }
        return false;
    }

    public override string getType()
    {
        return "dialogue";
    }

    public override void replaceObjectName(string origName, string newName)
    {
        if (owner == origName)
        { owner = newName; }
        // Only "{name." references inside content change, e.g. "{Box.label}" becomes
        // "{Crate.label}".
        content = content.Replace("{" + origName + ".", "{" + newName + ".");
    }

    public override void replaceVariableName(string origName, string newName)
    {
        if (content != null)
        {
            content = content.Replace(origName, newName);
        }
    }

    /// <summary>
    /// The owner is looked up by name on every first display, and content is parsed through
    /// VariableParser at that moment, so variable values are read when the line appears.
    /// </summary>
    public override void run(GameObject info)
    {
        DialogBox dB = info.GetComponent<DialogBox>();
        if (!displayed)
        {
            GameObject owningObject = SceneSaveLoadInstance.instance.findGameObject(owner);
            dB.ShowDialog(owningObject, VariableParser.parseToString(content), speaking);
            displayed = true;
        }

    }
    public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
    {
        dict.Add("content", content);
        dict.Add("owner", owner);
        dict.Add("speaking", speaking.ToString());
        return base.toDict(dict);
    }
    public override void fromDict(Dictionary<string, string> dict)
    {
        content = string.Empty;
        owner = string.Empty;
        if (dict.ContainsKey("content"))
        {
            content = dict["content"];
        }
        if (dict.ContainsKey("owner"))
        {
            owner = dict["owner"];
        }
        bool sp = true;
        if (dict.ContainsKey("speaking"))
        {
            // Absent keeps true; a present value that does not parse sets speaking to false,
            // because TryParse writes false on failure.
            bool.TryParse(dict["speaking"], out sp);
        }
        speaking = sp;
        base.fromDict(dict);
    }
}

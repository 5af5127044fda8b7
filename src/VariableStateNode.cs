/*
 * A script node that sets a variable. Running it strips whitespace and braces from owner, assigns
 * newValue through VariableControl, logs the change for analytics and marks the node done. The
 * rename methods and toDict put owner into braced form. toDict and fromDict carry these fields
 * through a string dictionary on top of the base node's fields, and text search and the transcript
 * line read owner and newValue.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

[Serializable]
public class VariableStateNode : StateNode
{
    public string displayName;
    public string owner;
    public string newValue;
    public bool fromVariable;
    public bool get;

    public VariableStateNode() : base()
    {
        this.type = "variable";
        this.get = true;
        this.name = "Variable Sticker";
    }

    /// <summary>
    /// Json.NET uses this constructor when deserializing, matching parameters to JSON property
    /// names; the base fields go to StateNode's constructor.
    /// </summary>
    [Newtonsoft.Json.JsonConstructor]
    public VariableStateNode(string displayName, string owner, string newValue, bool fromVariable, bool get, 
        //Baseclass
        string name, int next, bool els, int index, float posX, float posY, List<int> choices, bool done,
        string type) : base(name, next, els, index, posX, posY, choices, done, type)
    {
        this.displayName = displayName;
        this.owner = owner;
        this.newValue = newValue;
        this.fromVariable = fromVariable;
        this.get = get;
    }

    /// <summary>
    /// Copies only this class's fields; the base fields keep whatever StateNode's parameterless
    /// constructor gives them.
    /// </summary>
    public VariableStateNode(VariableStateNode original)
    {
        this.displayName = original.displayName;
        this.owner = original.owner;
        this.newValue = original.newValue;
        this.fromVariable = original.fromVariable;
        this.get = original.get;
    }

    public override void run(GameObject nullObject)
    {
        string newVar = VariableParser.StripWhiteSpace(owner);
        // The two replacements drop every brace, so "{score}" becomes the plain name "score".
        newVar = Regex.Replace(newVar, "{", string.Empty);
        newVar = Regex.Replace(newVar, "}", string.Empty);
        VariableControl.setExistingVarFromString(newVar, newValue);
        VariableControl.addVariableToAnalytics(newVar, this.index);
        this.done = true;
    }

    //Used for personal transcript
    public override string writeForTranscript()
    {
        // Example: owner "{score}" and newValue "5" give "SET VARIABLE: {score} to 5 (", then the
        // converted next index, then ")" and CRLF.
        string myChoice = "SET VARIABLE: " + owner + " to " + newValue + " (" + PrintScript.convertIndex(next) + ")\r\n";
        return myChoice;
    }

    /// <summary>
    /// True when owner or newValue contains the text, as judged by SafeContains.
    /// </summary>
    public override bool doIContainText(string theText)
    {
        if(SafeContains(owner,theText))
        {
            return true;
        }
        if (SafeContains(newValue, theText))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only braced names followed by "." are renamed, so members of the object change while an
    /// unrelated name that merely starts or ends the same way does not. For example, "door" to "gate" turns
    /// "{door.open}" into "{gate.open}". Braces are added to owner only when it has at least two
    /// characters.
    /// </summary>
    public override void replaceObjectName(string origName, string newName)
    {
        if (this.owner != null)
        {
            if (this.owner.Length >= 2)
            {
                if (owner[0] != '{')
                {
                    this.owner = this.owner.Insert(0, "{");
                }
                if (owner[owner.Length - 1] != '}')
                {
                    this.owner = this.owner.Insert(owner.Length, "}");
                }
            }
           
            // string.Replace is ordinal and case-sensitive, so renaming "door" leaves
            // "{Door.open}" unchanged.
            this.owner = this.owner.Replace("{" + origName + ".", "{" + newName + ".");
        }
        if (this.newValue != null)
        {
            this.newValue = this.newValue.Replace("{" + origName + ".", "{" + newName + ".");
        }
    }
    /// <summary>
    /// Replaces origName wherever it occurs, exactly as given. With "{hp}" to "{health}", owner
    /// "hp" is braced to "{hp}" and becomes "{health}". A one-character owner such as "x" gets no
    /// braces and so does not match "{x}".
    /// </summary>
    public override void replaceVariableName(string origName, string newName)
    {
        if (this.owner != null)
        {
            if (this.owner.Length >= 2)
            {
                if (owner[0] != '{')
                {
                    this.owner = this.owner.Insert(0, "{");
                }
                if (owner[owner.Length - 1] != '}')
                {
                    this.owner = this.owner.Insert(owner.Length, "}");
                }
            }

            this.owner = this.owner.Replace(origName, newName);
        }
        if (this.newValue != null)
        {
            this.newValue = this.newValue.Replace(origName, newName);
        }
    }

    private string[] getSegments(string var)
    {
        string[] segments = var.Split(new char[] { ':' });
        return segments;
    }

    /// <summary>
    /// Example: owner "{hp}", displayName "HP" and index 3 give "{hp}:HP$3$".
    /// </summary>
    public string Equation()
    {
        string stringee = this.owner + ":" + this.displayName + "$" + this.index + "$";
        return stringee;
    }

    /// <summary>
    /// dict.Add throws if a key is already present, so the dictionary passed in must not already
    /// hold these keys; the base fields are added last, and the base result is returned.
    /// </summary>
    public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
    {
        dict.Add("displayName", this.displayName);
        // This also rewrites the live field: null becomes "", "h" becomes "{h}", "{hp" becomes
        // "{hp}", and an empty owner stays empty.
        if (owner == null)
            owner = string.Empty;
        if (owner.Length > 0 && owner[0] != '{')
        {
            owner = '{' + owner;
        }
        if (owner.Length > 0 && owner[owner.Length - 1] != '}')
        {
            owner = owner + '}';
        }

        dict.Add("owner", this.owner);

        dict.Add("newValue", this.newValue);

        // Booleans become "True" or "False", text that bool.Parse reads back in fromDict.
        dict.Add("fromVariable", this.fromVariable + string.Empty);

        dict.Add("get", this.get + string.Empty);

        return base.toDict(dict);
    }

    /// <summary>
    /// Each field is reset first, so a missing key gives an empty string or false rather than an
    /// old value. bool.Parse throws FormatException on any text other than true or false, in any
    /// letter case.
    /// </summary>
    public override void fromDict(Dictionary<string, string> dict)
    {
        this.displayName = string.Empty;
        this.owner = string.Empty;
        this.newValue = string.Empty;
        this.fromVariable = false;
        this.get = false;
        if (dict.ContainsKey("displayName"))
        {
            displayName = dict["displayName"];
        }
        if (dict.ContainsKey("owner"))
        {
            this.owner = dict["owner"];
        }
        if (dict.ContainsKey("newValue"))
        {
            this.newValue = dict["newValue"];
        }
        if (dict.ContainsKey("fromVariable"))
        {
            this.fromVariable = bool.Parse(dict["fromVariable"]);
        }
        if (dict.ContainsKey("get"))
        {
            this.get = bool.Parse(dict["get"]);
        }

        base.fromDict(dict);
    }
}

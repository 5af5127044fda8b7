/*
 * IndexAndContent describes one option of a choice: the node it leads to, its label, an owner, a
 * condition and whether it can be picked once only. ChoiceStateNode holds a prompt plus a list of
 * these, or, when choiceType is "open_response", a variable that receives typed input. run only
 * shows the prompt through the DialogBox, once per display cycle; the options themselves are not
 * shown in this file. toDict packs every option into a single string with "~~" between fields and
 * "~-~" after each option, and fromDict reads that layout or an older comma and colon layout.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

public class IndexAndContent
{
    /// <summary>
    /// Node the option leads to; -1 means none is set.
    /// </summary>
    public int index;
    public string content;
    public bool once;
    bool picked;
    public string conditional;
    public string owner;

    public IndexAndContent()
    {
        index = -1;
        content = string.Empty;
        once = false;
        picked = false;
        owner = "none";
        conditional = "true";
    }

    public void SetAsPicked()
    {
        picked = true;
    }

    /// <summary>
    /// True only for an option marked once that has already been picked; options without once never
    /// report picked.
    /// </summary>
    public bool Picked()
    {
        return picked && once;
    }
}

public class ChoiceStateNode : StateNode
{
    //specific variables
    public string content;
    public string choiceType;
    public string variableToChange;
    public List<IndexAndContent> choices;

    public bool inputMultiline;

	public string smallGapString = "~~";
	public string largeGapString = "~-~";
    //info to run
    public bool speaking;
    public string owner;

    public bool displayed;

	public string openResponseButton;
	public string openResponseTextObject;

	public bool prompted; // this just means that there is something in content

    public ChoiceStateNode()
    {
        content = string.Empty;
        type = "choice";
        choices = new List<IndexAndContent>();
        choices.Add(new IndexAndContent());
        choices.Add(new IndexAndContent());
        // Starts with two empty options and the first entry of
        // StickerControl_Choice.choiceOptions_json as the type.
        choiceType = StickerControl_Choice.choiceOptions_json[0];
        owner = string.Empty;
        speaking = false;
        displayed = false;
        inputMultiline = false;
		openResponseButton = string.Empty;
		openResponseTextObject = string.Empty;
		prompted = false;
    }

    public ChoiceStateNode(ChoiceStateNode s)
    {
        content = s.content;
        owner = s.owner;
        speaking = s.speaking;
        // The list is new but holds the same IndexAndContent objects, so editing an option through
        // the copy also changes the original.
        choices = new List<IndexAndContent>(s.choices);
        next = s.next;
        tru = s.tru;
        index = s.index;
        posX = s.posX;
        posY = s.posY;
        done = s.done;
        type = s.type;
        inputMultiline = s.inputMultiline;
        choiceType = s.choiceType;
        variableToChange = s.variableToChange;
		openResponseButton = s.openResponseButton;
		openResponseTextObject = s.openResponseTextObject;
		prompted = s.prompted;
    }

    public override string getType()
    {
        return "choice";
    }
    public override string writeForTranscript()
    {
        if (choiceType == "open_response")
        { return "OPEN RESPONSE <" + variableToChange + "> (" + PrintScript.convertIndex(next) + ")\r\n"; }
        else
        {
            string retVal = string.Empty;
            if (owner != string.Empty && content != string.Empty)
            {
                retVal += owner + ": " + content;
            }
            else
                if (content != string.Empty)
                {
                    retVal += content;
                }
            for (int i = 0; i < choices.Count; i++)
            {
                retVal += " <" + choices[i].content + ">(" + PrintScript.convertIndex(choices[i].index) + "); ";
            }
            retVal += "\r\n";
            return retVal;
        }
    }
    public override bool doIContainText(string theText)
    {
        if (choiceType == "open_response")
        {
            if (SafeContains(variableToChange, theText)) { return true; }
        }
        if (SafeContains(owner, theText))
        { return true; }
        if (SafeContains(content, theText))
        { return true; }
        for (int i = 0; i < choices.Count; i++)
        {
            if (SafeContains(choices[i].content, theText))
            { return true; }
        }
        return false;
    }
    /// <summary>
    /// One entry per option in list order, including -1 for options with no target.
    /// </summary>
    public override int[] nodesTo()
    {
        int[] retVal = new int[choices.Count];
        for (int i = 0; i < choices.Count; i++)
        {
            retVal[i] = choices[i].index;
        }
        return retVal;
    }

    public override void replaceObjectName(string origName, string newName)
    {
        if (owner == origName)
        { owner = newName; }
        if (openResponseTextObject!=null && openResponseTextObject == origName)
        {openResponseTextObject = newName;}
        if (openResponseButton!=null && openResponseButton == origName)
        {openResponseButton = newName;}
        content = content.Replace("{" + origName + ".", "{" + newName + ".");
        if (variableToChange != null)
        {
            variableToChange = variableToChange.Replace("{" + origName + ".", "{" + newName + ".");
        }
        for (int i = 0; i < choices.Count; i++)
        {
            choices[i].content = choices[i].content.Replace("{" + origName + ".", "{" + newName + ".");
            if (choices[i].owner == origName)
            { choices[i].owner = newName; }
        }
    }

    public override void replaceVariableName(string origName, string newName)
    {
        if (content != null)
        {
            content = content.Replace(origName, newName);
        }
        if (variableToChange != null)
        {
            variableToChange = variableToChange.Replace(origName, newName);
        }
        for (int i = 0; i < choices.Count; i++)
        {
            choices[i].content = choices[i].content.Replace(origName, newName);
        }
    }

    /// <summary>
    /// info must carry a DialogBox. When prompted is false an empty dialog is shown instead of
    /// content; displayed stops the prompt being shown again on later calls.
    /// </summary>
    public override void run(GameObject info)
    {
        DialogBox dB = info.GetComponent<DialogBox>();
        if (!displayed)
        {
            GameObject owningObject = SceneSaveLoadInstance.instance.findGameObject(owner);
            if (prompted)
            {
                dB.ShowDialog(owningObject, VariableParser.parseToString(content), speaking);
            }
            else
            {
                dB.ShowDialog(null, string.Empty, speaking);
            }
            displayed = true;
        }
        
    }
    public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
    {
        dict.Add("choiceType", choiceType);
        dict.Add("content", content);
        dict.Add("owner", owner);
        dict.Add("speaking", speaking.ToString());
		dict.Add("prompted",prompted.ToString());
        string choicestring = string.Empty;
        foreach (IndexAndContent c in choices)
        {
            string contentToWrite = c.content;
            // Both delimiters are stripped from option text so that a label cannot split the saved
            // string; owner and conditional are written unchanged.
            contentToWrite = System.Text.RegularExpressions.Regex.Replace(contentToWrite, smallGapString, string.Empty);
            contentToWrite = System.Text.RegularExpressions.Regex.Replace(contentToWrite, largeGapString, string.Empty);
            // Example: index 4, label "Go", once false, owner "none", condition "true" gives
            // "4~~Go~~False~~none~~true~-~". The trailing "~-~" leaves an empty last piece when
            // loading, which fromDict skips.
            choicestring += c.index + smallGapString + contentToWrite+
			                smallGapString + c.once + smallGapString + c.owner +smallGapString + c.conditional + largeGapString;
        }
        dict.Add("choices", choicestring);
        dict.Add("variable", variableToChange);
        // Open-response keys are only saved for that type; fromDict falls back to false and empty
        // strings when they are absent.
        if (choiceType == "open_response")
        {
            dict.Add("inputMultiline", inputMultiline.ToString());
			dict.Add("openResponseButton", openResponseButton);
			dict.Add("openResponseTextObject", openResponseTextObject);
        }
        return base.toDict(dict);
    }
    public override void fromDict(Dictionary<string, string> dict)
    {
        inputMultiline = false;
        if (dict.ContainsKey("choiceType"))
        {
            choiceType = dict["choiceType"];
        }
        if (dict.ContainsKey("inputMultiline"))
        {
            bool result = false;
            bool.TryParse(dict["inputMultiline"], out result);
            inputMultiline = result;
        }
        if (dict.ContainsKey("owner"))
        {
            owner = dict["owner"];
        }
        bool sp = true;
        if (dict.ContainsKey("speaking"))
        {
            // An absent key keeps true, but a present value that does not parse sets false,
            // because TryParse writes false on failure.
            bool.TryParse(dict["speaking"], out sp);
        }
        speaking = sp;

        content = string.Empty;
        if (dict.ContainsKey("content"))
        {
            content = dict["content"];
        }

		prompted = false;
		if (dict.ContainsKey("prompted"))
		{
			bool.TryParse(dict["prompted"], out prompted);
		}else //this is for legacy files...
		{
            // Older files had no "prompted" key, so it is inferred from content, treating an empty
            // string or two spaces as no prompt.
            if (content != string.Empty && content != "  ") //don't make this be a prompted object if it would be empty at the start
            { prompted = true; }
		}

        choices = new List<IndexAndContent>();
        // Read without a ContainsKey check, so every saved choice node must have a "choices"
        // entry.
        string choicestring = dict["choices"];
        bool legacyFile = false;

        string[] choicePieces = Regex.Split(choicestring, largeGapString);
        // With no "~-~" in the string the older format is assumed: options separated by commas and
        // fields by colons, e.g. "3:Yes,5:No".
        if (choicePieces.Length == 1) //old file which didn't add the extra delimiter for new content and doesn't allow commas in choice content
        {
            legacyFile = true;
            choicePieces = choicestring.Split(',');
        }
        foreach (string cp in choicePieces)
        {
            IndexAndContent iac = new IndexAndContent();
            int temp = 0;
            // This local array hides the content field inside the loop.
            string[] content;
            if (legacyFile)
            {
                content = cp.Split(':');
            }
            else
            {
				content = Regex.Split(cp, smallGapString);
            }
            // Fields are read in the order index, label, once, owner, condition; missing trailing
            // fields keep the IndexAndContent defaults, and an unparsable index stays -1.
            if (content.Length > 1)
            {
                if (int.TryParse(content[0], out temp))
                {
                    iac.index = temp;
                }
                iac.content = content[1];
                if (content.Length > 2)
                {
                    // bool.Parse throws on anything other than true or false, unlike the TryParse
                    // calls used elsewhere.
                    bool t = bool.Parse(content[2]);
                    iac.once = t;
                }
                if (content.Length > 3)
                {
                    iac.owner = content[3];
                }
                if (content.Length > 4)
                {
                    iac.conditional = content[4];
                }
                choices.Add(iac);
            }
        }
        // Older key that forces the open-response type when it is true.
        if (dict.ContainsKey("openResponse"))
        {
            string o = dict["openResponse"];
            if (bool.Parse(o))
            {
                choiceType = "open_response";
            }
        }
		openResponseButton = string.Empty;
		openResponseTextObject = string.Empty;
		if (dict.ContainsKey("openResponseButton")){
			openResponseButton = dict["openResponseButton"];
		}
		if (dict.ContainsKey("openResponseTextObject")){
			openResponseTextObject = dict["openResponseTextObject"];
		}
        if (dict.ContainsKey("variable"))
        {
            string v = dict["variable"];
            variableToChange = v;
        }
        else
        {
            variableToChange = string.Empty;
        }
        base.fromDict(dict);
    }
}

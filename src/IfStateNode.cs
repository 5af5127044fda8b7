/*
 * Branches a state graph to one of several targets, where each entry in choices pairs a target
 * index with a conditional string. run evaluates sym into tru, then picks a target and stores it
 * in next. The target is either chosen uniformly at random or is the first entry whose conditional
 * parses true. toDict packs the choices into one string with the two gap markers and fromDict
 * unpacks it, also turning the older two-way nextF/sym form into two choices.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

[System.Serializable]
public class IfStateNode : StateNode {
	public int nextF; // false
	public string sym;

	public List<IndexAndContent> choices;
	public bool isRandom;

	public string smallGapString = "~~";
	public string largeGapString = "~-~";

	/// <summary>
	/// A new sticker starts with two unconnected choices (index -1) whose conditions are both true.
	/// </summary>
	public IfStateNode() {
		type = "if"; name = "If Sticker";
		isRandom = false;
		choices = new List<IndexAndContent>();
		IndexAndContent if1 = new IndexAndContent();
		if1.index = -1; if1.conditional = "true";
		IndexAndContent if2 = new IndexAndContent();
		if2.index = -1; if2.conditional = "true";

		choices.Add(if1);
		choices.Add(if2);
	}

	public bool isTrue() {
		// tru is written here, but run chooses next from choices and not from tru.
		tru = VariableParser.evaluateInequality(sym);
		return tru;
	}


	public override string writeForTranscript() {
		string s = "IF BRANCH:";

		for(int i = 0; i < choices.Count; i++) {
			s += " <" + choices[i].conditional + ">(" + PrintScript.convertIndex(choices[i].index) + "); ";
		}
		s += "\r\n";
		return s;
	}

	public override bool doIContainText(string theText) {
		for(int i = 0; i < choices.Count; i++) {
			if(StateNode.SafeContains(choices[i].conditional, theText)) { return true; }
			if(StateNode.SafeContains(choices[i].content, theText)) { return true; }
		}
		return false;
	}

	public override int[] nodesTo() {
		int[] ret = new int[choices.Count];
		for(int i = 0; i < choices.Count; i++) {
			ret[i] = choices[i].index;
		}
		return ret;
	}

    public override string getType() {
        return "if";
    }

	public override void replaceObjectName(string origName, string newName) {
		if (sym != null) { sym = sym.Replace("{" + origName + ".", "{" + newName + "."); }
		for(int i = 0; i < choices.Count; i++) {
			choices[i].content = choices[i].content.Replace("{" + origName + ".", "{" + newName + ".");
			if(choices[i].owner == origName) { choices[i].owner = newName; }
		}
	}

	public override void replaceVariableName(string origName, string newName) {
		if (sym != null) { sym = sym.Replace(origName, newName); }
		for (int i = 0; i < choices.Count; i++) { choices[i].content = choices[i].content.Replace(origName, newName); }
	}

    public override void run(GameObject info) {
		// 1. Run all the things needed
		isTrue();

		// 2. Determine which of bthe choices is active ...
        if (isRandom) {
			// Random.value can return exactly 1, so the product is clamped to the last index. With
			// three choices, 0.5 gives floor(1.5) = 1, and 1.0 gives 3, which is clamped to 2.
			int result = Mathf.Min(Mathf.FloorToInt(choices.Count * Random.value), choices.Count - 1);
			next = choices[result].index;
        } else
        {
			// The first true conditional wins; if none is true, next keeps its previous value.
			for (int i = 0; i < choices.Count; i++)
			{
				if (VariableParser.parseToBool(choices[i].conditional))
				{
					next = choices[i].index;
					break;
				}
			}
		}

		done = true;
    }

    public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
    {
		string choicesString = string.Empty;
		foreach (IndexAndContent cho in choices)
		{
			// Gap markers are removed from each conditional so the stored string splits back
			// cleanly. Choices (3, "x>1") and (5, "true") become 3~~x>1~-~5~~true~-~.
			string goodConditional = Regex.Replace(cho.conditional, smallGapString, string.Empty);
			goodConditional = Regex.Replace(goodConditional, largeGapString, string.Empty);
			choicesString += cho.index + smallGapString + goodConditional + largeGapString;
		}
		choicesString.TrimEnd(',');
		dict.Add("choices", choicesString);
		dict.Add("isRandom", isRandom.ToString());

		return base.toDict(dict);
    }

    public override void fromDict(Dictionary<string, string> dict)
    {
		// Default Values
		nextF = -1; sym = "true";
		isRandom = false;
		choices = new List<IndexAndContent>();

		// Check for updated values
		string choicesString = string.Empty;
		if (dict.ContainsKey("choices")) { choicesString = dict["choices"]; }
		string[] choiceList = Regex.Split(choicesString, largeGapString);
		foreach (string choiceI in choiceList)
		{
			IndexAndContent choice = new IndexAndContent();
			string[] choiceContents = Regex.Split(choiceI, smallGapString);
			// The trailing marker leaves an empty final piece, which has no small gap and is
			// skipped here. A non-numeric index makes TryParse leave the index at 0.
			if (choiceContents.Length > 1) // Just checking for a complete choice, should this be name + index or just index?
			{
				int.TryParse(choiceContents[0], out choice.index);
				choice.conditional = choiceContents[1];
				choices.Add(choice);
			}
		}

		if (dict.ContainsKey("isRandom")) { isRandom = bool.Parse(dict["isRandom"]); }

		// Backwards compatibility for loading old files
		if (dict.ContainsKey("nextF")) {
			nextF = int.Parse(dict["nextF"]);
			int newNext = -1;

			if (dict.ContainsKey("sym")) { sym = dict["sym"]; }
			if (dict.ContainsKey("next")) { newNext = int.Parse(dict["next"]); }

			choices.Clear();
			IndexAndContent if1 = new IndexAndContent();
			if1.conditional = sym; if1.index = newNext;
			IndexAndContent if2 = new IndexAndContent();
			if2.conditional = "true"; if2.index = nextF;
			choices.Add(if1); choices.Add(if2);
		}

		// Call the base class version to fill in the common details
		base.fromDict(dict);
    }
}

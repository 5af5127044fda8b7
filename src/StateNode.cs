using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class StateNode {
	public string name;
	public int next; // 'next' is the index of the state you move to next by DEFAULT
	public bool tru; // true by default
	public int index;
	public float posX;
	public float posY;
	public bool done;

    public string type;

	public enum AdvanceMode { OnClick, WhenCompleted, Instantly, AfterTime };
	public AdvanceMode advanceMode;    // Determines if we advance from OnClick, Timer, Instantly, etc.
	public string advanceTime;         // If applicable, how long to wait before advancing

    public StateNode() {
		index = 0; next = -1; done = false; tru = true; type = "none";
	}

	[Newtonsoft.Json.JsonConstructor] // Note, this was added for JSONParsing.
	public StateNode(string name, int next, bool tru, int index, float posX, float posY, List<int> choices, bool done, string type) {
		this.name = name;
		this.next = next;
		this.tru = tru;
		this.index = index;
		this.posX = posX;
		this.posY = posY;
		this.done = done;
		this.type = type;
		defaultAdvanceModes();
	}

	public StateNode(StateNode s) {
		next = s.next;
		tru = s.tru;
		index = s.index;
		posX = s.posX;
		posY = s.posY;
		done = s.done;
		type = s.type;
		name = s.name;
		advanceMode = s.advanceMode;
		advanceTime = s.advanceTime;
	}

	public virtual void reset() {
		done = false;
	}

	public virtual string writeForTranscript() {
		return string.Empty; // INHERIT
	}

	public virtual bool doIContainText(string theText) {
		return false;
	}
	public static bool SafeContains(string mainText, string containCheck) {
        if(mainText == null) { return false; }
        if(containCheck == null) { return false; }
        if(mainText == string.Empty) { return false; }
        if(containCheck == string.Empty) { return false; }
        // Only mainText is lowercased, so a search text with capitals never matches. Null or empty
        // on either side returns false.
        return mainText.ToLower().Contains(containCheck);
    }

	public virtual int[] nodesTo() {
		return new int[] { next };
	}

	public virtual string getType() { return type; }

    public virtual void replaceObjectName(string origName, string newName) { /* INHERIT */}
	public virtual void replaceVariableName(string origName, string newName) {/* INHERIT */ }

    public virtual void run(GameObject info) { } // INHERIT
    public virtual void runParallel(GameObject info) { } // INHERIT

    public virtual Dictionary<string, string> toDict(Dictionary<string, string> dict)
	{
		dict.Add("name", name);
		dict.Add("next", next.ToString());
		dict.Add("tru", tru.ToString());
		dict.Add("index", index.ToString());
		dict.Add("posX", posX.ToString(CultureInfo.InvariantCulture));
		dict.Add("posY", posY.ToString(CultureInfo.InvariantCulture));
		// AfterTime saves its delay in the same value, for example "AfterTime_2.5"; fromDict reads
		// the text after the underscore.
		if(advanceMode == AdvanceMode.AfterTime) { dict.Add("advance_mode", advanceMode.ToString() + "_" + advanceTime); }
		else { dict.Add("advance_mode", advanceMode.ToString()); }
		dict.Add("type", type);
        return dict;
	}

    public virtual void fromDict(Dictionary<string, string> dict)
    {
		// Start with default values, then fill in with whatever comes from the dictionary (if available)
		next = -1; tru = true; index = -1; posX = 0; posY = 0; type = "none";

		// Legacy Fixing (done to allow making adjustments to Dictionary structure)
		if (dict.ContainsKey("next")) { next = int.Parse(dict["next"]); }
		if (dict.ContainsKey("tru")) { tru = bool.Parse(dict["tru"]); }
		if (dict.ContainsKey("index")) { index = int.Parse(dict["index"]); }
		// Positions are written with a dot and read with either separator, so a file saved under
		// one culture loads the same under another.
		if (dict.ContainsKey("posX")) { posX = float.Parse(dict["posX"].Replace(',', '.'), CultureInfo.InvariantCulture); }
		if (dict.ContainsKey("posY")) { posY = float.Parse(dict["posY"].Replace(',', '.'), CultureInfo.InvariantCulture); }
		done = false;

		if (dict.ContainsKey("type")) { type = dict["type"]; }
		// With no saved name, the type string is used as the name.
		if (dict.ContainsKey("name")) { name = dict["name"]; } else { name = type; }
		// Defaults depend on type, so they are set only after type is read and before advance_mode
		// overrides them.
		defaultAdvanceModes();
		if (dict.ContainsKey("advance_mode"))
		{
			string advanceString = dict["advance_mode"];
			if (advanceString == AdvanceMode.Instantly.ToString()) { advanceMode = AdvanceMode.Instantly; }
			else if (advanceString == AdvanceMode.OnClick.ToString()) { advanceMode = AdvanceMode.OnClick; }
			else if (advanceString == AdvanceMode.WhenCompleted.ToString()) { advanceMode = AdvanceMode.WhenCompleted; }
			else if (advanceString.Contains(AdvanceMode.AfterTime.ToString())) { advanceMode = AdvanceMode.AfterTime;
				string beg = AdvanceMode.AfterTime.ToString();
				if (advanceString.Length > beg.Length + 1) {
					string time = advanceString.Substring(beg.Length + 1);
					Debug.Log(time);
					advanceTime = time;
				}
			}
		}

	}

	public void defaultAdvanceModes() {
		advanceTime = "10";
		// Types not listed keep whatever advanceMode they had, which is OnClick for a new object.
		if (type == "action" || type == "sound") { advanceMode = AdvanceMode.WhenCompleted;}
		if (type == "choice" || type == "dialogue" || type == "end") { advanceMode = AdvanceMode.OnClick; }
		if(type == "if" || type == "variable") { advanceMode = AdvanceMode.Instantly; }
	}
}

/*
 * Holds one event sticker of a state graph: a condition such as elapsed time, a key press, hold or
 * release, or a click on a named object, which checkIfTriggered tests each time it is called while
 * the node is active. fromDict restores the settings and converts a key name to a KeyCode through
 * stringToKeyCode. It then arms the node by copying startsActive into isActive and stamping
 * timeActivated, before StateNode.fromDict fills in the shared fields. run only marks the node
 * done, while toDict and the rename and search helpers work on customEventName and eventDetails.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventStateNode : StateNode {
    public EventTypeEnum eventType;
	public string eventDetails;
	public string customEventName;
	public bool startsActive;
	public bool takesFocus;
	public int stickerToReturnTo;

	/// <summary>
	/// These fields are runtime state that toDict does not write. isActive gates checkIfTriggered,
	/// keycodeToCheck and timeActivated are set in fromDict, and objectToCheck caches the object
	/// found by name.
	/// </summary>
	public bool isActive;
	public KeyCode keycodeToCheck;
	public float timeActivated;
	public ObjectControl objectToCheck;

	// When this state is an input event, the block will automatically work if the conditions are met (key pressed, time passed, etc.)
	public EventStateNode()
	{
		eventType = EventTypeEnum.None;
		eventDetails = string.Empty;
		startsActive = true;
		takesFocus = true;
		customEventName = string.Empty;
		type = "event";
		name = "Event State";
	}

	public EventStateNode(EventStateNode s)
	{
		eventType = s.eventType;
		startsActive = s.startsActive;
		takesFocus = s.takesFocus;
		eventDetails = s.eventDetails;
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
		// The line reads as EVENT: KeyPressed, a (…) followed by CRLF, with the bracketed target
		// produced from next by PrintScript.convertIndex.
		string s = "EVENT: " + eventType.ToString() + ", " + eventDetails + " (" + PrintScript.convertIndex(next) + ")" + "\r\n";
		return s;
	}

	public override bool doIContainText(string theText)
	{
		// SafeContains lowercases only the node's text and not the search term, so a term
		// containing capitals never matches here.
		if(StateNode.SafeContains(eventType.ToString(), theText)) { return true; }
		if(StateNode.SafeContains(eventDetails, theText)) { return true; }
		return false;
	}
    public override string getType()
    {
        return "event";
    }

    public override void replaceObjectName(string origName, string newName)
    {
		// Object references inside customEventName take the form {Name., so only that prefix is
		// rewritten and a bare occurrence of the name elsewhere is left as it is.
		if (customEventName != null) { customEventName = customEventName.Replace("{" + origName + ".", "{" + newName + "."); }
		if (eventDetails != null) {
			// The object name is replaced only for ObjectClick events, where eventDetails is the
			// object name itself.
			if (eventType == EventTypeEnum.ObjectClick && eventDetails == origName) { eventDetails = newName; }
		}
    }

    public override void replaceVariableName(string origName, string newName)
    {
        if (customEventName != null) { customEventName = customEventName.Replace(origName, newName); }
        // Variable names are replaced as raw substrings anywhere in both strings.
        if (eventDetails != null) { eventDetails = eventDetails.Replace(origName, newName); }
    }

    /// <summary>
    /// Running the node finishes at once; the event condition itself is evaluated separately
    /// through checkIfTriggered.
    /// </summary>
    public override void run(GameObject info)
	{ done = true; }

	public bool checkIfTriggered()
	{
		// An inactive node never fires, whatever its type.
		if(isActive == false) { return false; }

		// Time based event check
		if(eventType == EventTypeEnum.TimePassed)
		{
			// eventDetails holds the interval in seconds, and resetting timeActivated on success
			// makes the event fire again after each further interval. With eventDetails "2" and
			// timeActivated 10.0, a call at 12.1 returns true and restarts the count from 12.1.
			if(Time.time - timeActivated >= VariableParser.parseToFloat(eventDetails))
			{
				timeActivated = Time.time;
				return true;
			}
		}
		else if(eventType == EventTypeEnum.KeyPressed) // Known Key was pressed
		{
			// GetKeyDown is true only during the frame the key went down. GetKey below is true on
			// every frame the key is held, and GetKeyUp only during the frame it is released.
			if(Input.GetKeyDown(keycodeToCheck)) {
				return true;
			}
		}
		else if (eventType == EventTypeEnum.KeyHeld) // Known Key is held
		{
			if (Input.GetKey(keycodeToCheck))
			{
				return true;
			}
		}
		else if(eventType == EventTypeEnum.KeyUp) // Known Key was released
		{
			if(Input.GetKeyUp(keycodeToCheck))
			{
				return true;
			}
		}
		else if(eventType == EventTypeEnum.ObjectClick) // Check Object Click Input
		{
			// The object is looked up once by the name in eventDetails and then cached. If none is
			// found, the check returns false and the lookup is retried on the next call.
			if (objectToCheck == null) { objectToCheck = SceneSaveLoadInstance.instance.findObjectControl(eventDetails); }
			if (objectToCheck != null)
			{
				bool b = objectToCheck.wasClickedThisFrame;
				// Clearing the flag after reading it means one click triggers at most once, even
				// if the check runs again in the same frame.
				objectToCheck.wasClickedThisFrame = false;
				return b;
			}
		}
		return false;
	}

	public static KeyCode stringToKeyCode(string incoming)
	{
		// Matching is case-insensitive because the input is lowercased first. Letters, top-row
		// digits, some punctuation and a few named keys are recognised, and shift maps to the left
		// shift key.
		incoming = incoming.ToLower();

		if(incoming == "a") { return KeyCode.A; }
		if(incoming == "b") { return KeyCode.B; }
		
		if(incoming == "c") { return KeyCode.C; }
		if(incoming == "d") { return KeyCode.D; }

		if(incoming == "e") { return KeyCode.E; }
		if(incoming == "f") { return KeyCode.F; }

		if(incoming == "g") { return KeyCode.G; }
		if(incoming == "h") { return KeyCode.H; }

		if(incoming == "i") { return KeyCode.I; }
		if(incoming == "j") { return KeyCode.J; }

		if(incoming == "k") { return KeyCode.K; }
		if(incoming == "l") { return KeyCode.L; }

		if(incoming == "m") { return KeyCode.M; }
		if(incoming == "n") { return KeyCode.N; }

		if(incoming == "o") { return KeyCode.O; }
		if(incoming == "p") { return KeyCode.P; }

		if(incoming == "q") { return KeyCode.Q; }
		if(incoming == "r") { return KeyCode.R; }

		if(incoming == "s") { return KeyCode.S; }
		if(incoming == "t") { return KeyCode.T; }

		if(incoming == "u") { return KeyCode.U; }
		if(incoming == "v") { return KeyCode.V; }

		if(incoming == "w") { return KeyCode.W; }
		if(incoming == "x") { return KeyCode.X; }

		if(incoming == "y") { return KeyCode.Y; }
		if(incoming == "z") { return KeyCode.Z; }


		if(incoming == "1") { return KeyCode.Alpha1; }
		if(incoming == "2") { return KeyCode.Alpha2; }

		if(incoming == "3") { return KeyCode.Alpha3; }
		if(incoming == "4") { return KeyCode.Alpha4; }

		if(incoming == "5") { return KeyCode.Alpha5; }
		if(incoming == "6") { return KeyCode.Alpha6; }

		if(incoming == "7") { return KeyCode.Alpha7; }
		if(incoming == "8") { return KeyCode.Alpha8; }

		if(incoming == "9") { return KeyCode.Alpha9; }
		if(incoming == "0") { return KeyCode.Alpha0; }

		if(incoming == "-") { return KeyCode.Minus; }
		if(incoming == "=") { return KeyCode.Equals; }

		if(incoming == ",") { return KeyCode.Comma; }
		if(incoming == ".") { return KeyCode.Period; }

		if(incoming == "/") { return KeyCode.Slash; }
		if(incoming == ";") { return KeyCode.Semicolon; }

		if(incoming == "[") { return KeyCode.LeftBracket; }
		if(incoming == "]") { return KeyCode.RightBracket; }

		if(incoming == "spacebar") { return KeyCode.Space; }
		if(incoming == "enter") { return KeyCode.Return; }
		if(incoming == "tab") { return KeyCode.Tab; }
		if(incoming == "shift") { return KeyCode.LeftShift; }

		if(incoming == "left arrow") { return KeyCode.LeftArrow; }
		if(incoming == "right arrow") { return KeyCode.RightArrow; }
		if(incoming == "up arrow") { return KeyCode.UpArrow; }
		if(incoming == "down arrow") { return KeyCode.DownArrow; }

		// Any unrecognised name falls back to KeyCode.At.
		return KeyCode.At;
	}

    public override Dictionary<string, string> toDict(Dictionary<string, string> dict)
    {
		// Dictionary.Add throws if a key is already present, so the dictionary passed in must not
		// yet hold these keys or the ones StateNode.toDict adds.
		dict.Add("customEventName", customEventName);
		dict.Add("eventDetails", eventDetails);
		dict.Add("startsActive", startsActive.ToString());
		dict.Add("takesFocus", takesFocus.ToString());
		dict.Add("eventType", eventType.ToString());
		return base.toDict(dict);
    }

    public override void fromDict(Dictionary<string, string> dict)
    {
		// Default values if no value is available in the dictionary
		eventType = EventTypeEnum.KeyPressed;
		eventDetails = string.Empty;
		customEventName = string.Empty;
		takesFocus = true;
		startsActive = true;

		// Check for extra details
		if (dict.ContainsKey("eventType"))
		{
			// Enum.Parse throws on a name that is not an EventTypeEnum member, so an unknown
			// eventType stops the load.
			eventType = (EventTypeEnum)System.Enum.Parse(typeof(EventTypeEnum), dict["eventType"]);
		}
		if (dict.ContainsKey("eventDetails"))
		{
			eventDetails = dict["eventDetails"];
		}
		if (dict.ContainsKey("customEventName"))
		{
			customEventName = dict["customEventName"];
		}

		// Only the three key types derive keycodeToCheck; other types leave it at whatever it held
		// before.
		if (eventType == EventTypeEnum.KeyPressed || eventType == EventTypeEnum.KeyUp || eventType == EventTypeEnum.KeyHeld)
		{
			// We've been sent a key press event, that means the eventDetails are the key we should watch for
			keycodeToCheck = stringToKeyCode(eventDetails);
		}
		// bool.TryParse sets the field to false when the text cannot be parsed, so a malformed
		// value turns the setting off rather than keeping the true default.
		if (dict.ContainsKey("takesFocus")) { bool.TryParse(dict["takesFocus"], out takesFocus); }
		if (dict.ContainsKey("startsActive")) { bool.TryParse(dict["startsActive"], out startsActive); }

		// Arming happens here. The node becomes active according to startsActive, and TimePassed
		// intervals are measured from the moment of loading.
		isActive = startsActive;
		timeActivated = Time.time;

        // Call the base class version to fill in the common details
        base.fromDict(dict);
    }
}

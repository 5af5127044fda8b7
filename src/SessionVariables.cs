using System.Collections.Generic;
using UnityEngine;

// This is a class that just saves a bunch of the variables at a given time
// instantiated to clone into the GameControl
// It uses dictionaries, so if you call something that doesn't exist, it will return a zero.
public class SessionVariables : MonoBehaviour {
	public Dictionary<string,int> ints = new Dictionary<string, int>();

	public void Reset() {
		ints.Clear();
	}

	public bool HasInt(string name) {
		return ints.ContainsKey(name);
	}

	/// <summary>
	/// Adds or overwrites, so each name holds exactly one value.
	/// </summary>
	public void Save(string name, int value) {
		if (!ints.ContainsKey(name)) {
			ints.Add(name, value);
		} else {
			ints[name] = value;
		}
	}

 	public int GetInt(string name) {
		// A missing name reads as 0, the same as a stored 0; use HasInt to tell them apart.
		if (HasInt(name)) { return ints[name]; }
		else { return 0; }
	}
}

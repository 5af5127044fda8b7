/*
 * Keeps one program-wide table of request parameters, filled either from a query string or from a
 * single project value. Both setters then flag the linked LoadImageControl that parameters were
 * supplied.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RequestParameters : MonoBehaviour {
	/// <summary>
	/// Static, so every instance and static caller shares one table.
	/// </summary>
	static Dictionary<string,string> parameters = new Dictionary<string,string>();
	public bool testInEditor;
	public LoadImageControl loadImageControl;
	public string testParameters_author = string.Empty;
	public string testParameters_project = string.Empty;

	public static bool HasKey (string key) {
		return parameters.ContainsKey (key);
	}
	/// <summary>
	/// Throws for an absent key, so callers check HasKey first.
	/// </summary>
	public static string GetValue (string key) {
		return parameters [key];
	}

	public static void SetKey(string key, string goingTo){
		parameters [key] = goingTo;
	}
	public void setIt(){
	}
	/// <summary>
	/// Stores the whole argument as "project" without parsing it.
	/// </summary>
	public void SetRequestParameters_sollevik(string parametersString){
		SetKey ("project", parametersString);
		loadImageControl.setFromRequestParameters = true;
	}

	/// <summary>
	/// Splits on '?' and '&amp;', then on '='; keys and values are URL-unescaped and later
	/// duplicates overwrite earlier ones. For example, "?a=1&amp;b" gives a="1" and b="", and
	/// "x=1=2" keeps only x="1".
	/// </summary>
	public void SetRequestParameters (string parametersString)
	{
		char[] clue1 = new char[]{ '?', '&' };
		string[] parametersArray = parametersString.Split (clue1, StringSplitOptions.RemoveEmptyEntries);
		char[] clue2 = new char[]{ '=' };
		for (int i = 0; i < parametersArray.Length; i++) {
			string[] parameterSections = parametersArray [i].Split (clue2, StringSplitOptions.None);
			if (parameterSections.Length >= 2) {
				if (HasKey (WWW.UnEscapeURL (parameterSections [0]))) {
					SetKey (WWW.UnEscapeURL (parameterSections [0]), WWW.UnEscapeURL (parameterSections [1]));
				} else {
					parameters.Add (WWW.UnEscapeURL (parameterSections [0]), WWW.UnEscapeURL (parameterSections [1]));
				}
			} else if (parameterSections.Length == 1) {
				if (HasKey (WWW.UnEscapeURL (parameterSections [0]))) {
					SetKey (WWW.UnEscapeURL (parameterSections [0]),string.Empty);
				} else {
					parameters.Add (WWW.UnEscapeURL (parameterSections [0]), string.Empty);
				}
			}
		}
		loadImageControl.setFromRequestParameters = true;
	}
}

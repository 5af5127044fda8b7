using System.Collections.Generic;

/// <summary>
/// Keeps the words typed into open responses; grabWord(n) gives the n-th of them, or "" when there is none.
/// </summary>
public static class DARPADAY {
	public static List<string> words = new List<string>();

	public static void typedInInput(string typed){
		words.AddRange(typed.Split(new char[] {' ', '\t', '\n', '\r'}, System.StringSplitOptions.RemoveEmptyEntries));
	}

	public static string grabWord(int n){
		if (n < 0 || n >= words.Count) {
			return string.Empty;
		}
		return words[n];
	}
}

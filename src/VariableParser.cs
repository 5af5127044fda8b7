/*
 * Evaluates expression strings into floats, ints, strings or booleans by handing them to
 * EquationNode, and supplies the string helpers that parsing relies on. evaluateInequality finds
 * one comparison operator, evaluates each side as its own EquationNode and compares them as
 * numbers or, for equality, as lowercase strings. The char-search helpers find a character at the
 * top parenthesis level, optionally skipping one that directly follows an operator.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class VariableParser : MonoBehaviour {

	public static void  parseTest (){
	}

	/// <summary>
	/// All whitespace is removed before parsing, so "1 + 2" and "1+2" parse the same.
	/// </summary>
	static public float parseToFloat(string variableString){
		variableString = StripWhiteSpace(variableString);
		EquationNode en = new EquationNode();
		en.setFromString(variableString);
		return en.getFloatValue();
	}

	static public int parseToInt(string variableString){
		// Rounds the float result to the nearest integer.
		return Mathf.RoundToInt(parseToFloat(variableString));
	}

	/// <summary>
	/// Unlike the other parsers, this passes the string on with its whitespace intact.
	/// </summary>
	static public string parseToString(string variableString){
		EquationNode en = new EquationNode();
		string val = en.getStringValue(variableString);
		return val;
	}

	static public bool parseToBool(string variableString){
		return evaluateInequality(variableString);
	}

	public static bool evaluateInequality(string variableString){
		// Operators are tried longest first, ">=" before ">" and "!=" or "==" before "=", so
		// "a>=b" is not split at ">" leaving "=b". The first operator found is used, and if it
		// occurs more than once the result is false, e.g. "a>b>c".
		EvalType testType = EvalType.None;
		string[] splits = System.Text.RegularExpressions.Regex.Split(variableString, ">=");
		if(splits.Length>2){
			return false;
		}
		if(splits.Length == 2){
			testType = EvalType.Greater_OR;
		}
		if(testType==EvalType.None){
			splits = System.Text.RegularExpressions.Regex.Split(variableString, "<=");
			if(splits.Length>2){
				return false;
			}
			if(splits.Length == 2){
				testType = EvalType.Less_OR;
			}
		}
		if(testType==EvalType.None){
			splits = System.Text.RegularExpressions.Regex.Split(variableString, "!=");
			if(splits.Length>2){
				return false;
			}
			if(splits.Length == 2){
				testType = EvalType.NotEqual;
			}
		}
		if(testType==EvalType.None){
			splits = System.Text.RegularExpressions.Regex.Split(variableString, ">");
			if(splits.Length>2){
				return false;
			}
			if(splits.Length == 2){
				testType = EvalType.Greater;
			}
		}
		if(testType==EvalType.None){
			splits = System.Text.RegularExpressions.Regex.Split(variableString, "<");
			if(splits.Length>2){
				return false;
			}
			if(splits.Length == 2){
				testType = EvalType.Less;
			}
		}
		
		if(testType==EvalType.None){
			splits = System.Text.RegularExpressions.Regex.Split(variableString, "==");
			if(splits.Length>2){
				return false;
			}
			if(splits.Length == 2){
				testType = EvalType.Equals;
			}
		}
		if(testType==EvalType.None){
			splits = System.Text.RegularExpressions.Regex.Split(variableString, "=");
			if(splits.Length>2){
				return false;
			}
			if(splits.Length == 2){
				testType = EvalType.Equals;
			}
		}
		// Two parts with a known operator mean a comparison; with no operator, the whole string is
		// evaluated as a boolean below.
		if(splits.Length == 2 && testType!=EvalType.None){
			EquationNode en1 = new EquationNode();
			en1.setFromString(StripWhiteSpace(splits[0]));
			EquationNode en2 = new EquationNode();
			en2.setFromString(StripWhiteSpace(splits[1]));
			float val1 = en1.getFloatValue();
			float val2 = en2.getFloatValue();

			EquationNode test1 = new EquationNode();
			bool isFloat1 = test1.checkIfValidFloat(StripWhiteSpace(splits[0]));
			EquationNode test2 = new EquationNode();
			bool isFloat2 = test2.checkIfValidFloat(StripWhiteSpace(splits[1]));

			if(testType == EvalType.Greater){
				return val1>val2;
			}else if(testType == EvalType.Less){
				return val1<val2;
			}
			else if(testType == EvalType.Greater_OR){
				return val1>=val2;
			}else if(testType == EvalType.Less_OR){
				return val1<=val2;
			}else{
				string testString1 = StripWhiteSpace_outer( en1.getStringValue(splits[0]) );
				string testString2 = StripWhiteSpace_outer ( en2.getStringValue(splits[1]) );
				testString1 = testString1.ToLower();
				testString2 = testString2.ToLower();
				if(testType==EvalType.Equals){
					//If the two can be turned into floats, compare the floats
					if((isFloat1 && isFloat2)){
						return (val1==val2);
					//else compare the two as strings
					}else{
						return (testString1==testString2);
					}
				}else if(testType==EvalType.NotEqual){
					//If the two can be turned into floats, compare the floats
					if((isFloat1 && isFloat2)){
						return (val1!=val2);
					//else compare the two as strings
					}else{
						return (testString1!=testString2);
					}
				}else{
					return false;
				}
			}
		}else{
			EquationNode en = new EquationNode();
			return (en.getBoolValue(StripWhiteSpace(variableString)));
		}
	}
	public static bool isABoolString(string inString){
		if((inString.ToLower()=="true")||(inString.ToLower()=="false")){
			return true;
		}else{
			return false;
		}
	}
	/// <summary>
	/// Trims only space characters at either end, leaving tabs and inner spaces.
	/// </summary>
	public static string StripWhiteSpace_outer(string incoming){
		while(incoming.Length>0 && incoming[0]==' '){
			incoming = incoming.Remove(0,1);
		}
		while(incoming.Length>0 && incoming[incoming.Length-1]==' '){
			incoming = incoming.Remove(incoming.Length-1,1);
		}

		return incoming;
	}
	/// <summary>
	/// Null becomes an empty string; every whitespace run anywhere is removed.
	/// </summary>
	public static string StripWhiteSpace(string incoming){
		if (incoming == null)
			return string.Empty;
		return Regex.Replace(incoming, @"\s+", string.Empty);
	}
	/// <summary>
	/// Scans from startingAt and returns the first index of theChar at depth zero, or -1. '('
	/// lowers and ')' raises the depth after the character is tested, so in "(a-b)-c" the '-' at 2
	/// is skipped and 5 is returned. With notPrecededByOperator, a match right after ^ * / + or -
	/// is skipped, as in "3*-2", which gives -1 for '-'; index 0 is always accepted.
	/// </summary>
	public static int firstLocationOfChar(char theChar, string theString, bool notPrecededByOperator = false, bool mindParens = true, int startingAt=0){
		if(theString == null){
		return -1;
		}
		int parenDepth = 0;
		for(int i = startingAt; i<theString.Length;i++){
			if(theString[i]==theChar && parenDepth==0){
				if(i==0 || !notPrecededByOperator){
					return i;
				}else{
					char pre = theString[i-1];
					if(!(pre=='^' || pre == '*' || pre=='/' || pre =='+' || pre=='-')){
						return i;
					}
				}
			}
			if(mindParens){
				if(theString[i]=='('){
					parenDepth--;
				}
				if(theString[i]==')'){
					parenDepth++;
				}
			}
		}
		return -1;
	}
	/// <summary>
	/// Mirrors firstLocationOfChar, scanning from the end; walking backward meets ')' first, so the
	/// depth goes positive inside parentheses.
	/// </summary>
	public static int lastLocationOfChar(char theChar, string theString, bool notPrecededByOperator = false, bool mindParens = true){
				int parenDepth = 0;
		for(int i = theString.Length-1; i>=0;i--){
			if(theString[i]==theChar && parenDepth==0){
				if(i==0 || !notPrecededByOperator){
					return i;
				}else{
					char pre = theString[i-1];
					if(!(pre=='^' || pre == '*' || pre=='/' || pre =='+' || pre=='-')){
						return i;
					}
				}
			}
			if(mindParens){
				if(theString[i]=='('){
					parenDepth--;
				}
				if(theString[i]==')'){
					parenDepth++;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Only compares the counts of '(' and ')', so "((" gives false.
	/// </summary>
	static public bool parensMatch(string theString){
		int openParens = 0;
		for(int i = 0; i<theString.Length;i++){
			if(theString[i]=='('){
				openParens--;
			}
			if(theString[i]==')'){
				openParens++;
			}
		}
		return openParens==0;
	}
}

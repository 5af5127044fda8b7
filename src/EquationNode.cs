/*
 * Parses an arithmetic expression into a tree of EquationNode objects and evaluates it as a float.
 * setFromString, or checkIfValidFloat when the text must also be validated, has to run before
 * getFloatValue, which only walks the operatorType, children and text they leave behind. Operators
 * are tried from + through ^, cutting at the position VariableParser.lastLocationOfChar reports,
 * so the first one found becomes the root and binds loosest; braced names become variable leaves
 * and parenthesised text a one-child node. getStringValue and getBoolValue work on raw text
 * instead, replacing {name} tokens with variable values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Operator nodes keep the left operand in node1 and the right in node2; a Parenthesis node uses
/// node1 alone.
/// </summary>
class EquationNode {
	public OperatorType operatorType;
	public string myString;
	public EquationNode node1;
	public EquationNode node2;

	public EquationNode () {
	}

	/// <summary>
	/// Example: "2*3+4" is cut at '+' into "2*3" and "4", evaluating to 10, and "2^3^2" is cut at
	/// the last '^' into "2^3" and "2", giving 64. Text that parensMatch rejects becomes a Value
	/// leaf without being split.
	/// </summary>
	public void setFromString(string incoming) {
		this.myString = incoming;
		if (!VariableParser.parensMatch(this.myString)) {
			this.operatorType = OperatorType.Value;
			return;
		}

		int opSpot = VariableParser.lastLocationOfChar('+', incoming, true, true);
		if (opSpot != -1) {
			doSplitAt(opSpot, OperatorType.Add);
			return;
		}

		opSpot = VariableParser.lastLocationOfChar('-', incoming, true, true);
		if (opSpot != -1) {
			doSplitAt(opSpot, OperatorType.Subtract);
			return;
		}

		opSpot = VariableParser.lastLocationOfChar('*', incoming, false, true);
		if (opSpot != -1) {
			doSplitAt(opSpot, OperatorType.Multiply);
			return;
		}

		opSpot = VariableParser.lastLocationOfChar('/', incoming, false, true);
		if (opSpot != -1) {
			doSplitAt(opSpot, OperatorType.Divide);
			return;
		}

		opSpot = VariableParser.lastLocationOfChar('^', incoming, false, true);
		if (opSpot != -1) {
			doSplitAt(opSpot, OperatorType.Power);
			return;
		}

		// Length > 2 needs a character inside, so "{}" and "()" fall through to a Value leaf.
		if (this.myString.Length > 2 && this.myString[0] == '{' && this.myString[this.myString.Length - 1] == '}') {
			operatorType = OperatorType.Variable;
			return;
		}

		if (this.myString.Length > 2 && this.myString[0] == '(' && this.myString[this.myString.Length - 1] == ')') {
			operatorType = OperatorType.Parenthesis;
			node1 = new EquationNode();
			node1.setFromString(this.myString.Substring(1,this.myString.Length - 2));
			return;
		}

		this.operatorType = OperatorType.Value;
	}

	/// <summary>
	/// Builds the same tree as setFromString on this node while checking it, so a true result
	/// leaves the node ready for getFloatValue. Braced names pass only for Float or Int variables,
	/// and plain text only if float.TryParse accepts it.
	/// </summary>
	public bool checkIfValidFloat(string incoming) {
		this.myString = incoming;
		if (!VariableParser.parensMatch(this.myString)) {
			return false;
		}

		int opSpot = VariableParser.lastLocationOfChar('+', incoming, true, true);
		if (opSpot != -1) {
			return doSplitCheck(opSpot, OperatorType.Add);
		}
		
		opSpot = VariableParser.lastLocationOfChar('-', incoming, true, true);
		if (opSpot != -1) {
			return doSplitCheck(opSpot, OperatorType.Subtract);
		}
		
		opSpot = VariableParser.lastLocationOfChar('*', incoming, false, true);
		if (opSpot != -1) {
			return doSplitCheck(opSpot, OperatorType.Multiply);
		}
		
		opSpot = VariableParser.lastLocationOfChar('/', incoming, false, true);
		if (opSpot != -1) {
			return doSplitCheck(opSpot, OperatorType.Divide);
		}
		
		opSpot = VariableParser.lastLocationOfChar('^', incoming, false, true);
		if (opSpot != -1) {
			return doSplitCheck(opSpot, OperatorType.Power);
		}
		
		if (this.myString.Length > 2 && this.myString[0] == '{' && this.myString[this.myString.Length - 1] == '}') {
			operatorType = OperatorType.Variable;
			// The name still has its braces here; getVariableAtom strips them, through
			// cleanVariableName or its dotted-name path.
			VariableAtom theVA = VariableControl.getVariableAtom(this.myString);
			if (theVA.type != VarType.Float && theVA.type != VarType.Int) {
				return false;
			}
			return true;
		}
		
		if (this.myString.Length > 2 && this.myString[0] == '(' && this.myString[this.myString.Length - 1] == ')') {
			operatorType = OperatorType.Parenthesis;
			node1 = new EquationNode();
			return node1.checkIfValidFloat(this.myString.Substring(1,this.myString.Length - 2));
		}
		this.operatorType = OperatorType.Value;
		float temp = 0f;
		return float.TryParse(this.myString, out temp);
	}

	/// <summary>
	/// Drops the operator character and parses both sides recursively; an empty side that ends up
	/// as a Value leaf evaluates to 0, since float.TryParse fails on empty text.
	/// </summary>
	void doSplitAt(int splitSpot, OperatorType oType) {
		this.operatorType = oType;
		string firstString = this.myString.Substring(0, splitSpot);
		string secondString;
		if (splitSpot < this.myString.Length - 1) {
			secondString = this.myString.Substring(splitSpot + 1);
		} else {
			secondString = string.Empty;
		}
		node1 = new EquationNode();
		node1.setFromString(firstString);
		node2 = new EquationNode();
		node2.setFromString(secondString);
	}

	/// <summary>
	/// An empty left side is allowed only for + and -, where it is read as "0", so "-5" checks as
	/// "0-5"; *, / and ^ need both sides, and an empty right side fails for all five operators.
	/// </summary>
	bool doSplitCheck(int splitSpot, OperatorType oType) {
		this.operatorType = oType;
		string firstString = this.myString.Substring(0, splitSpot);
		string secondString;
		if (splitSpot < this.myString.Length - 1) {
			secondString = this.myString.Substring(splitSpot + 1);
		} else {
			secondString = string.Empty;
		}

		if (oType != OperatorType.Subtract && oType != OperatorType.Add) {
			if (firstString == string.Empty) {
				return false;
			}
		} else if (firstString == string.Empty) {
			firstString = "0";
		}

		if (secondString == string.Empty) {
			return false;
		}
		node1 = new EquationNode();
		if (!node1.checkIfValidFloat(firstString)) {
			return false;
		}
		node2 = new EquationNode();
		if (!node2.checkIfValidFloat(secondString)) {
			return false;
		}
		return true;

	}

	/// <summary>
	/// Unparseable Value text and unknown or non-numeric variables all give 0; Int variables are
	/// widened to float.
	/// </summary>
	public float getFloatValue() {

		if (this.operatorType == OperatorType.Value) {
			float toFloat = 0f;
			float.TryParse(this.myString, out toFloat);
			return toFloat;
		}

		if (this.operatorType == OperatorType.Variable) {
			VariableAtom theVA = VariableControl.getVariableAtom(this.myString.Substring(1,this.myString.Length - 2));
			if (theVA.type == VarType.None) {
				return 0f;
			} else if (theVA.type == VarType.Float) {
				return theVA.floatVal;
			} else if (theVA.type == VarType.Int) {
				return theVA.intVal;
			}
			return 0f;
		}

		if (this.operatorType == OperatorType.Add) {
			return this.node1.getFloatValue() + this.node2.getFloatValue();
		}

		if (this.operatorType == OperatorType.Subtract) {
			return this.node1.getFloatValue() - this.node2.getFloatValue();
		}

		if (this.operatorType == OperatorType.Divide) {
			// A zero divisor makes the whole division 0, so "5/0" and "5/(2-2)" both evaluate to
			// 0.
			float topVal = this.node2.getFloatValue();
			if (topVal == 0f) {
				return 0f;
			}
			return this.node1.getFloatValue() / topVal;
		}

		if (this.operatorType == OperatorType.Multiply) {
			return this.node1.getFloatValue() * this.node2.getFloatValue();
		}

		if (this.operatorType == OperatorType.Power) {
			return Mathf.Pow(this.node1.getFloatValue(), this.node2.getFloatValue());
		}

		if (this.operatorType == OperatorType.Parenthesis) {
			return this.node1.getFloatValue();
		}

		return 0f;
	}

	/// <summary>
	/// Replaces each "{name}" with the variable's text. An unknown name is left as written, and the
	/// search resumes just past its opening brace; each closing brace is sought from its opener.
	/// </summary>
	public string getStringValue(string incoming) {
		bool doLoop = true;
		int beforSpot = 0;
		while (doLoop) {
			int bracketSpot = VariableParser.firstLocationOfChar('{', incoming, false, false, beforSpot);
			int closeSpot = VariableParser.firstLocationOfChar('}', incoming, false, false, bracketSpot + 1);
			if (bracketSpot < beforSpot || closeSpot < bracketSpot) {
				doLoop = false;
			} else {
				// Resuming at bracketSpot + 1 means inserted value text is scanned too, so a value
				// that itself contains "{name}" is expanded in turn.
				beforSpot = bracketSpot + 1;
				string theBracketStr = incoming.Substring(bracketSpot + 1, closeSpot - bracketSpot - 1);
				VariableAtom vAtom = VariableControl.getVariableAtom(theBracketStr);
				if (vAtom.type == VarType.None)
					continue;

				theBracketStr = vAtom.writeValue();
				// For "a{x}b" with x written as 7, bracketSpot 1 and closeSpot 3 remove three
				// characters and "7" is inserted, giving "a7b".
				incoming = incoming.Remove(bracketSpot, closeSpot - bracketSpot + 1);
				incoming = incoming.Insert(bracketSpot, theBracketStr);	
			}
		}

		return incoming;
	}

	/// <summary>
	/// After the same substitution as getStringValue, only text equal to "true" ignoring case gives
	/// true; " true", "1" or anything else gives false.
	/// </summary>
	public bool getBoolValue(string incoming) {
		bool doLoop = true;
		int beforSpot = 0;
		while (doLoop) {
			int bracketSpot = VariableParser.firstLocationOfChar('{', incoming, false, false, beforSpot);
			int closeSpot = VariableParser.firstLocationOfChar('}', incoming, false, false, bracketSpot + 1);
			if (bracketSpot < beforSpot || closeSpot < bracketSpot) {
				doLoop = false;
			} else {
				beforSpot = bracketSpot + 1;
				string theBracketStr = incoming.Substring(bracketSpot + 1, closeSpot - bracketSpot - 1);
				VariableAtom vAtom = VariableControl.getVariableAtom(theBracketStr);
				if (vAtom.type == VarType.None)
					continue;
				
				theBracketStr = vAtom.writeValue();
				incoming = incoming.Remove(bracketSpot, closeSpot - bracketSpot + 1);
				incoming = incoming.Insert(bracketSpot, theBracketStr);	
			}
		}

		if (incoming.ToLower() == "true")
			return true;

		return false;
	}
}

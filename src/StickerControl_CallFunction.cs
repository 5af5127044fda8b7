/*
 * Fills the shared StickerControl with an editor for a call-function node: a function-type
 * dropdown and two text fields, each written straight into the CallFunctionStateNode as the user
 * edits. The two static arrays link dropdown positions to enum names and display labels, and
 * setNamePrompt's index checks rely on that same order. After every edit, redoDependencies
 * relabels the fields, shows the second field only for the API types, and has sc recompute its
 * height. setItUp must run first, because it sets sn and every UI reference the handlers use.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StickerControl_CallFunction : MonoBehaviour
{
	public StickerControl sc;

	CallFunctionStateNode sn;

	Dropdown typeDropdown;
	InputField detailInput;
	InputField detailInput2;

	Text subtitleText1;
	Text subtitleText2;

	/// <summary>
	/// Entry i here and entry i in functionType_readable describe the same function type. The
	/// dropdown lists the readable labels, and typeDropdownChanged parses the entry at the chosen
	/// index back into FunctionType.
	/// </summary>
	public static string[] functionType_json = { FunctionType.CustomFunction.ToString(),
												FunctionType.ActivateEvent.ToString(),
												FunctionType.DeactivateEvent.ToString(),
												FunctionType.CallAPI_GET.ToString(),
												FunctionType.CallAPI_POST.ToString(),
												FunctionType.WriteToTextBox.ToString(),
												FunctionType.LinkToURL.ToString(),
												FunctionType.ReloadImageFromServer.ToString() };

	public static string[] functionType_readable = { "Call Custom Function",
												"Activate Event",
												"Deactivate Event",
												"Call an API (GET)",
												"Call an API (POST)",
												"Write to HTML TextBox",
												"Open URL",
												"Reload Image" };


	public void setItUp(CallFunctionStateNode fsn)
	{
		sc = gameObject.GetComponent<StickerControl>();

		sn = fsn;

		sc.titleText.text = "Call Function";

		typeDropdown = sc.addDropdown();
		List<string> tstrings = new List<string>();
		for(int i = 0; i < functionType_readable.Length; ++i)
		{
			tstrings.Add(functionType_readable[i]);
		}
		typeDropdown.ClearOptions();
		typeDropdown.AddOptions(tstrings);

		// Preselects the dropdown from the node's saved functionType, matched through the two
		// parallel arrays.
		sc.setDropDown(typeDropdown, StickerControl_Action.jsonVsReadable(sn.functionType.ToString(), functionType_json, functionType_readable));

		// The listener is attached after preselection, so setting the initial value does not write
		// back to the node.
		typeDropdown.onValueChanged.AddListener(delegate { typeDropdownChanged(value: typeDropdown.value); });

		subtitleText1 = sc.addText();
		subtitleText1.text = "Function Name:";
		detailInput = sc.addInputField();
		detailInput.text = sn.functionDetail;
		detailInput.onValueChanged.AddListener(delegate { detailChanged(value: detailInput.text); });

		subtitleText2 = sc.addText();
		subtitleText2.text = "Secondary Line:";
		detailInput2 = sc.addInputField();
		detailInput2.text = sn.functionDetail2;
		detailInput2.onValueChanged.AddListener(delegate { detailChanged2(value: detailInput2.text); });

		redoDependencies();
	}

	void setNamePrompt()
	{
		// Only GET (3) and POST (4) use the second line. For every other type it is hidden, but
		// its text and sn.functionDetail2 are kept.
		bool toLine2 = false;
		if(typeDropdown.value == 0) //call
		{
			subtitleText1.text = "Function Name:";
		}
		else if(typeDropdown.value == 1 || typeDropdown.value == 2) //activate event, deactivate event
		{
			subtitleText1.text = "Event Name:";
		}
		else if(typeDropdown.value == 3) //call api GET
		{
			subtitleText1.text = "API GET URL:";
			subtitleText2.text = "Save to Var (optional):";
			toLine2 = true;
		}
		else if(typeDropdown.value == 4) //call api POST
		{
			subtitleText1.text = "API POST URL:";
			subtitleText2.text = "Content to Post:";
			toLine2 = true;
		}
		else if(typeDropdown.value == 5) //write to textbox
		{
			subtitleText1.text = "Text:";
		}
		else if(typeDropdown.value == 6)
		{
			subtitleText1.text = "URL:";
		}
		else if(typeDropdown.value == 7)
		{
			subtitleText1.text = "Image URL:";
		}

		subtitleText2.gameObject.SetActive(toLine2);
		detailInput2.gameObject.SetActive(toLine2);
	}

	public void typeDropdownChanged(int value)
	{
		// For example, dropdown value 4 gives "CallAPI_POST", which is parsed to
		// FunctionType.CallAPI_POST.
		string elementString = functionType_json[value];
		sn.functionType = (FunctionType)Enum.Parse(typeof(FunctionType), elementString);

		redoDependencies();
	}

	public void detailChanged(string value)
	{
		sn.functionDetail = value;

		redoDependencies();
	}

	public void detailChanged2(string value)
	{
		sn.functionDetail2 = value;

		redoDependencies();
	}

	void redoDependencies()
	{
		setNamePrompt();
		sc.resetHeight();
	}
}

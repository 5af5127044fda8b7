/*
 * Fills the shared StickerControl with an editor for an event node, with every control writing
 * into the EventStateNode. It has a type dropdown and a detail control, which is a dropdown of
 * objects or keys or a text field for TimePassed. It also has "Starts Active" and "Takes Focus"
 * toggles and a custom event name. The detail options depend on the type, so typeChanged rebuilds
 * them before saving a detail. redoDependencies then shows the control that fits the type, hides
 * everything except the type dropdown when the type is None, and has the sticker recompute its
 * height.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StickerControl_Event : MonoBehaviour
{
	public StickerControl sc;

	EventStateNode sn;

	InputField customEventName;

	Dropdown eventTypeDropdown;
	Dropdown eventDetailDropdown;
	InputField eventDetailInput;

	Toggle startsActiveToggle;
	Toggle takesFocusToggle;

	Text subtitleText1;
	Text subtitleText2;

	/// <summary>
	/// Each character here becomes one key option, giving 45 single-key options. The 8 named keys
	/// in allowedKeysBonus follow in order, for 53 options in all.
	/// </summary>
	public static string allowedKeys = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890-=,./;'[]";
	public static string[] allowedKeysBonus = {"Spacebar",
												"Enter",
												"Tab",
												"Shift",
												"Left Arrow",
												"Right Arrow",
												"Up Arrow",
												"Down Arrow" };

	public void setItUp(EventStateNode esn)
	{
		sc = gameObject.GetComponent<StickerControl>();

		sn = esn;

		sc.titleText.text = "Event";

		eventTypeDropdown = sc.addDropdown();
		eventTypeDropdown.ClearOptions();
		List<string> tstrings = new List<string>();
		tstrings.Add(EventTypeEnum.None.ToString());
		tstrings.Add(EventTypeEnum.ObjectClick.ToString());
		tstrings.Add(EventTypeEnum.KeyPressed.ToString());
		tstrings.Add(EventTypeEnum.KeyHeld.ToString());
		tstrings.Add(EventTypeEnum.KeyUp.ToString());
		tstrings.Add(EventTypeEnum.TimePassed.ToString());
		eventTypeDropdown.AddOptions(tstrings);

		// The branch order matches the order of tstrings above. Any other eventType falls back to
		// option 0, None.
		if(sn.eventType == EventTypeEnum.None)
		{
			eventTypeDropdown.value = 0;
		}
		else if(sn.eventType == EventTypeEnum.ObjectClick)
		{
			eventTypeDropdown.value = 1;
		}
		else if(sn.eventType == EventTypeEnum.KeyPressed)
		{
			eventTypeDropdown.value = 2;
		}
		else if(sn.eventType == EventTypeEnum.KeyHeld)
		{
			eventTypeDropdown.value = 3;
		}
		else if(sn.eventType == EventTypeEnum.KeyUp)
		{
			eventTypeDropdown.value = 4;
		}
		else if(sn.eventType == EventTypeEnum.TimePassed)
		{
			eventTypeDropdown.value = 5;
		}
		else
		{
			eventTypeDropdown.value = 0;
		}

		// The listener is attached after the initial value is set, so preselection does not call
		// typeChanged.
		eventTypeDropdown.onValueChanged.AddListener(delegate { typeChanged(value: eventTypeDropdown.value); });

		eventDetailDropdown = sc.addDropdown();

		//set detailDropdown
		setDetailDropdown();

		eventDetailDropdown.onValueChanged.AddListener(delegate { detailsChanged(value: eventDetailDropdown.value); });

		eventDetailInput = sc.addInputField();
		eventDetailInput.text = sn.eventDetails;
		eventDetailInput.onValueChanged.AddListener(delegate { detailsChanged(value: eventDetailInput.text); });

		startsActiveToggle = sc.addToggle();
		startsActiveToggle.isOn = sn.startsActive;
		startsActiveToggle.transform.Find("Label").GetComponent<Text>().text = "Starts Active";
		startsActiveToggle.onValueChanged.AddListener(delegate { startsActiveChanged(value: startsActiveToggle.isOn); });

		takesFocusToggle = sc.addToggle();
		takesFocusToggle.isOn = sn.takesFocus;
		takesFocusToggle.transform.Find("Label").GetComponent<Text>().text = "Takes Focus";
		takesFocusToggle.onValueChanged.AddListener(delegate { takesFocusChanged(value: takesFocusToggle.isOn); });

		subtitleText1 = sc.addText();
		subtitleText1.text = "Event Name:";
		customEventName = sc.addInputField();
		customEventName.text = sn.customEventName;
		customEventName.onValueChanged.AddListener(delegate { nameChanged(value: customEventName.text); });

		redoDependencies();
	}

	void setDetailDropdown()
	{
		eventDetailDropdown.ClearOptions();
		// For None and TimePassed, the dropdown is left with no options.
		if(sn.eventType == EventTypeEnum.ObjectClick)
		{
			ScriptorControl.instance.objectList.initObjectList(eventDetailDropdown);
		}
		else if(sn.eventType == EventTypeEnum.KeyPressed || sn.eventType == EventTypeEnum.KeyHeld || sn.eventType == EventTypeEnum.KeyUp)
		{
			List<string> allKeys = new List<string>();
			
			for(int i = 0; i < allowedKeys.Length; ++i)
			{
				allKeys.Add(allowedKeys[i].ToString());
			}
			
			for(int i = 0; i < allowedKeysBonus.Length; ++i)
			{
				allKeys.Add(allowedKeysBonus[i]);
			}

			eventDetailDropdown.AddOptions(allKeys);
		}

		// The detail is matched by option text, such as a key label or an object name.
		for(int i = 0; i < eventDetailDropdown.options.Count; ++i)
		{
			if(eventDetailDropdown.options[i].text == sn.eventDetails)
			{
				eventDetailDropdown.value = i;
				break;
			}
		}
	}

	public void nameChanged(string value)
	{
		sn.customEventName = value;
	}

	public void typeChanged(int value)
	{
		// The type is parsed from the option text, so the strings added in setItUp must stay exact
		// EventTypeEnum names.
		sn.eventType = (EventTypeEnum)Enum.Parse(typeof(EventTypeEnum),eventTypeDropdown.options[value].text);

		// The option list has to be rebuilt for the new type. sn.eventDetails is reselected if it
		// appears among the new options; otherwise it takes the option shown, the first.
		setDetailDropdown();
		// TimePassed produces no options, so the detail is not overwritten here and
		// sn.eventDetails keeps its previous value.
		if(eventDetailDropdown.options.Count > 0) { detailsChanged(eventDetailDropdown.value); }

		redoDependencies();
	}

	public void detailsChanged(int value)
	{
		// Stores the option's text, such as "Enter" or an object name, never its index.
		string detail = eventDetailDropdown.options[value].text;
		sn.eventDetails = detail;

		redoDependencies();
	}

	/// <summary>
	/// The text field's overload writes the same sn.eventDetails as the dropdown overload, so each
	/// overwrites the other's value.
	/// </summary>
	public void detailsChanged(string value)
	{
		sn.eventDetails = value;

		redoDependencies();
	}

	public void startsActiveChanged(bool value)
	{
		sn.startsActive = value;

		redoDependencies();
	}

	public void takesFocusChanged(bool value)
	{
		sn.takesFocus = value;

		redoDependencies();
	}

	void redoDependencies()
	{
		bool typeIsNone = (sn.eventType == EventTypeEnum.None);
		// TimePassed shows the text field, ObjectClick and the key types show the dropdown, and
		// None shows neither.
		eventDetailInput.gameObject.SetActive(!typeIsNone && sn.eventType == EventTypeEnum.TimePassed);
		eventDetailDropdown.gameObject.SetActive(!typeIsNone && sn.eventType != EventTypeEnum.TimePassed);
		takesFocusToggle.gameObject.SetActive(!typeIsNone);
		startsActiveToggle.gameObject.SetActive(!typeIsNone);
		subtitleText1.gameObject.SetActive(!typeIsNone);
		customEventName.gameObject.SetActive(!typeIsNone);

		sc.resetHeight();
	}
}

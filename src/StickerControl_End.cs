using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Panel for a scene-end node: the next scene and, if one is chosen, the transition text.
/// </summary>
public class StickerControl_End : MonoBehaviour {
	public StickerControl sc;
	EndStateNode sn;

		Dropdown nextScriptDropdown;
		InputField transitionTextField;
		Text subtitleText1;
		Text subtitleText2;
		
	public void setItUp(EndStateNode esn)
	{
		sc = gameObject.GetComponent<StickerControl>();
		sn = esn;
		
		sc.titleText.text = "End Scene";
		
		subtitleText1 = sc.addText();
		subtitleText1.text = "Next Scene:";
		nextScriptDropdown = sc.addDropdown();
		
		List<string> dropDownContent = new List<string>();
		// "None" takes index 0, so scene i shows at dropdown index i + 1. If sn.nextScript names
		// no saved scene, the selection and the node fall back to "None".
		dropDownContent.Add ("None");
		int switchToDropdownFromScene = 0;
		List<SceneInfo> sceneInfoList = SaveToPrefs.grabSceneInfoList (GameControl.instance.projectName);
		
		for (int i = 0; i < sceneInfoList.Count; i++) 
		{
			dropDownContent.Add(sceneInfoList[i].title);
			if(sceneInfoList[i].title == sn.nextScript){
				switchToDropdownFromScene = i + 1;
			}
		}
		
		nextScriptDropdown.ClearOptions();
		nextScriptDropdown.AddOptions(dropDownContent);
		// This is set before the listener is added, so loading does not write sn.nextScript back
		// through it; the line after stores the shown scene, "None" for one that is not saved.
		nextScriptDropdown.value = switchToDropdownFromScene;
		sn.nextScript = dropDownContent[switchToDropdownFromScene];
		
		nextScriptDropdown.onValueChanged.AddListener(delegate{nextScriptChanged(nextScriptDropdown.value);});
		

		subtitleText2 = sc.addText();
		subtitleText2.text = "Transition Text:";
		transitionTextField = sc.addInputField();
		transitionTextField.text = sn.transitionText;
		transitionTextField.onValueChanged.AddListener(delegate{transitionTextChanged(transitionTextField.text);});


		redoDependencies();
	}
	
	public void nextScriptChanged(int value){
		sn.nextScript = nextScriptDropdown.options[value].text;
		redoDependencies ();
	}
	
	public void transitionTextChanged(string value){
		sn.transitionText = value;
	}
	void redoDependencies(){
		// The node stores the literal "None" when no next scene is picked, and that value hides
		// the transition text.
		bool showTextStuff = sn.nextScript != "None";
		
		subtitleText2.gameObject.SetActive(showTextStuff);
		transitionTextField.gameObject.SetActive(showTextStuff);
		
		sc.resetHeight();
	}

}

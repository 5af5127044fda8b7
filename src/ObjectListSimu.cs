/*
 * Holds name lists and lookup dictionaries for scene objects, and fills UI dropdowns from the
 * scene's objects. Start and StartUp both reset every collection to empty, so StartUp can clear
 * them again later. initObjectList lists scene objects after a placeholder entry.
 * SetActionList_new lists the actions of one named object in readable form.
 */
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;

// Accessible object from scripts
public class ObjectListSimu : MonoBehaviour
{
    //All characters and objects in scene
    public List<string> charNameList;
    public List<string> ownerList;
    public List<string> allObjects; //This will be over written to store all objects names in the scene including characters.
    public Dictionary<string, string> IDNameToRefrenceName;
    public Dictionary<string, List<string>> objParamDict;
    public bool hasntRun;

    public List<Sprite> heads; //List of sprites
    public Dictionary<string, Sprite> charHeadsDict; //A dictionary to store sprites

    void Start()
    {
        hasntRun = true;
        charNameList = new List<string>();
        ownerList = new List<string>();
        IDNameToRefrenceName = new Dictionary<string, string>();
        allObjects = new List<string>();
        objParamDict = new Dictionary<string, List<string>>();
        charHeadsDict = new Dictionary<string, Sprite>();
    }

    public void StartUp()
    {
        hasntRun = true;
        charNameList = new List<string>();
        ownerList = new List<string>();
        IDNameToRefrenceName = new Dictionary<string, string>();
        allObjects = new List<string>();
        objParamDict = new Dictionary<string, List<string>>();
        charHeadsDict = new Dictionary<string, Sprite>();
    }

    public string GetReferenceName(string IDname)
    {
        // An unknown ID throws KeyNotFoundException instead of returning a default.
        return IDNameToRefrenceName[IDname];
    }

    /// <summary>
    /// Finds the position of the first matching value, then returns the key at that same position.
    /// This relies on a Dictionary's Keys and Values enumerating in the same order. If the value is
    /// absent, i equals the count, no key matches and the result is "none".
    /// </summary>
    public string GetIDName(string refrenceName)
    {
        int i = 0;
        foreach (string objectRefName in IDNameToRefrenceName.Values)
        {
            if(objectRefName == refrenceName)
            {
                break;
            }
            i++;
        }

        int k = 0;
        foreach (string objectIDName in IDNameToRefrenceName.Keys)
        {
            if(k == i)
            {
                return objectIDName;
            }
            k++;
        }

        return "none";
    }

    public void initObjectList(Dropdown lb)
    {
        initObjectList(lb, false, false);
    }

    /// <summary>
    /// Entry 0 is always the placeholder, either "Default" or "None". When no filter is applied,
    /// scene object i appears at index i+1. justTextObjects keeps only objects with a text
    /// component.
    /// </summary>
    public void initObjectList(Dropdown lb, bool justTextObjects, bool noneToDefault)
    {
        List<Dropdown.OptionData> menuOptions = new List<Dropdown.OptionData>();

        lb.ClearOptions();

        if (noneToDefault)
        {
            menuOptions.Add(new Dropdown.OptionData("Default"));
        }
        else
        {
            menuOptions.Add(new Dropdown.OptionData("None"));
        }

        for (int i = 0; i < SceneSaveLoadInstance.instance.sceneObjects.Count; i++)
        {
            Dropdown.OptionData op = new Dropdown.OptionData(SceneSaveLoadInstance.instance.sceneObjects[i].name);

            if (!justTextObjects || SceneSaveLoadInstance.instance.sceneObjects[i].myText != null)
            {
                menuOptions.Add(op);
            }
        }
        lb.AddOptions(menuOptions);
    }

    public void SetActionList_new(string objectName, Dropdown dd)
    {
        // A null name or "Sound Box" returns before clearing, so the dropdown keeps its old
        // options.
        if (objectName == null)
        {
            return;
        }

        if (objectName == "Sound Box")
        {
            return;
        }

        dd.ClearOptions();
        List<Dropdown.OptionData> menuOptions = new List<Dropdown.OptionData>();
        menuOptions.Add(new Dropdown.OptionData("None"));

        GameObject g = SceneSaveLoadInstance.instance.findGameObject(objectName);
        // By this point the options are already cleared, so an unknown object leaves the dropdown
        // empty, without even "None".
        if (g == null)
        {
            return;
        }

        ObjectControl oc = g.GetComponent<ObjectControl>();


        List<ObjectControl.Actions> al = oc.myActionList;
        foreach (ObjectControl.Actions a in al)
        {
            // Each action's name is converted through StickerControl_Action.jsonVsReadable, using
            // its action_json and action_readable tables.
            menuOptions.Add(new Dropdown.OptionData(StickerControl_Action.jsonVsReadable(a.ToString (), StickerControl_Action.action_json, StickerControl_Action.action_readable)));
        }

        dd.AddOptions(menuOptions);
    }


}

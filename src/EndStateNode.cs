/*
 * Final node of a state script. When run, it either reveals the game-end panel or, when nextScript
 * names another scene, shows the scene transition and, from the transition's callback, moves the
 * scenario on to that scene. The transition text and a map of variable pairs travel with the node:
 * toDict flattens them into a string dictionary and fromDict rebuilds them, and both then hand off
 * to the base StateNode. Renaming objects or variables rewrites the transition text in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;



public class EndStateNode: StateNode
{
    
    /// <summary>
    /// "None" means there is no following scene; run then shows the end panel instead.
    /// </summary>
    public string nextScript;
    public string transitionText;
    public Dictionary<string,string> variablePairs;
    public EndStateNode():base()
    {
        nextScript = "None";
        type = "end";
        transitionText = "None";
        name = "End Sticker";
        variablePairs = new Dictionary<string,string>();
    }
    
    /// <summary>
    /// Newtonsoft matches these parameter names to JSON property names, so renaming a parameter
    /// changes which field it reads.
    /// </summary>
    [JsonConstructor]
    public EndStateNode(Dictionary<string, string> variablePairs, string nextScript, string transitionText, string name, int next, bool els, int index, float posX, float posY, List<int> choices, bool done, string type) : base(name, next, els, index, posX, posY, choices, done, type)
    {
        this.nextScript = nextScript;
        this.variablePairs = variablePairs;
        this.transitionText = transitionText;
    }
    
    public override string writeForTranscript()
    {
        string s = "To Scene: " + this.nextScript + "\r\n";
        return s;      
    }
    
    public override bool doIContainText(string theText)
    {
        if(SafeContains(nextScript,theText))
        {
            return true;
        }

        return false;
    }
    
    public override string getType()
    {
        return "end";
    }
    

    public override void replaceObjectName(string origName, string newName)
    {
        // Only references written as {Name. are touched, so "{Ball.value}" becomes "{Box.value}"
        // while a bare "Ball" stays.
        this.transitionText = this.transitionText.Replace("{" + origName + ".", "{" + newName + ".");
    }

    //refactoring replace for variable and object names, common code to shrink the size of ScriptManager
    public override void replaceVariableName(string origName, string newName)
    {
        if (this.transitionText != null)
        {
            // Plain substring replace: every occurrence of origName changes, including inside
            // longer names.
            this.transitionText = this.transitionText.Replace (origName, newName);
        }
    }
    
    public void AddVariablePair(string vari1, string vari2)
    {
        // The key is the second argument and the value the first. The first pair stored for a key
        // wins; later calls with the same vari2 are ignored rather than throwing.
        if (!variablePairs.ContainsKey(vari2))
        {
            variablePairs.Add(vari2, vari1);
        }
        
    }
    
    public override void run(GameObject info)
    {        
        if(this.nextScript == "None")
        {
            // Requires a SceneCanvas object with a GameEnd child in the loaded scene; no
            // transition is shown on this path.
            GameObject SceneCanvas = GameObject.Find ("SceneCanvas");
            GameObject GameEnd = SceneCanvas.transform.Find ("GameEnd").gameObject;
            GameEnd.SetActive(true);
        }
        else
        {
            // Stored statically so the text survives the scene load started from the transition
            // callback; the end panel's replay goes back to the one before.
            GameControl.previousTransitionText = GameControl.transitionText;
            GameControl.transitionText = this.transitionText;

            // The scene switch waits for OnTransitionShowing, which SceneTransition invokes once
            // its panel is filled, or at once if the panel was already covering.
            GameControl.instance.transition.Show(OnTransitionShowing);
        }
    }

    private void OnTransitionShowing()
    {
        SceneSaveLoadInstance sceneSaveLoad = SceneSaveLoad.instance;
        GameControl.instance.sceneName = this.nextScript;
        GameControl.instance.scriptorSceneControl.addBlocker();
        sceneSaveLoad.nextSceneInScenario();
    }

    public override Dictionary<string, string>toDict(Dictionary<string, string> dict)
    {
        dict.Add("nextScript", nextScript);
        dict.Add("transitionText", transitionText);

        string varPairs = string.Empty;

        //lazy foreach here, wouldn't actually use this in the game
        foreach (string key in variablePairs.Keys)
        {
            // Each pair is written as ;value$key, so {a: b} gives ";b$a", and a non-empty result
            // always starts with ';'.
            varPairs += ";" + variablePairs[key] + "$" + key;
            
        }
        
        dict.Add ("variablePairs", varPairs);
        
        return base.toDict(dict);
    }
    
    public override void fromDict(Dictionary<string, string> dict)
    {
        // These defaults cover dictionaries written without these keys.
        nextScript = "None";
        transitionText = "None";
        
        if (dict.ContainsKey("nextScript"))
        {
            nextScript = dict["nextScript"];
        }
        if (dict.ContainsKey("transitionText"))
        {
            transitionText = dict["transitionText"];
        }
        if (dict.ContainsKey("variablePairs"))
        {
            string variablePairsString = dict ["variablePairs"];
            // example is 
            // value1$key1;value2$key2
            
            string[] varPairs = variablePairsString.Split (';');
            foreach (string varPair in varPairs)
            {
                // The empty segment before the first ';' splits into one part and is skipped by
                // the length check, as is any part with more than one '$'. Entries are added to
                // what the dictionary already holds, and a key already present makes
                // Dictionary.Add throw.
                string[] keyValue = varPair.Split ('$');
                if (keyValue.Length == 2)
                {
                    variablePairs.Add (keyValue [1], keyValue [0]);
                }
                
            }
            
            
        }

        
        base.fromDict(dict);
    }





   
    
}

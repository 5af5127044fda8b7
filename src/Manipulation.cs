/*
 * Holds string lists keyed by string; Newtonsoft builds it through the marked constructor,
 * matching its parameter to a JSON member named dictNodes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;
using Newtonsoft.Json;



[Serializable]
public class Manipulation {

	

    public Dictionary<string, List<string> > characterManipulations;

    

	public Manipulation() 
	{
        characterManipulations = new Dictionary<string, List<string>>();
	}

    [JsonConstructor]
    public Manipulation(Dictionary<string, List<string>> dictNodes)
    {
        this.characterManipulations = dictNodes;
    }
}

/*
 * Each Awake overwrites the static instance, so the last awakened one wins.
 */
using UnityEngine;

public class ScriptorControl : MonoBehaviour {

    public static ScriptorControl instance;
    public ObjectListSimu objectList;

    void Awake() {
        instance = this;
    }
	
}

/*
 * Requests the file at folder under the streaming assets path and logs its text once, after
 * loading finishes.
 */
using UnityEngine;
 
public class StreamingWWW : MonoBehaviour
{  
     public string folder;
     private WWW www;
     private bool once;
     
    void Start () 
    {
         www = new WWW(Application.streamingAssetsPath + "/" + folder);
         once = true;
    }
     
    void Update()
    {
         if (www.isDone && once) {
             Debug.Log(www.text + "went");
             once = false;
         }
    }
}

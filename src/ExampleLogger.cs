/*
 * Drives the shared logger from keyboard input during play. A run labelled "level" begins in Start
 * and ends in OnDestroy. Arrow keys log Move actions whose JSON payload holds the direction under
 * "key". W, A, S and D log the pick, put, edit and delete item actions with no payload. Space ends
 * the current run and begins a new one.
 */
using UnityEngine;
using SimpleJSON;

public class ExampleLogger : MonoBehaviour
{
    void Start()
    {
        TheLogger.instance.BeginRun("level", null);
    }

    void OnDestroy()
    {
        Debug.Log("ExampleLogger");
        TheLogger.instance.EndRun(null);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            JSONClass json = new JSONClass();
            json["key"] = "up";
            TheLogger.instance.TakeAction(LogActionType.Move, json);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            JSONClass json = new JSONClass();
            json["key"] = "down";
            TheLogger.instance.TakeAction(LogActionType.Move, json);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            JSONClass json = new JSONClass();
            json["key"] = "left";
            TheLogger.instance.TakeAction(LogActionType.Move, json);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            JSONClass json = new JSONClass();
            json["key"] = "right";
            TheLogger.instance.TakeAction(LogActionType.Move, json);
        }

        if (Input.GetKeyDown(KeyCode.W))
            TheLogger.instance.TakeAction(LogActionType.PickItem, null);
        if (Input.GetKeyDown(KeyCode.A))
            TheLogger.instance.TakeAction(LogActionType.PutItem, null);
        if (Input.GetKeyDown(KeyCode.S))
            TheLogger.instance.TakeAction(LogActionType.EditItem, null);
        if (Input.GetKeyDown(KeyCode.D))
            TheLogger.instance.TakeAction(LogActionType.DeleteItem, null);

        // RUN
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // EndRun comes before BeginRun so the open run is closed before its replacement
            // starts.
            TheLogger.instance.EndRun(null);
            TheLogger.instance.BeginRun("level", null);
        }
    }
}

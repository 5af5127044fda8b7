/// <summary>
/// Serializable function kinds, from custom functions to GET and POST API calls.
/// </summary>
[System.Serializable]
public enum FunctionType
{
    CustomFunction,
    ActivateEvent,
    DeactivateEvent,
    CallAPI_GET,
    WriteToTextBox,
    LinkToURL,
    ReloadImageFromServer,
    CallAPI_POST
}

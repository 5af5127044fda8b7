/// <summary>
/// Serializable event triggers: object clicks, key states, elapsed time, or None.
/// </summary>
[System.Serializable]
public enum EventTypeEnum
{
    ObjectClick,
    KeyPressed,
    KeyHeld,
    KeyUp,
    TimePassed,
    None
}

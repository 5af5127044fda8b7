/// <summary>
/// None is the last member.
/// </summary>
public enum StickerType
{
    Action,
    Dialogue,
    Choice,
    If,
    End,
    Start,
    Variable,
    Sound,
    Event,
    CallFunction,
    CustomFunction,
    None
}

/// <summary>
/// Order must match the type dropdown options in the variable editor.
/// </summary>
public enum VarType
{
    Float,
    Int,
    String,
    Boolean,
    None
}

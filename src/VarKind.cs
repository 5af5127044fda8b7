/// <summary>
/// Order must match the kind dropdown options in the variable editor.
/// </summary>
public enum VarKind
{
    Independent,
    Dependent,
    None,
    Null
}

/// <summary>
/// Comparison kinds, from Equals through NotEqual, with None listed last.
/// </summary>
enum EvalType
{
    Equals,
    Greater,
    Less,
    Greater_OR,
    Less_OR,
    NotEqual,
    None
}

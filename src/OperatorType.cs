/// <summary>
/// Expression term kinds: a value, a variable, arithmetic operators or a parenthesis.
/// </summary>
enum OperatorType
{
    Value,
    Variable,
    Add,
    Subtract,
    Multiply,
    Divide,
    Power,
    Parenthesis
}

/// <summary>
/// The kind of a formula value as the value sources report it (IExpressionSource).
/// </summary>
public enum ExpressionDefinition
{
    None = 0,
    Undefined = 1,
    Null = 2,
    Boolean = 3,
    String = 4,
    Number = 5,
    Object = 6,
    Decimal = 7,
    Double = 8,
    Empty = None,
    Reference = Object
}

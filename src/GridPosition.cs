/// <summary>
/// Mutable value type that holds a row and a column; its default is row zero, column zero.
/// </summary>
public struct GridPosition
{
    public int Row;
    public int Column;
}

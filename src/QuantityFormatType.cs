/// <summary>
/// Format-argument positions of the quantity in the transaction description texts: the trade
/// descriptions pass the quantity as argument 4 (after position and instrument codes and names),
/// the income descriptions pass it first.
/// </summary>
public static class QuantityFormatType
{
    public const int Default = 0;

    public const int Long = 4;
}

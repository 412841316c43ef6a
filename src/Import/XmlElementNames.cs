/// <summary>
/// Element names of the trade expense formula XML (the brokerage formula file's expenses).
/// </summary>
public static class XmlElementNames
{
    public const string Name = "Name";
    public const string Description = "Description";
    public const string Order = "Order";
    public const string AccountChargeType = "AccountChargeType";
    public const string IsCurrencyDifferent = "IsCurrencyDifferent";
    public const string Currency = "Currency";
    public const string Formula = "Formula";
    public const string IsEnabled = "IsEnabled";
}

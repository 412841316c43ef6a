/// <summary>
/// The rule sets the model rule classes name with nameof (InstrumentFormulaValidator).
/// </summary>
public enum ValidationRuleSet
{
    ObjectValidation
}

namespace PortfolioManager.Properties
{
    /// <summary>
    /// Titles of the formula parameter editors (CurrencyParameterDescriptor), each its own name as
    /// a marker (the program's texts are not in its sources). Partial: other areas may add their
    /// own texts.
    /// </summary>
    internal static partial class MiscResources
    {
        public static string Currencies => nameof(Currencies);
    }
}

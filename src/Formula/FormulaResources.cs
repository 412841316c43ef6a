using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// The names the testing value rules (TestingValueValidator) take from the data model's resource
/// table: the rule set the model rules define for saving, and the name a testing value's Name
/// property is reported under.
/// </summary>
internal static class DataModel
{
    public static string DatabaseModelObjec_ValidationRuleSet_Name => TransactionAction.Save;

    public static string TestingValueBaseObject_Property_Name_Name => "Name";
}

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
    /// Titles of the formula parameter editors (CurrencyParameterDescriptor). Partial: other
    /// areas may add their own texts.
    /// </summary>
    internal static partial class MiscResources
    {
        public static string Currencies => "Currency";
    }
}

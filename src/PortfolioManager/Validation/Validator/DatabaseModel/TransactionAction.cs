namespace PortfolioManager.Validation.Validator.DatabaseModel
{
    /// <summary>
    /// Rule set names the model validators pass to ValidateObject for a given action.
    /// </summary>
    internal static class TransactionAction
    {
        /// <summary>
        /// The rule set the model rules define for saving an object.
        /// </summary>
        public static readonly string Save = ResourceStrings.Lookup(-467416225);
    }
}

/// <summary>
/// Rule set names the model rule classes register under (PropertyObjectTabValidations.cs).
/// </summary>
internal static class Constants
{
    /// <summary>
    /// The rule set run when a changed object is saved: the one the sibling rule classes name
    /// through ResourceStrings.Lookup(-467416225) and the validators request as
    /// TransactionAction.Save.
    /// </summary>
    public static readonly string ChangeValidation = ResourceStrings.Lookup(-467416225);
}

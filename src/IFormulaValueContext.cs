/*
 * Context for a saved formula value: its type-safe saved-value ID, the user, settable references
 * to an output field formula, custom grid column and trade expense formula, the owner type, and
 * the value as an untyped object.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;

public interface IFormulaValueContext
{
    TypeSafeObjectID<SavedValueBaseObject> TypeSafeSavedValueBaseObjectID { get; }
    UserObject UserObject { get; set; }
    OutputFieldFormulaObject OutputFieldFormulaObject { get; set; }
    CustomGridColumnObject CustomGridColumnObject { get; set; }
    TradeExpenseFormulaObject TradeExpenseFormulaObject { get; set; }
    SavedValueOwnerType SavedValueOwnerType { get; set; }
    object ValueAsObject { get; }
}

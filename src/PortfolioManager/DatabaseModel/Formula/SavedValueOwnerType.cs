/*
 * Identifies which kind of object, such as a formula alert, grid column or conversion map, owns a
 * saved value.
 */
namespace PortfolioManager.DatabaseModel.Formula
{
    public enum SavedValueOwnerType
    {
        OutputFieldFormula,
        TradeExpenseFormula,
        CustomGridColumn,
        CurrencyConversionMap,
        ConditionFormulaAlert,
        MessageFormulaAlert
    }
}

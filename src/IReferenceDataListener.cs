/*
 * Shared callback base for reference data: formulas load per user session, while currencies and
 * markets load without a session; most listener contracts here derive from it.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Util;

public interface IReferenceDataListener : IView {
    void OnFormulasLoaded(UserSession unit, IObjectCollection<FormulaObject> objs);
    void OnCurrenciesLoaded(IObjectCollection<CurrencyObject> objs);
    void OnMarketsLoaded(IObjectCollection<MarketObject> objs);
}

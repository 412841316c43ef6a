/*
 * Income window exposing its view model, both page models and the income record, each typed to the
 * same listener parameter.
 */
using PortfolioManager.DatabaseModel;

public interface IIncomeWindow<T0> where T0 : IReferenceDataListener {
    PortfolioViewModelBase<T0> This { get; }
    PageOneModel<T0> IncomeWindowPageOneModel { get; }
    PageTwoModel<T0> IncomeWindowPageTwoModel { get; }
    IncomeBaseObject IncomeBaseObject { get; }
}

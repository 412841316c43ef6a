/*
 * Declares view callback contracts that each extend IReferenceDataListener and IView. Most follow
 * one shape: an Added callback receives the session and an IObjectCollection, and a Changed
 * callback receives an IPersistentObjectSet, which adds Refresh, Current and created, changed and
 * deleted handlers. The import and alert contracts also share error reporting and text parsing
 * members with identical signatures.
 */
using System.Collections.Generic;
using PortfolioManager.Controller;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Formula.Parameter;
using PortfolioManager.Presenter.Formula.Testing;
using PortfolioManager.Util;

public interface IAccountObserver : IReferenceDataListener, IView
{
    void OnAccountsAdded( UserSession session, IObjectCollection<AccountObject> accounts );
    /// <summary>
    /// Unlike the Added callback, this one receives an IPersistentObjectSet, so the view can
    /// refresh it or subscribe to its events.
    /// </summary>
    void OnAccountsChanged( UserSession session, IPersistentObjectSet<AccountObject> accounts );
    void OnAccountChanged( UserSession session, AccountObject account );
}

public interface IImportHandler : IReferenceDataListener, IView
{
    void OnCsvTemplatesAdded( UserSession session, IObjectCollection<CsvDataTemplateObject> templates );
    void OnCsvTemplatesChanged( UserSession session, IPersistentObjectSet<CsvDataTemplateObject> templates );
    /// <summary>
    /// Takes the concrete Errors type rather than the IReadOnlyErrors view that ValidatorBase
    /// exposes.
    /// </summary>
    void ReportErrors( Errors errors );
    void ProcessItems( IEnumerable<ImportedFormula> items );
    /// <summary>
    /// Follows the Try pattern: the bool reports success and result carries the parsed text.
    /// </summary>
    bool TryParseField( string text, string fieldName, out string result );
    bool TryParseValue( string text, out string result );
}

/// <summary>
/// All fourteen callbacks take the same UserSession and IObjectCollection of ParameterBaseObject,
/// and none receives an IPersistentObjectSet.
/// </summary>
public interface IParameterObserver : IReferenceDataListener, IView
{
    void OnParametersInserted( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersRemoved( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersUpdated( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParameterWindowGRequested( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersSaved( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersDeleted( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersLoaded( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersValidated( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersRefreshed( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersCleared( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersCopied( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersMoved( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnTradeGroupUnionsRequested( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
    void OnParametersImported( UserSession session, IObjectCollection<ParameterBaseObject> parameters );
}

public interface IAccountTransactionObserver : IReferenceDataListener, IView
{
    void OnAccountTransactionsAdded( UserSession session, IObjectCollection<AccountTransactionObject> transactions );
    void OnAccountTransactionsChanged( UserSession session, IPersistentObjectSet<AccountTransactionObject> transactions );
}

/// <summary>
/// Combines an editable named item with a way to push a new name to it through NotifyName.
/// </summary>
public interface IEntityNotifier : IEditable, IReferenceDataListener, IView
{
    void NotifyName( string name );
}

public interface ITestingDataObserver : IReferenceDataListener, IView
{
    /// <summary>
    /// Follows the Try pattern, so the presenter is only meaningful when the call returns true.
    /// </summary>
    bool TryGetSelectPresenter( out SelectDomainPresenter presenter );
    /// <summary>
    /// Receives an IObjectSet, which can open a nested session, unlike the IPersistentObjectSet
    /// passed to OnDomainEntriesChanged.
    /// </summary>
    void ShowReportDataDialog( UserSession session, IObjectSet<TestingDataSetObject> dataSets, DomainEntryBase domainEntry );
    void OnDomainEntriesChanged( UserSession session, IPersistentObjectSet<TestingDataSetObject> dataSets );
}

public interface ITradeGroupObserver : IReferenceDataListener, IView
{
    void OnTradeGroupsAdded( UserSession session, IObjectCollection<TradeGroupObject> tradeGroups );
    void OnTradeGroupsChanged( UserSession session, IPersistentObjectSet<TradeGroupObject> tradeGroups );
}

public interface IAlertObserver : IReferenceDataListener, IView
{
    void OnAlertsAdded( UserSession session, IObjectCollection<AlertObject> alerts );
    void OnAlertsChanged( UserSession session, IPersistentObjectSet<AlertObject> alerts );
    /// <summary>
    /// A deletion passes only a typed id for the alert, not the object or a set.
    /// </summary>
    void OnAlertDeleted( UserSession session, TypeSafeObjectID<AlertObject> alertId );
    void ReportErrors( Errors errors );
    /// <summary>
    /// These four members repeat the signatures in IImportHandler, so one class implementing both
    /// can satisfy each pair with a single method.
    /// </summary>
    void ProcessItems( IEnumerable<ImportedFormula> items );
    bool TryParseField( string text, string fieldName, out string result );
    bool TryParseValue( string text, out string result );
}

public interface IDataFeedObserver : IReferenceDataListener, IView
{
    void OnFeedAdded( UserSession session, DataFeedManager manager );
    /// <summary>
    /// A started feed is reported with both its manager and the ActiveDataFeed.
    /// </summary>
    void OnFeedStarted( UserSession session, DataFeedManager manager, ActiveDataFeed activeDataFeed );
}

public interface IExpenseFormulaObserver : IReferenceDataListener, IView
{
    void OnExpenseFormulasAdded( UserSession session, IObjectCollection<TradeExpenseFormulaObject> formulas );
    /// <summary>
    /// Mapped formulas arrive as an IReadOnlyModelCollection rather than the IObjectCollection used
    /// for added ones.
    /// </summary>
    void OnExpenseFormulasMapped( UserSession session, IReadOnlyModelCollection<TradeExpenseFormulaObject, TradeExpenseFormulaObject> formulas );
}

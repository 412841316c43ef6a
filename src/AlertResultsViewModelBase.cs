/*
 * Base view model for panels that load alert results in the background and show them in a grid.
 * The constructor binds an alert results control to an observable range collection and makes the
 * control the panel's content. When a load ends with a value, the results go to the collection's
 * Update on the host dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using PortfolioManager.DatabaseModel;
using Views;

public abstract class AlertResultsViewModelBase : AsyncViewModelBase<IEnumerable<AlertResultObject>>
{
    private readonly AlertResultsControl _resultView;
    private readonly UserSession _sessionData;
    private readonly ObservableRangeCollection<AlertResultObject> _alertResults;

    /// <summary>
    /// The panel shows the results in an alert results grid bound to the collection the loads
    /// fill.
    /// </summary>
    protected AlertResultsViewModelBase(DocumentPanelManager panelManager, UserSession session)
        : base(panelManager, session.BackgroundTaskQueue)
    {
        _sessionData = session;
        _alertResults = new ObservableRangeCollection<AlertResultObject>();
        _resultView = new AlertResultsControl();
        _resultView.AlertResultObjects = _alertResults;
        CreateJob().ViewContent = _resultView;
    }

    protected UserSession GetSession2()
    {
        return _sessionData;
    }

    protected ObservableRangeCollection<AlertResultObject> GetResultCollection()
    {
        return _alertResults;
    }

    protected override void OnLoadingCompleted(Optional<IEnumerable<AlertResultObject>> state)
    {
        base.OnLoadingCompleted(state);

        // If the load produced no value, the current rows are left as they are.
        if (!state.HasValue())
            return;

        // BeginInvoke queues the update at background priority. It runs between BeginGridUpdate
        // and EndGridUpdate, and the columns are best-fitted before the end.
        GetHost().GetDispatcher().BeginInvoke(new Action(() =>
        {
            _resultView.BeginGridUpdate();
            GetResultCollection().Update(state.Value);
            _resultView.BestFitGridColumns();
            _resultView.EndGridUpdate();
        }), DispatcherPriority.Background);
    }
}

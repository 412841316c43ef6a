/*
 * Runs the user's active alerts against open trades, trade groups, trade group unions and
 * accounts, and records either an alert message or an error report for each one. The constructor
 * builds a single message listener. SubscribeToMessages must then be called to attach that
 * listener to the reload messages. A ReloadTicker message queues a scan limited to that ticker,
 * and any other message queues a full scan. Each queued run loads the active alerts afresh and
 * sends each alert to a checker for its type. Each checker loads the models, prepares the
 * condition and message formulas once, turns each model into a parameter dictionary and evaluates
 * it with CheckAlertForObject.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using Views;
using MessageType = PortfolioManager.Core.MessageType;

public sealed class AlertScanner
{
    /// <summary>
    /// A new GUID string is used as the owner, so tasks this scanner queues are grouped under an
    /// owner that no other instance shares.
    /// </summary>
    private readonly ScheduleOwner _scheduleOwner;
    private readonly UserSession AppInstance;
    /// <summary>
    /// The one listener passed to every subscription; all reload messages enter the scanner through
    /// it.
    /// </summary>
    private readonly WeakEventListener<MessageEventArgs> _weakEventHandler;

    public AlertScanner(UserSession appInstance)
    {
        _scheduleOwner = new ScheduleOwner(Guid.NewGuid().ToString());
        AppInstance = appInstance;
        // The handler only queues work, so the scan itself runs later on the background task queue
        // and not inside the message dispatch.
        _weakEventHandler = new WeakEventListener<MessageEventArgs>((sender, message) =>
        {
            // ReloadTicker is the only message whose data is read; it is turned into a TickerKey
            // to narrow the trade alerts.
            if (message.Message == Views.MessageType.ReloadTicker)
            {
                var tickerKey = TickerKey.FromMessageData(message.Data);
                ScheduleTickerScan(tickerKey);
            }
            else 
            {
                // Every other subscribed message, such as trade, account or income reloads, leads
                // to a full scan of all alert types.
                CheckTickerAlerts();
            }
        });
    }

    /// <summary>
    /// Nothing subscribes in the constructor, so the scanner ignores all messages until this method
    /// is called.
    /// </summary>
    public void SubscribeToMessages()
    {
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTrades, _weakEventHandler, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadAlerts, _weakEventHandler, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadAccounts, _weakEventHandler, true);

        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTradeGroups, _weakEventHandler, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadIncomes, _weakEventHandler, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadAccountTransactions, _weakEventHandler, true);

        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTickers, _weakEventHandler, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadTicker, _weakEventHandler, true);

        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadOpenTrades, _weakEventHandler, true);
        MessageManager.GetInstance().Subscribe(Views.MessageType.ReloadClosedTrades, _weakEventHandler, true);
    }

    /// <summary>
    /// Queues a ticker-limited scan. It uses the same task name, CheckTickerAlerts, and the same
    /// owner as the full scan, with the delay in seconds read from the developer settings.
    /// </summary>
    public void ScheduleTickerScan(TickerKey tickerKey)
    {
        var recalcTaskName = nameof(CheckTickerAlerts);
        var recalcTaskDelay = AppSettingsStore.Instance.DeveloperGeneralSettings.AlertScanTaskDelayInSeconds;
        // The lambda captures tickerKey, so the ticker is fixed when the task is queued and not
        // when it runs.
        AppInstance.BackgroundTaskQueue.AddTask(_scheduleOwner, recalcTaskName, recalcTaskDelay, () => CheckTickerAlerts(AppInstance, tickerKey));
    }

    /// <summary>
    /// Queues a full scan under the same owner, name and configured delay as ScheduleTickerScan.
    /// </summary>
    private void CheckTickerAlerts()
    {
        var recalcTaskName = nameof(CheckTickerAlerts);
        var recalcTaskDelay = AppSettingsStore.Instance.DeveloperGeneralSettings.AlertScanTaskDelayInSeconds;
        AppInstance.BackgroundTaskQueue.AddTask(_scheduleOwner, recalcTaskName, recalcTaskDelay, () => CheckTickerAlerts(AppInstance));
    }


    /// <summary>
    /// Runs on the background queue for a full scan. It walks every active alert and hands it to
    /// the checker for its type.
    /// </summary>
    private void CheckTickerAlerts(UserSession appInstance)
    {
        // A new UserDataHolder is built on each run, so alerts added or removed since the last run
        // are picked up.
        var sessionInfo = new UserDataHolder(appInstance.GetUserId(), false, false);
        foreach (var alertObject in sessionInfo.GetAlertManager().ActiveAlertObjects)
        {
            switch (alertObject.AlertType)
            {
                case AlertType.Trade:
                    {
                        // An empty filter array leaves only the currently-open filter, which the
                        // trade checker always adds, so the alert is tested against every open
                        // trade.
                        CheckAlertForTradeCondition(appInstance, sessionInfo, alertObject, Array.Empty<TradeFilterCriteria>());
                        break;
                    }
                case AlertType.TradeGroup:
                    {
                        CheckAlertForTradeGroup(appInstance, sessionInfo, alertObject);
                        break;
                    }
                case AlertType.TradeGroupUnion:
                    {
                        CheckAlertForTradeGroupUnion(appInstance, sessionInfo, alertObject);
                        break;
                    }
                case AlertType.Account:
                    {
                        CheckAlertForAccount(appInstance, sessionInfo, alertObject);
                        break;
                    }
                default:
                    // An unknown alert type throws here and ends the run, so the alerts after it
                    // in the list are not checked.
                    throw new InvalidEnumException(alertObject.AlertType, nameof(AlertType));
            }
        }
    }


    /// <summary>
    /// The ticker-limited scan. Only trade alerts are narrowed to the ticker. Trade group and union
    /// alerts are still checked over all groups, and account alerts are skipped.
    /// </summary>
    private void CheckTickerAlerts(UserSession appInstance, TickerKey tickerObject)
    {
        var sessionInfo = new UserDataHolder(appInstance.GetUserId(), false, false);
        foreach (var alertObject in sessionInfo.GetAlertManager().ActiveAlertObjects)
        {
            switch (alertObject.AlertType)
            {
                case AlertType.Trade:
                    {
                        CheckAlertForTradeCondition(appInstance, sessionInfo, alertObject, new[] { TradeFilterCriteria.ForTicker(tickerObject) });
                        break;
                    }
                case AlertType.TradeGroup:
                    {
                        CheckAlertForTradeGroup(appInstance, sessionInfo, alertObject);
                        break;
                    }
                case AlertType.TradeGroupUnion:
                    {
                        CheckAlertForTradeGroupUnion(appInstance, sessionInfo, alertObject);
                        break;
                    }
                case AlertType.Account:
                    {
                        // Account alerts are not checked on a ticker reload; they are only checked
                        // in a full scan.
                        break;
                    }
                default:
                    throw new InvalidEnumException(alertObject.AlertType, nameof(AlertType));
            }
        }
    }

    /// <summary>
    /// Checks one alert against every trade group. The loop stops at the first group for which
    /// CheckAlertForObject returns false.
    /// </summary>
    private void CheckAlertForTradeGroup(UserSession appInstance, UserDataHolder sessionInfo, AlertObject alertObject)
    {
        var sessionInvariant = new BusinessModelStateImpl(appInstance, sessionInfo.GetSession());
        var tradeGroupsList = new TradeGroupCollection(sessionInvariant);
        // With no trade groups, no formulas are built and the session is not refreshed.
        if (tradeGroupsList.BusinessModels.Count > 0)
        {

            var conditionFormula = GetConditionFormula(sessionInvariant, alertObject);
            var messageFormula = GetMessageFormula(sessionInvariant, alertObject);
            foreach (TradeGroup tradeGroup in tradeGroupsList.BusinessModels)
            {
                var parameterDic = new Dictionary<string, object>();
                // The group's fields are written into parameterDic, which becomes the parameter
                // set that both formulas read.
                ItemBinder.AppendTradeGroupFields(tradeGroup, SequenceExtensions.ToSingleEnumerable(parameterDic));
                var shouldProceed = CheckAlertForObject(sessionInfo, alertObject, conditionFormula, messageFormula, parameterDic);
                // A false result means an error or a problem was reported, or a message was not
                // produced, so the remaining groups for this alert are skipped.
                if (shouldProceed == false)
                {
                    break;
                }
            }
            // Runs after the loop, including after an early break, so the session is refreshed
            // once for each alert checked.
            sessionInfo.GetSession().Refresh();
        }
    }


    /// <summary>
    /// Checks one alert against every trade group union. It follows the same steps as
    /// CheckAlertForTradeGroup but fills the fields through TradeGroupUnionSerializer.
    /// </summary>
    private void CheckAlertForTradeGroupUnion(UserSession appInstance, UserDataHolder sessionInfo, AlertObject alertObject)
    {
        var sessionInvariant = new BusinessModelStateImpl(appInstance, sessionInfo.GetSession());
        var tradeGroupUnionsList = new TradeGroupUnionFilter(sessionInvariant);
        if (tradeGroupUnionsList.BusinessModels.Count > 0)
        {

            var conditionFormula = GetConditionFormula(sessionInvariant, alertObject);
            var messageFormula = GetMessageFormula(sessionInvariant, alertObject);
            foreach (TradeGroupUnion tradeGroupUnion in tradeGroupUnionsList.BusinessModels)
            {
                var parameterDic = new Dictionary<string, object>();
                TradeGroupUnionSerializer.AppendTradeGroupUnionFields(tradeGroupUnion, SequenceExtensions.ToSingleEnumerable(parameterDic));
                var shouldProceed = CheckAlertForObject(sessionInfo, alertObject, conditionFormula, messageFormula, parameterDic);
                if (shouldProceed == false)
                {
                    break;
                }
            }
            sessionInfo.GetSession().Refresh();
        }
    }

    /// <summary>
    /// Checks one alert against every account. It follows the same steps, filling the fields
    /// through AccountSerializer.
    /// </summary>
    private void CheckAlertForAccount(UserSession appInstance, UserDataHolder sessionInfo, AlertObject alertObject)
    {
        var sessionInvariant = new BusinessModelStateImpl(appInstance, sessionInfo.GetSession());
        var accountsList = new AccountFilter(sessionInvariant);
        if (accountsList.BusinessModels.Count > 0)
        {
            var conditionFormula = GetConditionFormula(sessionInvariant, alertObject);
            var messageFormula = GetMessageFormula(sessionInvariant, alertObject);
            foreach (Account account in accountsList.BusinessModels)
            {
                var parameterDic = new Dictionary<string, object>();
                AccountSerializer.AppendAccountFields(account, SequenceExtensions.ToSingleEnumerable(parameterDic));
                var shouldProceed = CheckAlertForObject(sessionInfo, alertObject, conditionFormula, messageFormula, parameterDic);
                if (shouldProceed == false)
                {
                    break;
                }
            }
            sessionInfo.GetSession().Refresh();
        }
    }

    /// <summary>
    /// Checks one alert against open trades. The caller's filters are added after the
    /// currently-open filter, so a ticker filter narrows the list to open trades of that ticker.
    /// </summary>
    private void CheckAlertForTradeCondition(UserSession appInstance, UserDataHolder sessionInfo, AlertObject alertObject, TradeFilterCriteria[] filters)
    { 
        var sessionInvariant = new BusinessModelStateImpl(appInstance, sessionInfo.GetSession());
        sessionInvariant.TradeFilterList.AddItem(TradeFilterCriteria.ForTradeStatus(TradeFilterModeType.CurrentlyOpen));
        sessionInvariant.TradeFilterList.AddItems(filters);
        // Trades are loaded in the currency of the session's user object.
        var tradesList = new TradesList(sessionInvariant, sessionInvariant.Session.UserObject.CurrencyObject);
        if (tradesList.BusinessModels.Count > 0)
        {
            var conditionFormula = GetConditionFormula(sessionInvariant, alertObject);
            var messageFormula = GetMessageFormula(sessionInvariant, alertObject);
            foreach (TradeBase trade in tradesList.BusinessModels)
            {
                var parameterDic = new Dictionary<string, object>();
                // AppendTradeFieldsByType fills the dictionary with the fields that match the
                // trade's concrete type.
                TradeRowWriter.AppendTradeFieldsByType(trade, SequenceExtensions.ToSingleEnumerable(parameterDic));
                var shouldProceed = CheckAlertForObject(sessionInfo, alertObject, conditionFormula, messageFormula, parameterDic);
                if (shouldProceed == false)
                {
                    break;
                }
            }
            sessionInfo.GetSession().Refresh();
        }
    }

    /// <summary>
    /// Builds the condition formula from the alert and prepares it for alert use as the Condition
    /// kind. It is built once per alert check and reused for every model.
    /// </summary>
    private static FormulaQuery GetConditionFormula(BusinessModelStateImpl appInvariant, AlertObject alertObject)
    {
        var conditionFormula = new FormulaQuery(appInvariant, alertObject.ConditionFormulaObject);
        conditionFormula.UpdateForAlert(alertObject, ValidationItemKind.Condition);
        return conditionFormula;
    }

    /// <summary>
    /// Builds the message formula in the same way, using the Message kind.
    /// </summary>
    private static FormulaQuery GetMessageFormula(BusinessModelStateImpl appInvariant, AlertObject alertObject)
    {
        var messageFormula = new FormulaQuery(appInvariant, alertObject.MessageFormulaObject);
        messageFormula.UpdateForAlert(alertObject, ValidationItemKind.Message);
        return messageFormula;
    }


    /// <summary>
    /// Returns whether the caller should go on to the next model. It returns true after an alert is
    /// recorded, or when the condition holds but ShouldAlert is false. It returns false after any
    /// error or reported problem. Example: an evaluation error records an error and returns false,
    /// and the caller then breaks its loop.
    /// </summary>
    private bool CheckAlertForObject(UserDataHolder sessionInfo, AlertObject alertObject, FormulaQuery conditionFormula, FormulaQuery messageFormula, IReadOnlyDictionary<string, object> parameters)
    {
        var conditionResult = conditionFormula.Evaluate(parameters);
        if (conditionResult.ResultType == Views.ResultKind.Error)
        {
            AddError(sessionInfo, alertObject, conditionResult.Error);
            return false;
        }

        // A condition whose OriginalValue is false goes to the AddDubious branch below and not to
        // a silent skip.
        if (conditionResult.Value.OriginalValue)
        {
            if (conditionResult.Value.ShouldAlert)
            {
                // The message formula is evaluated only when an alert is due, using the same
                // parameters as the condition.
                var messageResult = messageFormula.Evaluate(parameters);
                if (messageResult.ResultType == Views.ResultKind.Error)
                {
                    AddError(sessionInfo, alertObject, messageResult.Error);
                    return false;
                }
                else if (messageResult.Value.OriginalValue)
                {
                    AddAlert(sessionInfo, alertObject, messageResult.Value.GetText());
                    return true;
                }
                else
                {
                    // The message evaluated without error but its OriginalValue is false, so this
                    // is reported under the condition formula's name and no alert text is stored.
                    AddAmbiguousMessage(sessionInfo, alertObject, conditionFormula.Name);
                    return false;
                }
            }
            else
            {
                return true;//Added to continue checking even if alert is not added this time
            }
        }
        else
        {
            AddDubious(sessionInfo, alertObject, conditionFormula.Name);
            return false;
        }
    }


    /// <summary>
    /// Stores the message on the result object looked up with the alert as its key, inside the
    /// session's holdings results.
    /// </summary>
    private static void AddAlert(UserDataHolder alertManagerSessionInfo, AlertObject alertObject, string message)
    {
        alertManagerSessionInfo.GetHoldings().GetResults().GetByKeys<AlertResultObject>(new object[] { alertObject }).Message = message;
    }
    /// <summary>
    /// Builds a two-line report: a heading that names the alert, then the error text passed through
    /// IndentLines with 2. It is passed to ProcessErrorTask as an Error with false as the first
    /// argument.
    /// </summary>
    private static void AddError(UserDataHolder alertManagerSessionInfo, AlertObject alertObject, ErrorResult error)
    {
        StringBuilder errorBuilder = new StringBuilder();
        errorBuilder.AppendLine(string.Format(@"There was an error processing a scheduled alert: {0}", alertObject.Name));
        errorBuilder.AppendLine(StringExtensions.IndentLines(error.ToString(), 2));
        alertManagerSessionInfo.GetPriceHistory().ProcessErrorTask(false, MessageType.Error, errorBuilder.ToString());
    }
    /// <summary>
    /// Builds the same two-line shape as AddError, but the second line is a resource text formatted
    /// with the condition formula's name.
    /// </summary>
    private static void AddDubious(UserDataHolder alertManagerSessionInfo, AlertObject alertObject, string conditionResultFormulaName)
    {
        StringBuilder errorBuilder = new StringBuilder();
        errorBuilder.AppendLine(string.Format(@"There was a problem processing a scheduled alert: {0}", alertObject.Name));
        errorBuilder.AppendLine(StringExtensions.IndentLines(string.Format(ResourceStrings.Lookup(-467422109), conditionResultFormulaName), 2));
        alertManagerSessionInfo.GetPriceHistory().ProcessErrorTask(false, MessageType.Error, errorBuilder.ToString());
    }
    /// <summary>
    /// Builds both lines from resource texts: the first is formatted with the alert's name and the
    /// second with the formula's name.
    /// </summary>
    private static void AddAmbiguousMessage(UserDataHolder alertManagerSessionInfo, AlertObject alertObject, string conditionResultFormulaName)
    {
        StringBuilder errorBuilder = new StringBuilder();
        errorBuilder.AppendLine(string.Format(ResourceStrings.Lookup(-467422166), alertObject.Name));
        errorBuilder.AppendLine(StringExtensions.IndentLines(string.Format(ResourceStrings.Lookup(-467421709), conditionResultFormulaName), 2));
        alertManagerSessionInfo.GetPriceHistory().ProcessErrorTask(false, MessageType.Error, errorBuilder.ToString());
    }
}

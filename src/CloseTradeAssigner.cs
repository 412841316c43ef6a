/*
 * Turns imported close trades into database close trades and links each one to the open trades it
 * closes, in two passes. First, every imported open trade, whether it wraps an open trade already
 * in the database or is new and gets a database object made here, gets a close trade object and a
 * CloseTradeQuantityObject link for each close quantity already matched to it. Second, imported
 * closes that still have unassigned quantity are taken oldest first and spread over matching
 * database open trades in the order the chosen strategy gives. The Set overloads copy import
 * fields, expenses and notes onto the database objects and register child sessions with the change
 * loggers built at the start.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

using System;
using System.Collections.Generic;
using System.Linq;

using ImportTransaction = PortfolioManager.ImportTransaction;
using TradingNote = PortfolioManager.DatabaseModel.TradingNote;

/// <summary>
/// Holds no state: every member is static and works only on the parameters passed in.
/// </summary>
public sealed class CloseTradeAssigner
{
    /// <summary>
    /// The two change loggers built here are shared by both passes. The first pass registers
    /// expense and note sessions of new open trades on the open logger and of new close trades on
    /// the close logger, and the second pass registers on the close logger again. The first pass
    /// always runs before the second, so closes already matched during the import exist before the
    /// remaining unassigned quantities are spread over open trades.
    /// </summary>
    public static void ImportCloseAssignments(
        UserDataHolder applicationModel,
        CloseTradeAssignmentStrategyType closeTradeAssignmentStrategyType,
        IEnumerable<ImportTransaction.Core.TradeModel.Final.IOpenTrade> openTrades,
        IEnumerable<ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase> importCloseTradeBases)
    {
        // Logger over the user's current open trades; the open-trade Set overloads call
        // AddAssociation on it for each new trade's note and expense sessions.
        var existingOpenTradeBaseObjects = OpenTradeQueries.CreateLinkedOpenTrade<OpenTradeBaseObject>(applicationModel.UserObject, applicationModel.GetEvents().GetAllOpenTrades());
        // Logger over the user's closed trades; every close created in either pass registers its
        // expense and note sessions on it.
        var existingCloseTradeBaseObjects = ClosedTradesProvider.CreateCloseTrade<CloseTradeBaseObject>(applicationModel.UserObject, applicationModel.GetGroups().GetClosedTrades());

        // Create database objects
        CreateDatabaseObjects(applicationModel, existingOpenTradeBaseObjects, existingCloseTradeBaseObjects, openTrades);

        // Assign quantities
        AssignQuantities(applicationModel, existingCloseTradeBaseObjects, closeTradeAssignmentStrategyType, importCloseTradeBases);
    }

    /// <summary>
    /// Dispatches on the runtime type of each open trade. The first four types wrap an open trade
    /// already in the database, so only the close side is created. The four import types first
    /// create a new open trade object and fill it. In every branch each entry of
    /// CloseTradeQuantities produces its own close object, so an open trade with three close
    /// quantities yields three close trades. Any other type throws, leaving the trades before it
    /// already processed.
    /// </summary>
    private static void CreateDatabaseObjects(
        UserDataHolder applicationModel,
        ModelChangeLogger<OpenTradeBaseObject> existingOpenTradeBaseObjects,
        ModelChangeLogger<CloseTradeBaseObject> existingCloseTradeBaseObjects,
        IEnumerable<ImportTransaction.Core.TradeModel.Final.IOpenTrade> openTrades)
    {
        foreach (var openTrade in openTrades)
        {
            // Existing share trade: each close is attached to the wrapped OpenShareTradeObject and
            // to its current open quantity object.
            if (openTrade is OpenShareTradeAdapter openShareTradeAdapter)
            {
                foreach (var closeTradeQuantity in openTrade.CloseTradeQuantities)
                {
                    // A share open must be paired with a share close here; any other close type
                    // makes this cast throw InvalidCastException.
                    var iClosetradeBase = (ImportTransaction.Core.TradeModel.Final.ImportCloseShareTrade)closeTradeQuantity.ImportCloseTradeBase;

                    // A fresh close object is created in the closed-trades collection for every
                    // close quantity, tied to the open trade it closes.
                    var closeShareTradeObject = ClosedTradesProvider.CreateShareClose(applicationModel.GetGroups().GetClosedTrades(), openShareTradeAdapter.OpenShareTradeObject);

                    // Copies ticker, account, date, price, rate, expenses and notes from the
                    // import close onto the new object; which Set overload runs is chosen at
                    // compile time from the static argument types.
                    Set(applicationModel, existingCloseTradeBaseObjects, iClosetradeBase, closeShareTradeObject);

                    // Links the open trade's current open quantity to this close with the matched
                    // quantity; the instance is not kept in a variable and is created on a new
                    // unit of work from the session.
                    _ = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
                    {
                        OpenTradeQuantityObject = openShareTradeAdapter.OpenShareTradeObject.CurrentOpenTradeQuantityObject,
                        CloseTradeBaseObject = closeShareTradeObject,
                        Quantity = closeTradeQuantity.Quantity
                    };

                    // Called once per close object, after its quantity link has been created.
                    ClosedTradesProvider.SaveSellQuantities(closeShareTradeObject);
                }
            }
            else if (openTrade is OpenShareMarginTradeItem openShareMarginTradeItem)
            {
                // Same steps as the share branch, for an existing margin share trade; the paired
                // close must be an ImportCloseShareMarginTrade or the cast throws.
                foreach (var closeTradeQuantity in openTrade.CloseTradeQuantities)
                {
                    var iClosetradeBase = (ImportTransaction.Core.TradeModel.Final.ImportCloseShareMarginTrade)closeTradeQuantity.ImportCloseTradeBase;

                    var closeShareMarginTradeObject = ClosedTradesProvider.CreateShareMarginClose(applicationModel.GetGroups().GetClosedTrades(), openShareMarginTradeItem.OpenShareMarginTradeObject);

                    Set(applicationModel, existingCloseTradeBaseObjects, iClosetradeBase, closeShareMarginTradeObject);

                    _ = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
                    {
                        OpenTradeQuantityObject = openShareMarginTradeItem.OpenShareMarginTradeObject.CurrentOpenTradeQuantityObject,
                        CloseTradeBaseObject = closeShareMarginTradeObject,
                        Quantity = closeTradeQuantity.Quantity
                    };

                    ClosedTradesProvider.SaveSellQuantities(closeShareMarginTradeObject);
                }
            }
            else if (openTrade is OpenFuturesTradeView openFuturesTradeView)
            {
                // Same steps, for an existing futures trade; the paired close must be an
                // ImportCloseFuturesTrade.
                foreach (var closeTradeQuantity in openTrade.CloseTradeQuantities)
                {
                    var iClosetradeBase = (ImportTransaction.Core.TradeModel.Final.ImportCloseFuturesTrade)closeTradeQuantity.ImportCloseTradeBase;

                    var closeFuturesTradeObject = ClosedTradesProvider.CreateFuturesClose(applicationModel.GetGroups().GetClosedTrades(), openFuturesTradeView.OpenFuturesTradeObject);

                    Set(applicationModel, existingCloseTradeBaseObjects, iClosetradeBase, closeFuturesTradeObject);

                    _ = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
                    {
                        OpenTradeQuantityObject = openFuturesTradeView.OpenFuturesTradeObject.CurrentOpenTradeQuantityObject,
                        CloseTradeBaseObject = closeFuturesTradeObject,
                        Quantity = closeTradeQuantity.Quantity
                    };

                    ClosedTradesProvider.SaveSellQuantities(closeFuturesTradeObject);
                }
            }
            else if (openTrade is ForexTradeView forexTradeView)
            {
                // Same steps, for an existing forex trade; the paired close must be an
                // ImportCloseForexTrade.
                foreach (var closeTradeQuantity in openTrade.CloseTradeQuantities)
                {
                    var iClosetradeBase = (ImportTransaction.Core.TradeModel.Final.ImportCloseForexTrade)closeTradeQuantity.ImportCloseTradeBase;

                    var closeForexTradeObject = ClosedTradesProvider.CreateForexClose(applicationModel.GetGroups().GetClosedTrades(), forexTradeView.OpenForexTradeObject);

                    Set(applicationModel, existingCloseTradeBaseObjects, iClosetradeBase, closeForexTradeObject);

                    _ = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
                    {
                        OpenTradeQuantityObject = forexTradeView.OpenForexTradeObject.CurrentOpenTradeQuantityObject,
                        CloseTradeBaseObject = closeForexTradeObject,
                        Quantity = closeTradeQuantity.Quantity
                    };

                    ClosedTradesProvider.SaveSellQuantities(closeForexTradeObject);
                }
            }
            else if (openTrade is ImportTransaction.Core.TradeModel.Final.ImportOpenShareTrade importOpenShareTrade)
            {
                // New open trade: the database object is created through the open-trades
                // collection first, so every close built below can refer to it.
                var openShareTradeObject = applicationModel.GetEvents().GetAllOpenTrades().CreateObject<OpenShareTradeObject>();

                // Fills ticker, account, quantity, price, rate, notes and expenses on the new open
                // trade before any close is linked to it.
                Set(applicationModel, existingOpenTradeBaseObjects, importOpenShareTrade, openShareTradeObject);

                foreach (var closeTradeQuantity in openTrade.CloseTradeQuantities)
                {
                    var iClosetradeBase = (ImportTransaction.Core.TradeModel.Final.ImportCloseShareTrade)closeTradeQuantity.ImportCloseTradeBase;

                    var closeShareTradeObject = ClosedTradesProvider.CreateShareClose(applicationModel.GetGroups().GetClosedTrades(), openShareTradeObject);

                    Set(applicationModel, existingCloseTradeBaseObjects, iClosetradeBase, closeShareTradeObject);

                    _ = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
                    {
                        OpenTradeQuantityObject = openShareTradeObject.CurrentOpenTradeQuantityObject,
                        CloseTradeBaseObject = closeShareTradeObject,
                        Quantity = closeTradeQuantity.Quantity
                    };

                    ClosedTradesProvider.SaveSellQuantities(closeShareTradeObject);
                }
            }
            else if (openTrade is ImportTransaction.Core.TradeModel.Final.ImportOpenShareMarginTrade importOpenShareMarginTrade)
            {
                // New margin share trade, handled like the share import branch.
                var openShareMarginTradeObject = applicationModel.GetEvents().GetAllOpenTrades().CreateObject<OpenShareMarginTradeObject>();

                // This overload also copies the fixed-margin flag and leverage or margin per
                // contract.
                Set(applicationModel, existingOpenTradeBaseObjects, importOpenShareMarginTrade, openShareMarginTradeObject);

                foreach (var closeTradeQuantity in openTrade.CloseTradeQuantities)
                {
                    var iClosetradeBase = (ImportTransaction.Core.TradeModel.Final.ImportCloseShareMarginTrade)closeTradeQuantity.ImportCloseTradeBase;

                    var closeShareMarginTradeObject = ClosedTradesProvider.CreateShareMarginClose(applicationModel.GetGroups().GetClosedTrades(), openShareMarginTradeObject);

                    Set(applicationModel, existingCloseTradeBaseObjects, iClosetradeBase, closeShareMarginTradeObject);

                    _ = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
                    {
                        OpenTradeQuantityObject = openShareMarginTradeObject.CurrentOpenTradeQuantityObject,
                        CloseTradeBaseObject = closeShareMarginTradeObject,
                        Quantity = closeTradeQuantity.Quantity
                    };

                    ClosedTradesProvider.SaveSellQuantities(closeShareMarginTradeObject);
                }
            }
            else if (openTrade is ImportTransaction.Core.TradeModel.Final.ImportOpenFuturesTrade importOpenFuturesTrade)
            {
                // New futures trade, handled like the share import branch.
                var openFuturesTradeObject = applicationModel.GetEvents().GetAllOpenTrades().CreateObject<OpenFuturesTradeObject>();

                // Copies base and margin fields plus tick size and tick value.
                Set(applicationModel, existingOpenTradeBaseObjects, importOpenFuturesTrade, openFuturesTradeObject);

                foreach (var closeTradeQuantity in openTrade.CloseTradeQuantities)
                {
                    var iClosetradeBase = (ImportTransaction.Core.TradeModel.Final.ImportCloseFuturesTrade)closeTradeQuantity.ImportCloseTradeBase;

                    var closeFuturesTradeObject = ClosedTradesProvider.CreateFuturesClose(applicationModel.GetGroups().GetClosedTrades(), openFuturesTradeObject);

                    Set(applicationModel, existingCloseTradeBaseObjects, iClosetradeBase, closeFuturesTradeObject);

                    _ = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
                    {
                        OpenTradeQuantityObject = openFuturesTradeObject.CurrentOpenTradeQuantityObject,
                        CloseTradeBaseObject = closeFuturesTradeObject,
                        Quantity = closeTradeQuantity.Quantity
                    };

                    ClosedTradesProvider.SaveSellQuantities(closeFuturesTradeObject);
                }
            }
            else if (openTrade is ImportTransaction.Core.TradeModel.Final.ImportOpenForexTrade importOpenForexTrade)
            {
                // New forex trade, handled like the share import branch.
                var openForexTradeObject = applicationModel.GetEvents().GetAllOpenTrades().CreateObject<OpenForexTradeObject>();

                // Copies base and margin fields plus lot size.
                Set(applicationModel, existingOpenTradeBaseObjects, importOpenForexTrade, openForexTradeObject);

                foreach (var closeTradeQuantity in openTrade.CloseTradeQuantities)
                {
                    var iClosetradeBase = (ImportTransaction.Core.TradeModel.Final.ImportCloseForexTrade)closeTradeQuantity.ImportCloseTradeBase;

                    var closeForexTradeObject = ClosedTradesProvider.CreateForexClose(applicationModel.GetGroups().GetClosedTrades(), openForexTradeObject);

                    Set(applicationModel, existingCloseTradeBaseObjects, iClosetradeBase, closeForexTradeObject);

                    _ = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
                    {
                        OpenTradeQuantityObject = openForexTradeObject.CurrentOpenTradeQuantityObject,
                        CloseTradeBaseObject = closeForexTradeObject,
                        Quantity = closeTradeQuantity.Quantity
                    };

                    ClosedTradesProvider.SaveSellQuantities(closeForexTradeObject);
                }
            }
            else
            {
                // Reached for any open trade type not listed above; the message names this class
                // and the runtime type of the trade.
                throw new Exception($"Unsupported: {System.Reflection.MethodBase.GetCurrentMethod().DeclaringType} {openTrade.GetType()}");
            }
        }
    }

    /// <summary>
    /// Copies the fields shared by all open trade types onto a database open trade, then builds its
    /// note and expense children through sessions registered on the open-trade change logger. The
    /// typed overloads below reach this method through an explicit upcast.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<OpenTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportOpenTradeBase importTradeBase, OpenTradeBaseObject databaseReadModel)
    {
        databaseReadModel.TickerBaseObject = importTradeBase.TickerBaseObject;
        databaseReadModel.AccountObject = importTradeBase.AccountObject;

        // A null list from the import leaves the object's current trade groups as they are instead
        // of replacing them.
        if (importTradeBase.TradeGroupObjects is not null)
        {
            databaseReadModel.TradeGroupObjects.Replace(importTradeBase.TradeGroupObjects);
        }

        databaseReadModel.BrokerageFormulaObject = importTradeBase.BrokerageFormulaObject;
        databaseReadModel.TransactionDateTime = importTradeBase.TransactionDateTime;
        // Quantity and price go onto the original open quantity object; the closes created by the
        // callers link to CurrentOpenTradeQuantityObject instead.
        databaseReadModel.OriginalOpenTradeQuantityObject.Quantity = importTradeBase.Quantity;
        databaseReadModel.OriginalOpenTradeQuantityObject.Price = importTradeBase.Price;
        databaseReadModel.CurrencyConversionRateObject.SourceCurrencyObject = importTradeBase.CurrencyConversionRate.SourceCurrencyObject;
        databaseReadModel.CurrencyConversionRateObject.TargetCurrencyObject = importTradeBase.CurrencyConversionRate.TargetCurrencyObject;
        // When source and target currency compare equal, the imported rate is ignored and 1 is
        // stored, so an imported 0.98 from a currency to itself is saved as 1.
        if (databaseReadModel.CurrencyConversionRateObject.SourceCurrencyObject == databaseReadModel.CurrencyConversionRateObject.TargetCurrencyObject)
        {
            databaseReadModel.CurrencyConversionRateObject.ConversionRate = 1m;
        }
        else
        {
            databaseReadModel.CurrencyConversionRateObject.ConversionRate = importTradeBase.CurrencyConversionRate.ConversionRate;
        }

        // Notes and expenses each open their own session tied to this trade and register it on the
        // change logger.
        SetTradingNotes(applicationModel, databaseObjects, importTradeBase, databaseReadModel);
        SetTradeExpenses(applicationModel, databaseObjects, importTradeBase, databaseReadModel);
    }

    /// <summary>
    /// Margin settings shared by margin share, futures and forex open trades; each typed overload
    /// calls this after the base Set.
    /// </summary>
    private static void Set(OpenMarginTradeBaseObject readModelOpenMarginTradeBaseObject, ImportTransaction.Core.TradeModel.Final.ImportOpenMarginTradeBase importTradeBase)
    {
        readModelOpenMarginTradeBaseObject.IsFixedMargin = importTradeBase.IsFixedMargin;
        readModelOpenMarginTradeBaseObject.LeverageOrMarginPerContract = importTradeBase.LeverageOrMarginPerContract;
    }

    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<OpenTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportOpenShareTrade importTradeBase, OpenShareTradeObject databaseReadModel)
    {
        // The upcast to OpenTradeBaseObject makes overload resolution pick the base Set; without
        // it this call would resolve to this same overload and recurse without end.
        Set(applicationModel, databaseObjects, importTradeBase, databaseReadModel as OpenTradeBaseObject);
    }

    /// <summary>
    /// Base fields first through the upcast, then the margin fields.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<OpenTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportOpenShareMarginTrade importTradeBase, OpenShareMarginTradeObject databaseReadModel)
    {
        Set(applicationModel, databaseObjects, importTradeBase, databaseReadModel as OpenTradeBaseObject);
        Set(databaseReadModel, importTradeBase);
    }

    /// <summary>
    /// Futures add tick size and tick value on top of the base and margin fields.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<OpenTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportOpenFuturesTrade importTradeBase, OpenFuturesTradeObject databaseReadModel)
    {
        Set(applicationModel, databaseObjects, importTradeBase, databaseReadModel as OpenTradeBaseObject);
        Set(databaseReadModel, importTradeBase);
        databaseReadModel.TickSize = importTradeBase.TickSize;
        databaseReadModel.TickValue = importTradeBase.TickValue;
    }

    /// <summary>
    /// Forex adds lot size on top of the base and margin fields.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<OpenTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportOpenForexTrade importTradeBase, OpenForexTradeObject databaseReadModel)
    {
        Set(applicationModel, databaseObjects, importTradeBase, databaseReadModel as OpenTradeBaseObject);
        Set(databaseReadModel, importTradeBase);
        databaseReadModel.LotSize = importTradeBase.LotSize;
    }

    /// <summary>
    /// Copies the fields common to all close types. Quantity is not set here: how much a close
    /// takes from each open trade is stored only in the CloseTradeQuantityObject links made by the
    /// callers.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<CloseTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase importCloseTradeBase, CloseTradeBaseObject closeTradeBaseObject)
    {
        closeTradeBaseObject.TickerBaseObject = importCloseTradeBase.TickerBaseObject;
        closeTradeBaseObject.AccountObject = importCloseTradeBase.AccountObject;
        closeTradeBaseObject.TransactionDateTime = importCloseTradeBase.TransactionDateTime;
        closeTradeBaseObject.Price = importCloseTradeBase.Price;
        closeTradeBaseObject.CurrencyConversionRateObject.SourceCurrencyObject = importCloseTradeBase.CurrencyConversionRate.SourceCurrencyObject;
        closeTradeBaseObject.CurrencyConversionRateObject.TargetCurrencyObject = importCloseTradeBase.CurrencyConversionRate.TargetCurrencyObject;
        // Same currency rule as for open trades: equal source and target store 1 whatever rate was
        // imported.
        if (closeTradeBaseObject.CurrencyConversionRateObject.SourceCurrencyObject == closeTradeBaseObject.CurrencyConversionRateObject.TargetCurrencyObject)
        {
            closeTradeBaseObject.CurrencyConversionRateObject.ConversionRate = 1m;
        }
        else
        {
            closeTradeBaseObject.CurrencyConversionRateObject.ConversionRate = importCloseTradeBase.CurrencyConversionRate.ConversionRate;
        }

        // Expenses are built before notes here, the reverse of the open-trade Set; each uses its
        // own session tied to this close.
        SetTradeExpenses(applicationModel, databaseObjects, importCloseTradeBase, closeTradeBaseObject);
        SetTradingNotes(applicationModel, databaseObjects, importCloseTradeBase, closeTradeBaseObject);
    }

    private static void Set(ImportTransaction.Core.TradeModel.Final.ImportCloseMarginTradeBase importTradeBase, CloseMarginTradeBaseObject readModelOpenMarginTradeBaseObject)
    {
    }

    /// <summary>
    /// Share closes have no fields beyond the base ones; the upcast routes the call to the base Set
    /// instead of back into this overload.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<CloseTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportCloseShareTrade importTradeBase, CloseShareTradeObject databaseReadModel)
    {
        Set(applicationModel, databaseObjects, importTradeBase, databaseReadModel as CloseTradeBaseObject);
    }

    /// <summary>
    /// The upcast routes the first call to the base close Set; the second call goes to the
    /// margin-close overload.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<CloseTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportCloseShareMarginTrade importTradeBase, CloseShareMarginTradeObject databaseReadModel)
    {
        Set(applicationModel, databaseObjects, importTradeBase, databaseReadModel as CloseTradeBaseObject);
        Set(importTradeBase, databaseReadModel);
    }

    /// <summary>
    /// Same shape as the margin share close overload, for futures closes.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<CloseTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportCloseFuturesTrade importTradeBase, CloseFuturesTradeObject databaseReadModel)
    {
        Set(applicationModel, databaseObjects, importTradeBase, databaseReadModel as CloseTradeBaseObject);
        Set(importTradeBase, databaseReadModel);
    }

    /// <summary>
    /// Same shape, for forex closes.
    /// </summary>
    private static void Set(UserDataHolder applicationModel, ModelChangeLogger<CloseTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportCloseForexTrade importTradeBase, CloseForexTradeObject databaseReadModel)
    {
        Set(applicationModel, databaseObjects, importTradeBase, databaseReadModel as CloseTradeBaseObject);
        Set(importTradeBase, databaseReadModel);
    }

    /// <summary>
    /// Builds the expense children of a close trade. A TradeExpenseRepository is opened on the
    /// session for this trade, and its TradeExpensesSession is registered on the close-trade logger
    /// under the TradeExpenseObjects and CloseTradeBaseObject member names, the property pair that
    /// links parent and expenses. The registration happens even when the import has no expenses;
    /// then no expense object is made.
    /// </summary>
    private static void SetTradeExpenses(UserDataHolder applicationModel, ModelChangeLogger<CloseTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase importCloseTradeBase, CloseTradeBaseObject databaseReadModel)
    {
        TradeExpenseObject? tradeExpenseObject;

        var unitOfWork = new TradeExpenseRepository(applicationModel.GetSession(), false, databaseReadModel);

        databaseObjects.AddAssociation<TradeExpenseObject>(databaseReadModel, nameof(CloseTradeBaseObject.TradeExpenseObjects), nameof(TradeExpenseObject.CloseTradeBaseObject), unitOfWork.TradeExpensesSession);

        foreach (var importTradeExpense in importCloseTradeBase.ImportTradeExpenses)
        {
            // Each expense is created in the registered session and given the trade's currency
            // conversion rate object at creation.
            tradeExpenseObject = unitOfWork.TradeExpensesSession.CreateObject<TradeExpenseObject>(databaseReadModel.CurrencyConversionRateObject);

            Set(importTradeExpense, tradeExpenseObject);
        }
    }

    /// <summary>
    /// Open-trade counterpart of the close version: same repository, the same registration and one
    /// expense per imported expense, against the open-trade logger.
    /// </summary>
    private static void SetTradeExpenses(UserDataHolder applicationModel, ModelChangeLogger<OpenTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportOpenTradeBase importOpenTradeBase, OpenTradeBaseObject databaseReadModel)
    {
        var unitOfWork = new TradeExpenseRepository(applicationModel.GetSession(), false, databaseReadModel);
        databaseObjects.AddAssociation<TradeExpenseObject>(databaseReadModel, nameof(CloseTradeBaseObject.TradeExpenseObjects), nameof(TradeExpenseObject.CloseTradeBaseObject), unitOfWork.TradeExpensesSession);

        foreach (var importTradeExpense in importOpenTradeBase.ImportTradeExpenses)
        {
            var tradeExpenseObject = unitOfWork.TradeExpensesSession.CreateObject<TradeExpenseObject>(databaseReadModel.CurrencyConversionRateObject);

            Set(importTradeExpense, tradeExpenseObject);
        }
    }

    /// <summary>
    /// Copies one imported expense. Both conversion rates, to the account currency and to the trade
    /// currency, follow one rule: when source and target compare equal, the rate is stored as 1 and
    /// the availability flags are forced false; otherwise the imported rate and flags are copied.
    /// </summary>
    private static void Set(ImportTransaction.Core.TradeModel.Final.ImportTradeExpense importTradeExpense, TradeExpenseObject readModelTradeExpenseObject)
    {
        readModelTradeExpenseObject.Name = importTradeExpense.Name;
        readModelTradeExpenseObject.TradeExpenseType = importTradeExpense.TradeExpenseType;
        readModelTradeExpenseObject.Amount = importTradeExpense.Amount;
        readModelTradeExpenseObject.IsTransactionDateTimeDifferent = importTradeExpense.IsTransactionDateTimeDifferent;
        readModelTradeExpenseObject.TransactionDateTime = importTradeExpense.TransactionDateTime;
        readModelTradeExpenseObject.IsCurrencyDifferent = importTradeExpense.IsCurrencyDifferent;
        readModelTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.SourceCurrencyObject = importTradeExpense.ToAccountCurrencyCurrencyConversionRate.SourceCurrencyObject;
        readModelTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.TargetCurrencyObject = importTradeExpense.ToAccountCurrencyCurrencyConversionRate.TargetCurrencyObject;
        // Equal currencies mean no conversion: both to-account flags become false and the rate
        // becomes 1 whatever the import said, so an imported 1.1 from a currency to itself becomes
        // 1.
        if (readModelTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.SourceCurrencyObject == readModelTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.TargetCurrencyObject)
        {
            readModelTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateAvailable = false;
            readModelTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate = false;

            readModelTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.ConversionRate = 1m;
        }
        else
        {
            readModelTradeExpenseObject.ToAccountCurrencyCurrencyConversionRateObject.ConversionRate = importTradeExpense.ToAccountCurrencyCurrencyConversionRate.ConversionRate;
            readModelTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateAvailable = importTradeExpense.IsToAccountCurrencyCurrencyConversionRateAvailable;
            readModelTradeExpenseObject.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate = importTradeExpense.IsToAccountCurrencyCurrencyConversionRateViaTradeCurrencyCurrencyConversionRate;
        }

        readModelTradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.SourceCurrencyObject = importTradeExpense.ToTradeCurrencyCurrencyConversionRate.SourceCurrencyObject;
        readModelTradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.TargetCurrencyObject = importTradeExpense.ToTradeCurrencyCurrencyConversionRate.TargetCurrencyObject;

        // Same rule for the trade-currency rate; this side has a single availability flag.
        if (readModelTradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.SourceCurrencyObject == readModelTradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.TargetCurrencyObject)
        {
            readModelTradeExpenseObject.IsToTradeCurrencyCurrencyConversionRateAvailable = false;
            readModelTradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.ConversionRate = 1m;
        }
        else
        {
            readModelTradeExpenseObject.IsToTradeCurrencyCurrencyConversionRateAvailable = importTradeExpense.IsToTradeCurrencyCurrencyConversionRateAvailable;
            readModelTradeExpenseObject.ToTradeCurrencyCurrencyConversionRateObject.ConversionRate = importTradeExpense.ToTradeCurrencyCurrencyConversionRate.ConversionRate;
        }
    }

    /// <summary>
    /// Builds the note children of a close trade the same way as its expenses: a
    /// TradingNotesDataSource session tied to this trade is registered on the close-trade logger
    /// under TradingNoteObjects and CloseTradeBaseObject, then one note is created in it for each
    /// imported note.
    /// </summary>
    private static void SetTradingNotes(UserDataHolder applicationModel, ModelChangeLogger<CloseTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase importCloseTradeBase, CloseTradeBaseObject databaseReadModel)
    {
        TradingNote.TradingNoteObject? tradingNoteObject;

        var unitOfWork = new TradingNotesDataSource(applicationModel.GetSession(), false, databaseReadModel);

        databaseObjects.AddAssociation<TradingNote.TradingNoteObject>(databaseReadModel, nameof(CloseTradeBaseObject.TradingNoteObjects), nameof(TradingNote.TradingNoteObject.CloseTradeBaseObject), unitOfWork.TradingNotesSession);

        foreach (var importTradingNote in importCloseTradeBase.ImportTradingNotes)
        {
            tradingNoteObject = unitOfWork.TradingNotesSession.CreateObject<TradingNote.TradingNoteObject>();

            Set(importTradingNote, tradingNoteObject);
        }
    }

    /// <summary>
    /// Open-trade counterpart; here the back-reference member registered is OpenTradeBaseObject.
    /// </summary>
    private static void SetTradingNotes(UserDataHolder applicationModel, ModelChangeLogger<OpenTradeBaseObject> databaseObjects, ImportTransaction.Core.TradeModel.Final.ImportOpenTradeBase importOpenTradeBase, OpenTradeBaseObject databaseReadModel)
    {
        TradingNote.TradingNoteObject? tradingNoteObject;

        var unitOfWork = new TradingNotesDataSource(applicationModel.GetSession(), false, databaseReadModel);

        databaseObjects.AddAssociation<TradingNote.TradingNoteObject>(databaseReadModel, nameof(CloseTradeBaseObject.TradingNoteObjects), nameof(TradingNote.TradingNoteObject.OpenTradeBaseObject), unitOfWork.TradingNotesSession);

        foreach (var importTradingNote in importOpenTradeBase.ImportTradingNotes)
        {
            tradingNoteObject = unitOfWork.TradingNotesSession.CreateObject<TradingNote.TradingNoteObject>();

            Set(importTradingNote, tradingNoteObject);
        }
    }

    /// <summary>
    /// Copies title, date, type and text of one imported note unchanged.
    /// </summary>
    private static void Set(ImportTransaction.Core.TradeModel.Final.ImportTradingNote importTradingNote, TradingNote.TradingNoteObject readModelTradingNoteObject)
    {
        readModelTradingNoteObject.Title = importTradingNote.Title;
        readModelTradingNoteObject.DateTime = importTradingNote.DateTime;
        readModelTradingNoteObject.TradingNoteType = importTradingNote.TradingNoteType;
        readModelTradingNoteObject.Text = importTradingNote.Text;
    }

    /// <summary>
    /// Second pass. Only imported closes with unassigned quantity above 0 are used, oldest first.
    /// For each one, a single close object is made and its quantity is spread over the user's open
    /// trades for the same instrument type, position type and ticker that were opened no later than
    /// the close. Any close type outside the four handled ones throws.
    /// </summary>
    private static void AssignQuantities(UserDataHolder applicationModel, ModelChangeLogger<CloseTradeBaseObject> databaseObjects, PortfolioManager.Core.CloseTradeAssignmentStrategyType closeTradeAssignmentStrategyType, IEnumerable<ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase> importTradeBases)
    {
        // Close trades need to be processed in trade date order, otherwise the calculation of the profits will be wrong.
        foreach (var importTradeBase in importTradeBases.Where(obj => obj.QuantityUnassigned > 0m).OrderBy(obj => obj.TransactionDateTime))
        {
            // Where is deferred, so Any, First and the strategy sort below each enumerate the
            // query again. An open trade dated exactly at the close time still counts, since the
            // test is less than or equal.
            var existingOpenTrades = OpenTradeQueries.GetOpenTrades(applicationModel.GetSession().CreateUnitOfWork(), true, applicationModel.UserObject, importTradeBase.InstrumentType, importTradeBase.PositionType, importTradeBase.TickerBaseObject).Where(obj => obj.TransactionDateTime <= importTradeBase.TransactionDateTime);

            if (!existingOpenTrades.Any())
            {
                // With no candidate open trade, no close object is created for this import.
                continue;
            }

            if (importTradeBase is ImportTransaction.Core.TradeModel.Final.ImportCloseShareTrade importCloseShareTrade)
            {
                // First only supplies the open trade the close object is created from; it is taken
                // in query order, not strategy order, and the cast throws InvalidCastException if
                // that trade is not a share trade.
                var openShareTradeObject = (OpenShareTradeObject)existingOpenTrades.First();

                var closeShareTradeObject = ClosedTradesProvider.CreateShareClose(applicationModel.GetGroups().GetClosedTrades(), openShareTradeObject);
                Set(applicationModel, databaseObjects, importCloseShareTrade, closeShareTradeObject);
                // Spreads the unassigned quantity over all candidates in strategy order, linking
                // each to the close created just above.
                AssignQuantities(applicationModel, closeTradeAssignmentStrategyType, existingOpenTrades, importTradeBase, closeShareTradeObject);
                // Called once per close, after all of its quantity links have been made.
                ClosedTradesProvider.SaveSellQuantities(closeShareTradeObject);
            }
            else if (importTradeBase is ImportTransaction.Core.TradeModel.Final.ImportCloseShareMarginTrade importCloseShareMarginTrade)
            {
                // Same steps as the share branch, for margin share closes.
                var openShareMarginTradeObject = (OpenShareMarginTradeObject)existingOpenTrades.First();

                var closeShareMarginTradeObject = ClosedTradesProvider.CreateShareMarginClose(applicationModel.GetGroups().GetClosedTrades(), openShareMarginTradeObject);
                Set(applicationModel, databaseObjects, importCloseShareMarginTrade, closeShareMarginTradeObject);
                AssignQuantities(applicationModel, closeTradeAssignmentStrategyType, existingOpenTrades, importTradeBase, closeShareMarginTradeObject);
                ClosedTradesProvider.SaveSellQuantities(closeShareMarginTradeObject);
            }
            else if (importTradeBase is ImportTransaction.Core.TradeModel.Final.ImportCloseFuturesTrade importCloseFuturesTrade)
            {
                // Same steps, for futures closes.
                var openFuturesTradeObject = (OpenFuturesTradeObject)existingOpenTrades.First();

                var closeFuturesTradeObject = ClosedTradesProvider.CreateFuturesClose(applicationModel.GetGroups().GetClosedTrades(), openFuturesTradeObject);
                Set(applicationModel, databaseObjects, importCloseFuturesTrade, closeFuturesTradeObject);
                AssignQuantities(applicationModel, closeTradeAssignmentStrategyType, existingOpenTrades, importTradeBase, closeFuturesTradeObject);
                ClosedTradesProvider.SaveSellQuantities(closeFuturesTradeObject);
            }
            else if (importTradeBase is ImportTransaction.Core.TradeModel.Final.ImportCloseForexTrade importCloseForexTrade)
            {
                // Same steps, for forex closes.
                var openForexTradeObject = (OpenForexTradeObject)existingOpenTrades.First();

                var closeForexTradeObject = ClosedTradesProvider.CreateForexClose(applicationModel.GetGroups().GetClosedTrades(), openForexTradeObject);
                Set(applicationModel, databaseObjects, importCloseForexTrade, closeForexTradeObject);
                AssignQuantities(applicationModel, closeTradeAssignmentStrategyType, existingOpenTrades, importTradeBase, closeForexTradeObject);
                ClosedTradesProvider.SaveSellQuantities(closeForexTradeObject);
            }
            else
            {
                // Reached for any close type not handled above; closes earlier in the loop have
                // already been created.
                throw new Exception($"Unsupported: {System.Reflection.MethodBase.GetCurrentMethod().DeclaringType} {importTradeBase.GetType()}");
            }
        }
    }

    /// <summary>
    /// Walks the candidate open trades in strategy order and links each one to the close with the
    /// smaller of its unsold quantity, pending included, and what is still left. For example, 150
    /// to assign over opens with 100 and 80 unsold gives links of 100 and 50, then the loop stops.
    /// If the candidates run out first, the rest stays unlinked and no error is raised.
    /// </summary>
    private static void AssignQuantities(UserDataHolder applicationModel, CloseTradeAssignmentStrategyType closeTradeAssignmentStrategyType, IEnumerable<OpenTradeBaseObject> existingOpenTrades, ImportTransaction.Core.TradeModel.Final.ImportCloseTradeBase importTradeBase, CloseTradeBaseObject closeTradeBaseObject)
    {
        OpenTradeBaseObject openTradeBaseObject;

        // Starts from the import's unassigned quantity, not its full quantity.
        var quantityLeft = importTradeBase.QuantityUnassigned;

        foreach (var currentOpenTradeBaseObject in SortOpenTradeBaseObjects(closeTradeAssignmentStrategyType, existingOpenTrades, importTradeBase.PositionType))
        {
            openTradeBaseObject = currentOpenTradeBaseObject;

            // Checked before a link is created, so no link is made once the quantity is used up;
            // with 0 left, the method returns at the next candidate.
            if (quantityLeft <= 0m)
            {
                return;
            }

            // An open trade with 0 unsold still gets a link of quantity 0, because only the
            // remaining close quantity is tested.
            var closeTradeQuantityObject = new CloseTradeQuantityObject(applicationModel.GetSession().CreateUnitOfWork())
            {
                OpenTradeQuantityObject = openTradeBaseObject.CurrentOpenTradeQuantityObject,
                CloseTradeBaseObject = closeTradeBaseObject,
                Quantity = Math.Min(openTradeBaseObject.CurrentOpenTradeQuantityObject.QuantityUnsoldWithPendingIncluded, quantityLeft)
            };

            // Math.Min never returns more than quantityLeft, so the subtraction cannot take it
            // below 0.
            quantityLeft -= closeTradeQuantityObject.Quantity;
        }
    }

    /// <summary>
    /// Returns the candidate open trades in the order they should be closed. The date strategies
    /// ignore the position type. The profit strategies sort by the original open price, in a
    /// direction that depends on whether the position is long or any other type. LINQ OrderBy is
    /// stable, so trades with equal keys keep the query's order.
    /// </summary>
    private static IEnumerable<OpenTradeBaseObject> SortOpenTradeBaseObjects(CloseTradeAssignmentStrategyType closeTradeAssignmentStrategyType, IEnumerable<OpenTradeBaseObject> openTradeBaseObjects, PositionType positionOption)
    {
        if (closeTradeAssignmentStrategyType == CloseTradeAssignmentStrategyType.NewestFirst)
        {
            return openTradeBaseObjects.OrderByDescending(obj => obj.TransactionDateTime);
        }
        else if (closeTradeAssignmentStrategyType == CloseTradeAssignmentStrategyType.OldestFirst)
        {
            return openTradeBaseObjects.OrderBy(obj => obj.TransactionDateTime);
        }
        else if (closeTradeAssignmentStrategyType == CloseTradeAssignmentStrategyType.MinimumProfit)
        {
            // Long: highest open price first gives the least gain per unit; with opens at 10 and
            // 12 and a close at 15, 12 is taken first for 3 per unit instead of 5.
            if (positionOption == PositionType.Long)
            {
                return openTradeBaseObjects.OrderByDescending(obj => obj.OriginalOpenTradeQuantityObject.Price);
            }
            else
            {
                // Any non-long position: lowest open price first; with opens sold at 10 and 12 and
                // bought back at 8, 10 is taken first for 2 per unit instead of 4.
                return openTradeBaseObjects.OrderBy(obj => obj.OriginalOpenTradeQuantityObject.Price);
            }
        }
        else if (closeTradeAssignmentStrategyType == CloseTradeAssignmentStrategyType.MaximumProfit)
        {
            if (positionOption == PositionType.Long)
            {
                // Maximum profit reverses the order: for long, lowest open price first, so opens
                // at 10 and 12 closed at 15 give 5 per unit on the first link.
                return openTradeBaseObjects.OrderBy(obj => obj.OriginalOpenTradeQuantityObject.Price);
            }
            else
            {
                // Non-long: highest open price first, so 12 is closed before 10.
                return openTradeBaseObjects.OrderByDescending(obj => obj.OriginalOpenTradeQuantityObject.Price);
            }
        }
        else
        {
            // Any strategy value not handled above throws InvalidEnumException with this class's
            // name.
            throw new InvalidEnumException(closeTradeAssignmentStrategyType, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.ToString());
        }
    }
}

/*
 * Bundles one account with its trade groups, brokerage formula and a ticker lookup keyed by
 * TickerIdentifier so they can be passed around as one value; the constructor stores the four
 * references and each getter hands one back.
 */
using System.Collections.Generic;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public sealed class AccountContext
{
    private readonly AccountObject AccountObject;
    private readonly IEnumerable<TradeGroupObject> AccountTradeGroupObjects;
    private readonly BrokerageFormulaObject BrokerageFormulaObject;
    private readonly IReadOnlyDictionary<TickerIdentifier, TickerBaseObject> TickerIdentifierToTickerObject;

    /// <summary>
    /// Arguments are assigned as given, with no null checks and no copying, so later changes the
    /// caller makes to the dictionary or sequence show through the getters.
    /// </summary>
    public AccountContext(AccountObject account_object, IEnumerable<TradeGroupObject> account_trade_group_objects,
                          BrokerageFormulaObject brokerage_formula_object,
                          IReadOnlyDictionary<TickerIdentifier, TickerBaseObject> ticker_identifier_to_ticker_object)
    {
        this.AccountObject = account_object;
        this.AccountTradeGroupObjects = account_trade_group_objects;
        this.BrokerageFormulaObject = brokerage_formula_object;
        this.TickerIdentifierToTickerObject = ticker_identifier_to_ticker_object;
    }

    public AccountObject GetAccount() => this.AccountObject;

    public IEnumerable<TradeGroupObject> GetTradeGroups() => this.AccountTradeGroupObjects;

    public BrokerageFormulaObject GetBrokerageFormula() => this.BrokerageFormulaObject;

    public IReadOnlyDictionary<TickerIdentifier, TickerBaseObject> GetTickers() => this.TickerIdentifierToTickerObject;
}

using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// The save rules of a ticker parameter: the shared name and description rules; the parameter has
/// no default value of its own (saved values and testing values carry the chosen object).
/// </summary>
public sealed class TickerRules : ParameterValidator<TickerParameterObject>
{
}

/// <summary>
/// The save rules of a currency parameter: the shared name and description rules; the parameter has
/// no default value of its own (saved values and testing values carry the chosen object).
/// </summary>
public sealed class CurrencyRules : ParameterValidator<CurrencyParameterObject>
{
}

/// <summary>
/// The save rules of a trade group unions parameter: the shared name and description rules; the parameter has
/// no default value of its own (saved values and testing values carry the chosen object).
/// </summary>
public sealed class TradeGroupUnionsRules : ParameterValidator<TradeGroupUnionsParameterObject>
{
}

/// <summary>
/// The save rules of a trade group union parameter: the shared name and description rules; the parameter has
/// no default value of its own (saved values and testing values carry the chosen object).
/// </summary>
public sealed class TradeGroupUnionRules : ParameterValidator<TradeGroupUnionParameterObject>
{
}

/// <summary>
/// The save rules of a trade groups parameter: the shared name and description rules; the parameter has
/// no default value of its own (saved values and testing values carry the chosen object).
/// </summary>
public sealed class TradeGroupsRules : ParameterValidator<TradeGroupsParameterObject>
{
}

/// <summary>
/// The save rules of a trade group parameter: the shared name and description rules; the parameter has
/// no default value of its own (saved values and testing values carry the chosen object).
/// </summary>
public sealed class TradeGroupRules : ParameterValidator<TradeGroupParameterObject>
{
}

/// <summary>
/// The save rules of a watch list parameter: the shared name and description rules; the parameter has
/// no default value of its own (saved values and testing values carry the chosen object).
/// </summary>
public sealed class WatchListRules : ParameterValidator<WatchListParameterObject>
{
}

/// <summary>
/// The save rules of a account parameter: the shared name and description rules; the parameter has
/// no default value of its own (saved values and testing values carry the chosen object).
/// </summary>
public sealed class AccountRules : ParameterValidator<AccountParameterObject>
{
}

/// <summary>
/// The save rules of a bool parameter: the shared name and description rules (any default is valid).
/// </summary>
public sealed class BoolRules : ParameterValidator<BoolParameterObject>
{
}

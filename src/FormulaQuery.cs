/*
 * Builds a formula evaluator whose source is the formula's include code followed by its core code,
 * and supplies it with named parameter values before evaluation. The constructor registers each
 * parameter's default. One of the UpdateFor methods can then resolve actual values for a given
 * context and register them: a trade expense formula, an output field formula, a custom grid
 * column, a currency conversion map, or an alert with a validation kind. Each context is resolved
 * for the session user through FormulaValueResolver. ExecuteWithValues registers the primary
 * domain's current values from DomainCatalog and then evaluates with values from the caller.
 * ExecuteWithTestingData evaluates with values taken from a testing data set.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Sealed subclass of FormulaEvaluator whose values arrive in stages: defaults in the constructor,
/// context-resolved values in the UpdateFor methods, and domain values in ExecuteWithValues.
/// GetState, RegisterValues and Evaluate are inherited from the base class.
/// </summary>
public sealed class FormulaQuery : FormulaEvaluator {
    /// <summary>
    /// Backs the Name property. The FormulaObject constructor fills it from formula.Name, while
    /// formula.Code becomes part of the evaluated source.
    /// </summary>
    private readonly string _code;
    /// <summary>
    /// Domain whose value dictionary ExecuteWithValues fetches from DomainCatalog.Current() on
    /// every call. Within this class it is read nowhere else.
    /// </summary>
    private readonly DomainEntryBase _primaryDomain;
    /// <summary>
    /// Parameter definitions kept after construction so that each UpdateFor method can resolve them
    /// again against a new context. The sequence is enumerated once in the constructor and again on
    /// every update, so a lazily built sequence is re-run each time.
    /// </summary>
    private readonly IEnumerable<ParameterBaseObject> _parameters;

    /// <summary>
    /// The base constructor receives source assembled by MakeSourceCode before this body runs. That
    /// helper must be static, because an instance member cannot be used in a constructor
    /// initializer. A null includes sequence makes MakeSourceCode throw from its foreach, and a
    /// null parameters sequence makes MakeDefaultParameterValues throw in the same way.
    /// </summary>
    public FormulaQuery(IBusinessModelState businessModelState, string code, DomainEntryBase primaryDomain, 
        string codeCore, IEnumerable<ParameterBaseObject> parameters, IEnumerable<IncludeObject> includes) : 
        base(businessModelState, MakeSourceCode(codeCore, includes)) {
        // code is kept only for Name and is not part of the evaluated source; codeCore and the
        // includes are.
        _code = code;
        _primaryDomain = primaryDomain; 
        // The fields must be assigned before the defaults are built, because the next step reads
        // _parameters rather than the constructor argument.
        _parameters = parameters;

        // Every declared parameter receives the value of its DefaultValueAsObject here, before any
        // UpdateFor call has resolved a context-specific value.
        var defaultValues = MakeDefaultParameterValues(_parameters);
        RegisterValues(defaultValues);
    }

    /// <summary>
    /// A stored formula, with its own domain, code, parameters and includes.
    /// </summary>
    public FormulaQuery(IBusinessModelState businessModelState, FormulaObject formula) :
        this(businessModelState, formula.Name, formula.BaseDomainEntry, formula.Code, formula.ParameterBaseObjects, formula.IncludeObjects) {
    }

    /// <summary>
    /// Returns the code argument given at construction. For a query built from a FormulaObject,
    /// that argument is formula.Name.
    /// </summary>
    public string Name { get { return _code; } }

    /// <summary>
    /// Concatenates the Code of every include in enumeration order, then appends codeCore, with no
    /// separator between parts. For example, includes with Code "A" and "B" and a codeCore of "C"
    /// give "ABC". Any line break needed between parts must already be inside the pieces, and an
    /// empty includes sequence returns codeCore unchanged.
    /// </summary>
    private static string MakeSourceCode(string codeCore, IEnumerable<IncludeObject> includes) {
        // A StringBuilder avoids creating a new string for each appended include.
        var sb = new StringBuilder();
        foreach (var include in includes) { sb.Append(include.Code); }
        sb.Append(codeCore);
        return sb.ToString();
    }

    /// <summary>
    /// Resolves each parameter against an alert and a validation kind for the given user. The
    /// parameter's runtime type picks which FormulaValueResolver method runs. Fourteen parameter
    /// types are handled; any other type reaches the final else and throws an Exception naming that
    /// type. Adding a parameter type therefore needs a branch here and in each of the four sibling
    /// overloads.
    /// </summary>
    private static Dictionary<string, object> MakeActualParameterValues(UserObject user, AlertObject alert, 
        ValidationItemKind kind, IEnumerable<ParameterBaseObject> parameters) {
        // Keyed by parameter Name. Because values are assigned through the indexer, a later
        // parameter with the same name replaces the earlier one's value instead of throwing, and a
        // null Name throws ArgumentNullException.
        var parameterValues = new Dictionary<string, object>();
        // One entry is produced per parameter, in enumeration order. The first unrecognised type
        // stops the loop with an exception, and nothing is returned.
        foreach (var parameter in parameters) {
            // Each branch tests the type with is, casts, and calls the resolver variant that takes
            // that concrete parameter type. The tests run top to bottom, and the first match wins.
            if (parameter is BoolParameterObject) {
                var boolParameter = (BoolParameterObject)parameter;
                // For example, a BoolParameterObject named "flag" produces the entry "flag" mapped
                // to whatever ResolveBoolFromAlert returns for this user, alert and kind, boxed as
                // object.
                parameterValues[boolParameter.Name] = FormulaValueResolver.ResolveBoolFromAlert(user, boolParameter, alert, kind);
            } else if (parameter is DateTimeParameterObject) {
                var dateTimeParameter = (DateTimeParameterObject)parameter;
                parameterValues[dateTimeParameter.Name] = FormulaValueResolver.ResolveDateTimeFromAlert(user, dateTimeParameter, alert, kind);
            } else if (parameter is StringParameterObject) {
                var stringParameter = (StringParameterObject)parameter;
                parameterValues[stringParameter.Name] = FormulaValueResolver.ResolveStringFromAlert(user, stringParameter, alert, kind);
            } else if (parameter is IntegerParameterObject) {
                var integerParameter = (IntegerParameterObject)parameter;
                parameterValues[integerParameter.Name] = FormulaValueResolver.ResolveIntegerFromAlert(user, integerParameter, alert, kind);
            } else if (parameter is DoubleParameterObject) {
                var doubleParameter = (DoubleParameterObject)parameter;
                parameterValues[doubleParameter.Name] = FormulaValueResolver.ResolveDoubleFromAlert(user, doubleParameter, alert, kind);
            } else if (parameter is DecimalParameterObject) {
                var decimalParameter = (DecimalParameterObject)parameter;
                parameterValues[decimalParameter.Name] = FormulaValueResolver.ResolveDecimalFromAlert(user, decimalParameter, alert, kind);
            } else if (parameter is AccountParameterObject) {
                var accountParameter = (AccountParameterObject)parameter;
                // Account, watch list, trade group and trade group union parameters are resolved
                // here like the scalar ones; the resolver returns the value that is stored.
                parameterValues[accountParameter.Name] = FormulaValueResolver.ResolveAccountFromAlert(user, accountParameter, alert, kind);
            } else if (parameter is WatchListParameterObject) {
                var watchListParameter = (WatchListParameterObject)parameter;
                parameterValues[watchListParameter.Name] = FormulaValueResolver.ResolveWatchListFromAlert(user, watchListParameter, alert, kind);
            } else if (parameter is TradeGroupParameterObject) {
                var tradeGroupParameter = (TradeGroupParameterObject)parameter;
                parameterValues[tradeGroupParameter.Name] = FormulaValueResolver.ResolveTradeGroupFromAlert(user, tradeGroupParameter, alert, kind);
            } else if (parameter is TradeGroupsParameterObject) {
                var tradeGroupsParameter = (TradeGroupsParameterObject)parameter;
                parameterValues[tradeGroupsParameter.Name] = FormulaValueResolver.ResolveTradeGroupsFromAlert(user, tradeGroupsParameter, alert, kind);
            } else if (parameter is TradeGroupUnionParameterObject) {
                var tradeGroupUnionParameter = (TradeGroupUnionParameterObject)parameter;
                parameterValues[tradeGroupUnionParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionFromAlert(user, tradeGroupUnionParameter, alert, kind);
            } else if (parameter is TradeGroupUnionsParameterObject) {
                var tradeGroupUnionsParameter = (TradeGroupUnionsParameterObject)parameter;
                parameterValues[tradeGroupUnionsParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionsFromAlert(user, tradeGroupUnionsParameter, alert, kind);
            } else if (parameter is CurrencyParameterObject) {
                var currencyParameter = (CurrencyParameterObject)parameter;
                parameterValues[currencyParameter.Name] = FormulaValueResolver.ResolveCurrencyFromAlert(user, currencyParameter, alert, kind);
            } else if (parameter is TickerParameterObject) {
                var tickerParameter = (TickerParameterObject)parameter;
                parameterValues[tickerParameter.Name] = FormulaValueResolver.ResolveTickerFromAlert(user, tickerParameter, alert, kind);
           } else { throw new Exception(String.Format("{0} unexpected here: {1}", "ParameterBaseObject", parameter.GetType())); }
        }
        // An empty parameter sequence returns an empty dictionary.
        return parameterValues;
    }

    /// <summary>
    /// Same fourteen-way dispatch as the alert overload, but each value is resolved against the
    /// currency conversion map, and no validation kind is involved.
    /// </summary>
    private static Dictionary<string, object> MakeActualParameterValues(UserObject user, CurrencyConversionMapObject converter, 
        IEnumerable<ParameterBaseObject> parameters) {
        // Same keying rule as the alert overload: a duplicate name overwrites the earlier value.
        var parameterValues = new Dictionary<string, object>();
        foreach (var parameter in parameters) {
            if (parameter is BoolParameterObject) {
                var boolParameter = (BoolParameterObject)parameter;
                // Each resolver here takes the map as its third argument in place of the alert and
                // kind pair.
                parameterValues[boolParameter.Name] = FormulaValueResolver.ResolveBoolFromCurrencyConversionMap(user, boolParameter, converter);
            } else if (parameter is DateTimeParameterObject) {
                var dateTimeParameter = (DateTimeParameterObject)parameter;
                parameterValues[dateTimeParameter.Name] = FormulaValueResolver.ResolveDateTimeFromCurrencyConversionMap(user, dateTimeParameter, converter);
            } else if (parameter is StringParameterObject) {
                var stringParameter = (StringParameterObject)parameter;
                parameterValues[stringParameter.Name] = FormulaValueResolver.ResolveStringFromCurrencyConversionMap(user, stringParameter, converter);
            } else if (parameter is IntegerParameterObject) {
                var integerParameter = (IntegerParameterObject)parameter;
                parameterValues[integerParameter.Name] = FormulaValueResolver.ResolveIntegerFromCurrencyConversionMap(user, integerParameter, converter);
            } else if (parameter is DoubleParameterObject) {
                var doubleParameter = (DoubleParameterObject)parameter;
                parameterValues[doubleParameter.Name] = FormulaValueResolver.ResolveDoubleFromCurrencyConversionMap(user, doubleParameter, converter);
            } else if (parameter is DecimalParameterObject) {
                var decimalParameter = (DecimalParameterObject)parameter;
                parameterValues[decimalParameter.Name] = FormulaValueResolver.ResolveDecimalFromCurrencyConversionMap(user, decimalParameter, converter);
            } else if (parameter is AccountParameterObject) {
                var accountParameter = (AccountParameterObject)parameter;
                parameterValues[accountParameter.Name] = FormulaValueResolver.ResolveAccountFromCurrencyConversionMap(user, accountParameter, converter);
            } else if (parameter is WatchListParameterObject) {
                var watchListParameter = (WatchListParameterObject)parameter;
                parameterValues[watchListParameter.Name] = FormulaValueResolver.ResolveWatchListFromCurrencyConversionMap(user, watchListParameter, converter);
            } else if (parameter is TradeGroupParameterObject) {
                var tradeGroupParameter = (TradeGroupParameterObject)parameter;
                parameterValues[tradeGroupParameter.Name] = FormulaValueResolver.ResolveTradeGroupFromCurrencyConversionMap(user, tradeGroupParameter, converter);
            } else if (parameter is TradeGroupsParameterObject) {
                var tradeGroupsParameter = (TradeGroupsParameterObject)parameter;
                parameterValues[tradeGroupsParameter.Name] = FormulaValueResolver.ResolveTradeGroupsFromCurrencyConversionMap(user, tradeGroupsParameter, converter);
            } else if (parameter is TradeGroupUnionParameterObject) {
                var tradeGroupUnionParameter = (TradeGroupUnionParameterObject)parameter;
                parameterValues[tradeGroupUnionParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionFromCurrencyConversionMap(user, tradeGroupUnionParameter, converter);
            } else if (parameter is TradeGroupUnionsParameterObject) {
                var tradeGroupUnionsParameter = (TradeGroupUnionsParameterObject)parameter;
                parameterValues[tradeGroupUnionsParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionsFromCurrencyConversionMap(user, tradeGroupUnionsParameter, converter);
            } else if (parameter is CurrencyParameterObject) {
                var currencyParameter = (CurrencyParameterObject)parameter;
                parameterValues[currencyParameter.Name] = FormulaValueResolver.ResolveCurrencyFromCurrencyConversionMap(user, currencyParameter, converter);
            } else if (parameter is TickerParameterObject) {
                var tickerParameter = (TickerParameterObject)parameter;
                parameterValues[tickerParameter.Name] = FormulaValueResolver.ResolveTickerFromCurrencyConversionMap(user, tickerParameter, converter);
           } else { throw new Exception(String.Format("{0} unexpected here: {1}", "ParameterBaseObject", parameter.GetType())); }
        }
        // Holds one entry per distinct parameter name.
        return parameterValues;
    }

    /// <summary>
    /// Same fourteen-way dispatch, with each value resolved against a custom grid column for the
    /// given user.
    /// </summary>
    private static Dictionary<string, object> MakeActualParameterValues(UserObject user, CustomGridColumnObject column, 
        IEnumerable<ParameterBaseObject> parameters) {
        var parameterValues = new Dictionary<string, object>();
        foreach (var parameter in parameters) {
            if (parameter is BoolParameterObject) {
                var boolParameter = (BoolParameterObject)parameter;
                // The column is passed through unchanged to every resolver call, so all parameters
                // are resolved against the same column.
                parameterValues[boolParameter.Name] = FormulaValueResolver.ResolveBoolFromCustomGridColumn(user, boolParameter, column);
            } else if (parameter is DateTimeParameterObject) {
                var dateTimeParameter = (DateTimeParameterObject)parameter;
                parameterValues[dateTimeParameter.Name] = FormulaValueResolver.ResolveDateTimeFromCustomGridColumn(user, dateTimeParameter, column);
            } else if (parameter is StringParameterObject) {
                var stringParameter = (StringParameterObject)parameter;
                parameterValues[stringParameter.Name] = FormulaValueResolver.ResolveStringFromCustomGridColumn(user, stringParameter, column);
            } else if (parameter is IntegerParameterObject) {
                var integerParameter = (IntegerParameterObject)parameter;
                parameterValues[integerParameter.Name] = FormulaValueResolver.ResolveIntegerFromCustomGridColumn(user, integerParameter, column);
            } else if (parameter is DoubleParameterObject) {
                var doubleParameter = (DoubleParameterObject)parameter;
                parameterValues[doubleParameter.Name] = FormulaValueResolver.ResolveDoubleFromCustomGridColumn(user, doubleParameter, column);
            } else if (parameter is DecimalParameterObject) {
                var decimalParameter = (DecimalParameterObject)parameter;
                parameterValues[decimalParameter.Name] = FormulaValueResolver.ResolveDecimalFromCustomGridColumn(user, decimalParameter, column);
            } else if (parameter is AccountParameterObject) {
                var accountParameter = (AccountParameterObject)parameter;
                parameterValues[accountParameter.Name] = FormulaValueResolver.ResolveAccountFromCustomGridColumn(user, accountParameter, column);
            } else if (parameter is WatchListParameterObject) {
                var watchListParameter = (WatchListParameterObject)parameter;
                parameterValues[watchListParameter.Name] = FormulaValueResolver.ResolveWatchListFromCustomGridColumn(user, watchListParameter, column);
            } else if (parameter is TradeGroupParameterObject) {
                var tradeGroupParameter = (TradeGroupParameterObject)parameter;
                parameterValues[tradeGroupParameter.Name] = FormulaValueResolver.ResolveTradeGroupFromCustomGridColumn(user, tradeGroupParameter, column);
            } else if (parameter is TradeGroupsParameterObject) {
                var tradeGroupsParameter = (TradeGroupsParameterObject)parameter;
                parameterValues[tradeGroupsParameter.Name] = FormulaValueResolver.ResolveTradeGroupsFromCustomGridColumn(user, tradeGroupsParameter, column);
            } else if (parameter is TradeGroupUnionParameterObject) {
                var tradeGroupUnionParameter = (TradeGroupUnionParameterObject)parameter;
                parameterValues[tradeGroupUnionParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionFromCustomGridColumn(user, tradeGroupUnionParameter, column);
            } else if (parameter is TradeGroupUnionsParameterObject) {
                var tradeGroupUnionsParameter = (TradeGroupUnionsParameterObject)parameter;
                parameterValues[tradeGroupUnionsParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionsFromCustomGridColumn(user, tradeGroupUnionsParameter, column);
            } else if (parameter is CurrencyParameterObject) {
                var currencyParameter = (CurrencyParameterObject)parameter;
                parameterValues[currencyParameter.Name] = FormulaValueResolver.ResolveCurrencyFromCustomGridColumn(user, currencyParameter, column);
            } else if (parameter is TickerParameterObject) {
                var tickerParameter = (TickerParameterObject)parameter;
                parameterValues[tickerParameter.Name] = FormulaValueResolver.ResolveTickerFromCustomGridColumn(user, tickerParameter, column);
           } else { throw new Exception(String.Format("{0} unexpected here: {1}", "ParameterBaseObject", parameter.GetType())); }
        }
        // Returned as a new dictionary on each call; it is not kept by this method.
        return parameterValues;
    }

    /// <summary>
    /// Same fourteen-way dispatch, resolving against an output field formula. That formula is the
    /// context object passed by the caller, not the FormulaObject that may have built this query.
    /// </summary>
    private static Dictionary<string, object> MakeActualParameterValues(UserObject user, OutputFieldFormulaObject formula, 
        IEnumerable<ParameterBaseObject> parameters) {
        var parameterValues = new Dictionary<string, object>();
        foreach (var parameter in parameters) {
            if (parameter is BoolParameterObject) {
                var boolParameter = (BoolParameterObject)parameter;
                // The Bool variant is chosen because the preceding is test matched
                // BoolParameterObject.
                parameterValues[boolParameter.Name] = FormulaValueResolver.ResolveBoolFromOutputFieldFormula(user, boolParameter, formula);
            } else if (parameter is DateTimeParameterObject) {
                var dateTimeParameter = (DateTimeParameterObject)parameter;
                parameterValues[dateTimeParameter.Name] = FormulaValueResolver.ResolveDateTimeFromOutputFieldFormula(user, dateTimeParameter, formula);
            } else if (parameter is StringParameterObject) {
                var stringParameter = (StringParameterObject)parameter;
                parameterValues[stringParameter.Name] = FormulaValueResolver.ResolveStringFromOutputFieldFormula(user, stringParameter, formula);
            } else if (parameter is IntegerParameterObject) {
                var integerParameter = (IntegerParameterObject)parameter;
                parameterValues[integerParameter.Name] = FormulaValueResolver.ResolveIntegerFromOutputFieldFormula(user, integerParameter, formula);
            } else if (parameter is DoubleParameterObject) {
                var doubleParameter = (DoubleParameterObject)parameter;
                parameterValues[doubleParameter.Name] = FormulaValueResolver.ResolveDoubleFromOutputFieldFormula(user, doubleParameter, formula);
            } else if (parameter is DecimalParameterObject) {
                var decimalParameter = (DecimalParameterObject)parameter;
                parameterValues[decimalParameter.Name] = FormulaValueResolver.ResolveDecimalFromOutputFieldFormula(user, decimalParameter, formula);
            } else if (parameter is AccountParameterObject) {
                var accountParameter = (AccountParameterObject)parameter;
                parameterValues[accountParameter.Name] = FormulaValueResolver.ResolveAccountFromOutputFieldFormula(user, accountParameter, formula);
            } else if (parameter is WatchListParameterObject) {
                var watchListParameter = (WatchListParameterObject)parameter;
                parameterValues[watchListParameter.Name] = FormulaValueResolver.ResolveWatchListFromOutputFieldFormula(user, watchListParameter, formula);
            } else if (parameter is TradeGroupParameterObject) {
                var tradeGroupParameter = (TradeGroupParameterObject)parameter;
                parameterValues[tradeGroupParameter.Name] = FormulaValueResolver.ResolveTradeGroupFromOutputFieldFormula(user, tradeGroupParameter, formula);
            } else if (parameter is TradeGroupsParameterObject) {
                var tradeGroupsParameter = (TradeGroupsParameterObject)parameter;
                parameterValues[tradeGroupsParameter.Name] = FormulaValueResolver.ResolveTradeGroupsFromOutputFieldFormula(user, tradeGroupsParameter, formula);
            } else if (parameter is TradeGroupUnionParameterObject) {
                var tradeGroupUnionParameter = (TradeGroupUnionParameterObject)parameter;
                parameterValues[tradeGroupUnionParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionFromOutputFieldFormula(user, tradeGroupUnionParameter, formula);
            } else if (parameter is TradeGroupUnionsParameterObject) {
                var tradeGroupUnionsParameter = (TradeGroupUnionsParameterObject)parameter;
                parameterValues[tradeGroupUnionsParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionsFromOutputFieldFormula(user, tradeGroupUnionsParameter, formula);
            } else if (parameter is CurrencyParameterObject) {
                var currencyParameter = (CurrencyParameterObject)parameter;
                parameterValues[currencyParameter.Name] = FormulaValueResolver.ResolveCurrencyFromOutputFieldFormula(user, currencyParameter, formula);
            } else if (parameter is TickerParameterObject) {
                var tickerParameter = (TickerParameterObject)parameter;
                parameterValues[tickerParameter.Name] = FormulaValueResolver.ResolveTickerFromOutputFieldFormula(user, tickerParameter, formula);
           } else { throw new Exception(String.Format("{0} unexpected here: {1}", "ParameterBaseObject", parameter.GetType())); }
        }
        // An empty parameter sequence gives an empty dictionary.
        return parameterValues;
    }

    /// <summary>
    /// Same fourteen-way dispatch, resolving against a trade expense formula for the given user.
    /// </summary>
    private static Dictionary<string, object> MakeActualParameterValues(UserObject user, TradeExpenseFormulaObject formula, 
        IEnumerable<ParameterBaseObject> parameters) {
        var parameterValues = new Dictionary<string, object>();
        foreach (var parameter in parameters) {
            if (parameter is BoolParameterObject) {
                var boolParameter = (BoolParameterObject)parameter;
                // Every resolver in this overload is a FromTradeExpenseFormula variant.
                parameterValues[boolParameter.Name] = FormulaValueResolver.ResolveBoolFromTradeExpenseFormula(user, boolParameter, formula);
            } else if (parameter is DateTimeParameterObject) {
                var dateTimeParameter = (DateTimeParameterObject)parameter;
                parameterValues[dateTimeParameter.Name] = FormulaValueResolver.ResolveDateTimeFromTradeExpenseFormula(user, dateTimeParameter, formula);
            } else if (parameter is StringParameterObject) {
                var stringParameter = (StringParameterObject)parameter;
                parameterValues[stringParameter.Name] = FormulaValueResolver.ResolveStringFromTradeExpenseFormula(user, stringParameter, formula);
            } else if (parameter is IntegerParameterObject) {
                var integerParameter = (IntegerParameterObject)parameter;
                parameterValues[integerParameter.Name] = FormulaValueResolver.ResolveIntegerFromTradeExpenseFormula(user, integerParameter, formula);
            } else if (parameter is DoubleParameterObject) {
                var doubleParameter = (DoubleParameterObject)parameter;
                parameterValues[doubleParameter.Name] = FormulaValueResolver.ResolveDoubleFromTradeExpenseFormula(user, doubleParameter, formula);
            } else if (parameter is DecimalParameterObject) {
                var decimalParameter = (DecimalParameterObject)parameter;
                parameterValues[decimalParameter.Name] = FormulaValueResolver.ResolveDecimalFromTradeExpenseFormula(user, decimalParameter, formula);
            } else if (parameter is AccountParameterObject) {
                var accountParameter = (AccountParameterObject)parameter;
                parameterValues[accountParameter.Name] = FormulaValueResolver.ResolveAccountFromTradeExpenseFormula(user, accountParameter, formula);
            } else if (parameter is WatchListParameterObject) {
                var watchListParameter = (WatchListParameterObject)parameter;
                parameterValues[watchListParameter.Name] = FormulaValueResolver.ResolveWatchListFromTradeExpenseFormula(user, watchListParameter, formula);
            } else if (parameter is TradeGroupParameterObject) {
                var tradeGroupParameter = (TradeGroupParameterObject)parameter;
                parameterValues[tradeGroupParameter.Name] = FormulaValueResolver.ResolveTradeGroupFromTradeExpenseFormula(user, tradeGroupParameter, formula);
            } else if (parameter is TradeGroupsParameterObject) {
                var tradeGroupsParameter = (TradeGroupsParameterObject)parameter;
                parameterValues[tradeGroupsParameter.Name] = FormulaValueResolver.ResolveTradeGroupsFromTradeExpenseFormula(user, tradeGroupsParameter, formula);
            } else if (parameter is TradeGroupUnionParameterObject) {
                var tradeGroupUnionParameter = (TradeGroupUnionParameterObject)parameter;
                parameterValues[tradeGroupUnionParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionFromTradeExpenseFormula(user, tradeGroupUnionParameter, formula);
            } else if (parameter is TradeGroupUnionsParameterObject) {
                var tradeGroupUnionsParameter = (TradeGroupUnionsParameterObject)parameter;
                parameterValues[tradeGroupUnionsParameter.Name] = FormulaValueResolver.ResolveTradeGroupUnionsFromTradeExpenseFormula(user, tradeGroupUnionsParameter, formula);
            } else if (parameter is CurrencyParameterObject) {
                var currencyParameter = (CurrencyParameterObject)parameter;
                parameterValues[currencyParameter.Name] = FormulaValueResolver.ResolveCurrencyFromTradeExpenseFormula(user, currencyParameter, formula);
            } else if (parameter is TickerParameterObject) {
                var tickerParameter = (TickerParameterObject)parameter;
                parameterValues[tickerParameter.Name] = FormulaValueResolver.ResolveTickerFromTradeExpenseFormula(user, tickerParameter, formula);
           } else { throw new Exception(String.Format("{0} unexpected here: {1}", "ParameterBaseObject", parameter.GetType())); }
        }
        // Unknown parameter types have already thrown inside the loop, so this dictionary covers
        // every parameter passed in.
        return parameterValues;
    }

    /// <summary>
    /// Called only by the constructor. It reads DefaultValueAsObject through the
    /// ParameterBaseObject base type, so it needs no type dispatch and has no branch that rejects
    /// an unfamiliar parameter type.
    /// </summary>
    private static Dictionary<string, object> MakeDefaultParameterValues(IEnumerable<ParameterBaseObject> parameters) {
        var parameterValues = new Dictionary<string, object>();
        foreach (var parameter in parameters) {
            // Duplicate names keep the default of the last parameter with that name.
            parameterValues[parameter.Name] = parameter.DefaultValueAsObject;
        }
        return parameterValues;
    }

    /// <summary>
    /// Builds values from a testing data set, keyed by each testing value's Name. Because the
    /// foreach declares ITestingValue, each element of TestingValueBaseObjects is cast to that
    /// interface, and an element that does not implement it throws InvalidCastException. The names
    /// are not checked against the declared parameters here.
    /// </summary>
    private static Dictionary<string, object> MakeTestingDataParameterValues(TestingDataSetObject testingDataSet) {
        var parameterValues = new Dictionary<string, object>();
        foreach (ITestingValue testingValue in testingDataSet.TestingValueBaseObjects) {
            // A repeated name keeps the last testing value's ValueAsObject.
            parameterValues[testingValue.Name] = testingValue.ValueAsObject;
        }
        return parameterValues;
    }

    /// <summary>
    /// Resolves every parameter against a trade expense formula for the current session's user and
    /// registers the result with the evaluator. GetState().Session.UserObject is read at call time,
    /// so a null state or session throws NullReferenceException here.
    /// </summary>
    public void UpdateForTradeExpense(TradeExpenseFormulaObject formula) {
        // _parameters is enumerated again here, so the same definitions used for the defaults are
        // resolved against this context.
        var parameterValues = MakeActualParameterValues(GetState().Session.UserObject, formula, _parameters);
        RegisterValues(parameterValues);
    }

    /// <summary>
    /// Resolves every parameter against an output field formula for the session user, then
    /// registers the result.
    /// </summary>
    public void UpdateForOutputField(OutputFieldFormulaObject formula) {
        var parameterValues = MakeActualParameterValues(GetState().Session.UserObject, formula, _parameters);
        RegisterValues(parameterValues);
    }

    /// <summary>
    /// Resolves every parameter against a custom grid column for the session user, then registers
    /// the result.
    /// </summary>
    public void UpdateForGridColumn(CustomGridColumnObject column) {
        var parameterValues = MakeActualParameterValues(GetState().Session.UserObject, column, _parameters);
        RegisterValues(parameterValues);
    }
    /// <summary>
    /// Resolves every parameter against a currency conversion map for the session user, then
    /// registers the result.
    /// </summary>
    public void UpdateForCurrencyConversion(CurrencyConversionMapObject convert) {
        var parameterValues = MakeActualParameterValues(GetState().Session.UserObject, convert, _parameters);
        RegisterValues(parameterValues);
    }

    /// <summary>
    /// Resolves every parameter against an alert and a validation kind for the session user, then
    /// registers the result. This is the only update that takes a second argument.
    /// </summary>
    public void UpdateForAlert(AlertObject alert, ValidationItemKind kind) {
        var parameterValues = MakeActualParameterValues(GetState().Session.UserObject, alert, kind, _parameters);
        RegisterValues(parameterValues);
    }

    /// <summary>
    /// Registers the primary domain's current values, then evaluates with the values supplied by
    /// the caller. The domain dictionary is fetched from DomainCatalog.Current() on every call, so
    /// catalog changes between calls are picked up.
    /// </summary>
    public override Result<FormulaValue> ExecuteWithValues(IReadOnlyDictionary<string, object> parameterValues) {
        var domainValues = DomainCatalog.Current().GetValueDictionary(_primaryDomain);
        // This registration must come before evaluation so the domain values are already
        // registered when Evaluate runs.
        RegisterValues(domainValues);
        // base.Evaluate is called explicitly, and parameterValues is passed to it directly rather
        // than registered beforehand.
        return base.Evaluate(parameterValues);
    }

    /// <summary>
    /// Evaluates using the testing data set's values in place of values from the caller. Unlike
    /// ExecuteWithValues, it does not fetch or register the primary domain's values before
    /// evaluating.
    /// </summary>
    public Result<FormulaValue> ExecuteWithTestingData(TestingDataSetObject testingDataSet) {
        // Only the testing set's own entries are used here; the parameter definitions in
        // _parameters are not consulted.
        var parameterValues = MakeTestingDataParameterValues(testingDataSet);
        // Calls Evaluate directly rather than ExecuteWithValues, which is what skips the domain
        // registration step.
        return Evaluate(parameterValues);
    }
}

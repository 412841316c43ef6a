/*
 * Evaluates a FormulaScript, created for a custom evaluation language variable ID, against a
 * business model state. The constructor registers a set of enum types and every FunctionRegistry
 * function as script variables, with the function delegates bound to that state. Subclasses add
 * and later remove named values with RegisterValues and RemoveValues, and callers can set single
 * values with SetValue. Evaluation runs with the registered variables alone, or with extra values
 * supplied for one call.
 */
using System.Collections.Generic;
using PortfolioManager.Formula.Core;
using PortfolioManager.BusinessModel;

public class FormulaEvaluator
{
    private readonly FormulaScript formulaScript;
    private readonly string customEvaluationLanguageVariableID;
    private readonly IBusinessModelState businessModelState;
    
    public FormulaEvaluator(IBusinessModelState businessModelState, string customEvaluationLanguageVariableID)
    {
        this.businessModelState = businessModelState;
        this.customEvaluationLanguageVariableID = customEvaluationLanguageVariableID;
        formulaScript = CsvServices.CreateFormulaScript(customEvaluationLanguageVariableID);
        // The script must exist before this call, because every registration below is made on it.
        AddFormulaVariables(businessModelState);
    }

    protected IBusinessModelState GetState()
    {
        return businessModelState;
    }

    private void AddFormulaVariables(IBusinessModelState businessModelState)
    {
        // These register types under variable names so that formulas can refer to these enums. The
        // first name comes from resource strings.
        formulaScript.AddVariable(ResourceStrings.Lookup(-467521768), typeof(PortfolioManager.Core.TickerQuotesType));
        formulaScript.AddVariable(global::Formula.VariableName.InitialStopLossOrTargetType, typeof(PortfolioManager.DatabaseModel.InitialStopLossOrTargetType));
        formulaScript.AddVariable(global::Formula.VariableName.DailyQuoteFieldType, typeof(PortfolioManager.Core.Quote.QuoteFieldType));
        formulaScript.AddVariable(global::Formula.VariableName.ExpenseTypeForCurrencyParity, typeof(PortfolioManager.DatabaseModel.TradeExpenseType));
        formulaScript.AddVariable(global::Formula.VariableName.QuoteFetchType, typeof(PortfolioManager.Core.MarketType));
        formulaScript.AddVariable(global::Formula.VariableName.InstrumentType, typeof(PortfolioManager.DatabaseModel.InstrumentType));
        formulaScript.AddVariable(VariableName.BuyOrSell, typeof(PortfolioManager.DatabaseModel.PositionType));
        formulaScript.AddVariable(VariableName.TradeTransactionType, typeof(PortfolioManager.DatabaseModel.TradeTransactionType));
        formulaScript.AddVariable(global::Formula.GroupToTradeVariableName.TradeTransactionType, typeof(PortfolioManager.DatabaseModel.OpenShareTradeTransactionType));

        // Each registry function becomes a variable holding a delegate bound to
        // businessModelState, so a formula calling it works on this evaluator's state.
        foreach (var functionInfo in FunctionRegistry.FunctionInfos)
        {
            FunctionInfo fi = functionInfo.Value;
            formulaScript.AddVariable(fi.Name, fi.CreateEvaluateDelegate(businessModelState));
        }
    }
    
    /// <summary>
    /// Each pair stays available to later Evaluate calls until RemoveValues is given the same keys.
    /// </summary>
    protected void RegisterValues(IReadOnlyDictionary<string, object> evaluationVariables)
    {
        foreach (KeyValuePair<string, object> evaluationVariable in evaluationVariables)
        {
            formulaScript.AddVariable(evaluationVariable.Key, evaluationVariable.Value);
        }
    }
    
    /// <summary>
    /// Removes by key only and ignores the values, so passing the dictionary that was given to
    /// RegisterValues undoes that registration.
    /// </summary>
    protected void RemoveValues(IReadOnlyDictionary<string, object> evaluationVariables)
    {
        foreach (string evaluationVariableKey in evaluationVariables.Keys)
        {
            formulaScript.RemoveVariable(evaluationVariableKey);
        }
    }

    /// <summary>
    /// This is the same AddVariable call that RegisterValues makes, for a single value. Nothing in
    /// this class removes it except RemoveValues with that key.
    /// </summary>
    public void SetValue(string key, object value)
    {
        formulaScript.AddVariable(key, value);
    }

    /// <summary>
    /// Runs with only the variables registered so far.
    /// </summary>
    public Result<FormulaValue> Evaluate()
    {
        return formulaScript.Evaluate();
    }

    /// <summary>
    /// Evaluates with the registered variables and, for this run only, the given values on top.
    /// </summary>
    public virtual Result<FormulaValue> ExecuteWithValues(IReadOnlyDictionary<string, object> parameterValues)
    {
        return Evaluate(parameterValues);
    }

    /// <summary>
    /// Unlike ExecuteWithValues, which subclasses may override, this overload always passes the
    /// values straight to the script.
    /// </summary>
    public Result<FormulaValue> Evaluate(IReadOnlyDictionary<string, object> parameterValues)
    {
        return formulaScript.Evaluate(parameterValues);
    }
}

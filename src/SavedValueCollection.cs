/*
 * Builds a bindable list of saved values, one entry per formula parameter, for one of five owners:
 * an alert's condition or message formula, a currency conversion map, an output field formula, a
 * custom grid column, or a trade expense formula. Each constructor first creates the empty list
 * and then calls the matching InitializeInternal overload. That overload walks the owner's formula
 * parameters in order and asks FormulaValueResolver for a saved value for each. List entries
 * therefore follow parameter order.
 */
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Parameters;
using System.Collections.Generic;

public sealed class SavedValueCollection
{
    public SavedValueCollection(UserObject user, AlertObject alertObject, ValidationItemKind formulaType)
    {
        // InitializeProperties must run first because every InitializeInternal overload adds to
        // SavedValueBaseObjects, which is null until the list is created.
        InitializeProperties();
        InitializeInternal(user, alertObject, formulaType);
    }

    public SavedValueCollection(UserObject user, CurrencyConversionMapObject currencyConversionMapObject)
    {
        InitializeProperties();
        InitializeInternal(user, currencyConversionMapObject);
    }

    public SavedValueCollection(UserObject user, OutputFieldFormulaObject outputFieldFormulaObject)
    {
        InitializeProperties();
        InitializeInternal(user, outputFieldFormulaObject);
    }

    public SavedValueCollection(UserObject user, CustomGridColumnObject columnObject)
    {
        InitializeProperties();
        InitializeInternal(user, columnObject);
    }

    public SavedValueCollection(UserObject user, TradeExpenseFormulaObject formulaObject)
    {
        InitializeProperties();
        InitializeInternal(user, formulaObject);
    }

    /// <summary>
    /// The setter is private and used only by InitializeProperties, but callers can still add,
    /// remove or edit entries through the returned list.
    /// </summary>
    public CustomBindingList<SavedValueBaseObject> SavedValueBaseObjects { get; private set; }

    private void InitializeProperties()
    {
        SavedValueBaseObjects = new CustomBindingList<SavedValueBaseObject>();
    }

    private void InitializeInternal(UserObject user, AlertObject alertObject, ValidationItemKind formulaType)
    {
        IEnumerable<ParameterBaseObject> parameterBaseObjects;
        // The formula type decides which of the alert's two formulas supplies the parameters. Any
        // value other than Condition or Message throws InvalidEnumException before the loop, so
        // the constructor fails.
        switch (formulaType)
        {
            case ValidationItemKind.Condition:
                parameterBaseObjects = alertObject.ConditionFormulaObject.ParameterBaseObjects;
                break;
            case ValidationItemKind.Message:
                parameterBaseObjects = alertObject.MessageFormulaObject.ParameterBaseObjects;
                break;
            default:
                throw new InvalidEnumException(formulaType, null);
        }

        foreach (var parameterBaseObject in parameterBaseObjects)
        {
            // The resolver's boolean result is not checked. Whatever it writes to
            // savedValueBaseObject is added, so three parameters always give three entries.
            FormulaValueResolver.TryResolveFromAlert(user, parameterBaseObject, alertObject, formulaType, out var savedValueBaseObject);
            SavedValueBaseObjects.Add(savedValueBaseObject);
        }
    }

    private void InitializeInternal(UserObject user, CurrencyConversionMapObject currencyConversionMapObject)
    {
        ParameterBaseObject curParameter = null;

        // A conversion formula with no parameters leaves the list empty. curParameter only mirrors
        // the loop variable.
        foreach (var parameterBaseObject in currencyConversionMapObject.CurrencyConversionFormulaObject.ParameterBaseObjects)
        {
            curParameter = parameterBaseObject;
            FormulaValueResolver.TryResolveFromCurrencyConversionMap(user, curParameter, currencyConversionMapObject, out var savedValueBaseObject);
            SavedValueBaseObjects.Add(savedValueBaseObject);
        }
    }

    private void InitializeInternal(UserObject user, CustomGridColumnObject columnObject)
    {
        ParameterBaseObject curParameter = null;

        foreach (var parameterBaseObject in columnObject.FormulaObject.ParameterBaseObjects)
        {
            curParameter = parameterBaseObject;
            // Each grid column parameter is resolved against the column object itself and added in
            // parameter order.
            FormulaValueResolver.TryResolveFromCustomGridColumn(user, curParameter, columnObject, out var savedValueBaseObject);
            SavedValueBaseObjects.Add(savedValueBaseObject);
        }
    }

    private void InitializeInternal(UserObject user, OutputFieldFormulaObject fieldFormulaObject)
    {
        ParameterBaseObject curParameter = null;
        foreach (var parameterBaseObject in fieldFormulaObject.FormulaObject.ParameterBaseObjects)
        {
            curParameter = parameterBaseObject;
            // Each output field parameter is resolved against the output field formula object, not
            // the inner FormulaObject.
            FormulaValueResolver.TryResolveFromOutputFieldFormula(user, curParameter, fieldFormulaObject, out var savedValueBaseObject);
            SavedValueBaseObjects.Add(savedValueBaseObject);
        }
    }

    private void InitializeInternal(UserObject user, TradeExpenseFormulaObject formulaObject)
    {
        ParameterBaseObject curParameter = null;
        foreach (var parameterBaseObject in formulaObject.FormulaObject.ParameterBaseObjects)
        {
            curParameter = parameterBaseObject;
            // Each trade expense parameter is resolved against the owning formula object and
            // appended, whatever the resolver's result.
            FormulaValueResolver.TryResolveFromTradeExpenseFormula(user, curParameter, formulaObject, out var savedValueBaseObject);
            SavedValueBaseObjects.Add(savedValueBaseObject);
        }
    }

}

/*
 * Validates formula parameters of fourteen concrete kinds. Each public constructor ends in a
 * private per-kind overload, whether C# picks it by the argument's static type or it is reached
 * through the runtime type switch of the base-typed constructor. That overload builds an error
 * label from the name and runs the kind's own rules with "Name". Only when those rules pass does
 * it hand over to one shared check that no other parameter in the given collection has the same
 * name. Every error goes to the base class through AddError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.Validation.Validator.DatabaseModel.Formula
{
    /// <summary>
    /// Declares no fields; each instance validates exactly one parameter object, inside its
    /// constructor.
    /// </summary>
    public sealed class ParameterObjectValidator : ValidatorBase
    {
        /// <summary>
        /// The typed constructors share one shape. C# picks one when the argument's static type is
        /// that concrete kind, and it calls the matching private overload directly, without the
        /// type switch.
        /// </summary>
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, IntegerParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        /// <summary>
        /// Same route as the integer constructor, for string parameters; the remaining typed
        /// constructors differ only in the type they accept.
        /// </summary>
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, StringParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, DateTimeParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, DoubleParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, DecimalParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, BoolParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, AccountParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, WatchListParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, TradeGroupParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, TradeGroupsParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, TradeGroupUnionParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, TradeGroupUnionsParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, CurrencyParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        /// <summary>
        /// Last typed constructor; an argument whose static type is only ParameterBaseObject goes
        /// to the constructor below instead.
        /// </summary>
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, TickerParameterObject parameterObject)
        {
            ObjectValidate(existingParameterObjects, parameterObject);
        }
        /// <summary>
        /// Used when the caller holds only the base type: the switch recovers the runtime kind, so
        /// the same per-kind overload runs as with a typed constructor.
        /// </summary>
        public ParameterObjectValidator(IEnumerable<ParameterBaseObject> existingParameterObjects, ParameterBaseObject parameterObject)
        {
            // Cases are tried from top to bottom and the first matching type wins, so if one kind
            // derives from another, the derived case must stay above its base.
            switch (parameterObject)
            {
                case IntegerParameterObject integerParameterObject:
                    // Each case binds the narrowed variable and calls the overload for that kind;
                    // break leaves the switch, so exactly one overload runs.
                    ObjectValidate(existingParameterObjects, integerParameterObject);
                    break;
                case StringParameterObject stringParameterObject:
                    ObjectValidate(existingParameterObjects, stringParameterObject);
                    break;
                case DateTimeParameterObject dateTimeParameterObject:
                    ObjectValidate(existingParameterObjects, dateTimeParameterObject);
                    break;
                case DoubleParameterObject doubleParameterObject:
                    ObjectValidate(existingParameterObjects, doubleParameterObject);
                    break;
                case DecimalParameterObject decimalParameterObject:
                    ObjectValidate(existingParameterObjects, decimalParameterObject);
                    break;
                case BoolParameterObject boolParameterObject:
                    ObjectValidate(existingParameterObjects, boolParameterObject);
                    break;
                case AccountParameterObject accountParameterObject:
                    ObjectValidate(existingParameterObjects, accountParameterObject);
                    break;
                case WatchListParameterObject watchListParameterObject:
                    ObjectValidate(existingParameterObjects, watchListParameterObject);
                    break;
                case TradeGroupParameterObject tradeGroupParameterObject:
                    ObjectValidate(existingParameterObjects, tradeGroupParameterObject);
                    break;
                case TradeGroupsParameterObject tradeGroupsParameterObject:
                    ObjectValidate(existingParameterObjects, tradeGroupsParameterObject);
                    break;
                case TradeGroupUnionParameterObject tradeGroupUnionParameterObject:
                    ObjectValidate(existingParameterObjects, tradeGroupUnionParameterObject);
                    break;
                case TradeGroupUnionsParameterObject tradeGroupUnionsParameterObject:
                    ObjectValidate(existingParameterObjects, tradeGroupUnionsParameterObject);
                    break;
                case CurrencyParameterObject currencyParameterObject:
                    ObjectValidate(existingParameterObjects, currencyParameterObject);
                    break;
                case TickerParameterObject tickerParameterObject:
                    ObjectValidate(existingParameterObjects, tickerParameterObject);
                    break;
                // Any other ParameterBaseObject subtype ends here, with its runtime type name in
                // the message, so supporting another kind means adding a case above and a typed
                // overload below.
                default:
                    throw new Exception("Not a parameter object " + parameterObject.GetType());
            }
        }

        /// <summary>
        /// Ticker kind. The label falls back when the name is null, empty or whitespace: "Spread"
        /// gives "Ticker parameter Spread", while "  " gives "unknown ticker parameter object".
        /// Every error for this object is filed under that label.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, TickerParameterObject tickerParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(tickerParameterObject.Name) ? "unknown ticker parameter object" : $"Ticker parameter {tickerParameterObject.Name}";
            // Failing rules return early, so an object that fails its rules is never also reported
            // as a duplicate.
            if (!ValidateObject<TickerParameterObject, TickerRules>(widgetName, tickerParameterObject, "Name"))
            {
                return;
            }
            // Hands on the same label, so a duplicate is filed under, for example, "Ticker
            // parameter Spread", just like a rule error.
            ObjectValidate(widgetName, existingParameterObjects, tickerParameterObject);
        }
        /// <summary>
        /// Currency kind, same steps as the ticker overload but with CurrencyRules; "Base" gives
        /// the label "Currency parameter Base", and a blank name gives "unknown currency parameter
        /// object".
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, CurrencyParameterObject currencyParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(currencyParameterObject.Name) ? "unknown currency parameter object" : $"Currency parameter {currencyParameterObject.Name}";
            if (!ValidateObject<CurrencyParameterObject, CurrencyRules>(widgetName, currencyParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, currencyParameterObject);
        }
        /// <summary>
        /// Plural TradeGroupUnions kind, checked with TradeGroupUnionsRules; its blank-name
        /// fallback is "unknown tradegroupunions parameter object".
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, TradeGroupUnionsParameterObject tradeGroupUnionsParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(tradeGroupUnionsParameterObject.Name) ? "unknown tradegroupunions parameter object" : $"TradeGroupUnion parameter {tradeGroupUnionsParameterObject.Name}";
            if (!ValidateObject<TradeGroupUnionsParameterObject, TradeGroupUnionsRules>(widgetName, tradeGroupUnionsParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, tradeGroupUnionsParameterObject);
        }
        /// <summary>
        /// Single TradeGroupUnion kind, checked with TradeGroupUnionRules; the name "Core" yields
        /// "TradeGroupUnion parameter Core".
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, TradeGroupUnionParameterObject tradeGroupUnionParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(tradeGroupUnionParameterObject.Name) ? "unknown tradegroupunion parameter object" : $"TradeGroupUnion parameter {tradeGroupUnionParameterObject.Name}";
            if (!ValidateObject<TradeGroupUnionParameterObject, TradeGroupUnionRules>(widgetName, tradeGroupUnionParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, tradeGroupUnionParameterObject);
        }
        /// <summary>
        /// Plural TradeGroups kind, checked with TradeGroupsRules; labels read "TradeGroups
        /// parameter" plus the name, or the fallback.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, TradeGroupsParameterObject tradeGroupsParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(tradeGroupsParameterObject.Name) ? "unknown tradegroups parameter object" : $"TradeGroups parameter {tradeGroupsParameterObject.Name}";
            if (!ValidateObject<TradeGroupsParameterObject, TradeGroupsRules>(widgetName, tradeGroupsParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, tradeGroupsParameterObject);
        }
        /// <summary>
        /// Single TradeGroup kind, checked with TradeGroupRules and labelled "TradeGroup parameter"
        /// plus the name.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, TradeGroupParameterObject tradeGroupParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(tradeGroupParameterObject.Name) ? "unknown tradegroup parameter object" : $"TradeGroup parameter {tradeGroupParameterObject.Name}";
            if (!ValidateObject<TradeGroupParameterObject, TradeGroupRules>(widgetName, tradeGroupParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, tradeGroupParameterObject);
        }
        /// <summary>
        /// WatchList kind, checked with WatchListRules; a duplicate is reported under "WatchList
        /// parameter" plus the name.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, WatchListParameterObject watchListParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(watchListParameterObject.Name) ? "unknown watchlist parameter object" : $"WatchList parameter {watchListParameterObject.Name}";
            if (!ValidateObject<WatchListParameterObject, WatchListRules>(widgetName, watchListParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, watchListParameterObject);
        }
        /// <summary>
        /// Account kind, checked with AccountRules; a blank name is labelled "unknown account
        /// parameter object".
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, AccountParameterObject accountParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(accountParameterObject.Name) ? "unknown account parameter object" : $"Account parameter {accountParameterObject.Name}";
            if (!ValidateObject<AccountParameterObject, AccountRules>(widgetName, accountParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, accountParameterObject);
        }
        /// <summary>
        /// Bool kind, checked with BoolRules. Like every overload, it treats a whitespace-only name
        /// as blank only for the label; the duplicate check compares the raw names.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, BoolParameterObject boolParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(boolParameterObject.Name) ? "unknown bool parameter object" : $"Bool parameter {boolParameterObject.Name}";
            if (!ValidateObject<BoolParameterObject, BoolRules>(widgetName, boolParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, boolParameterObject);
        }
        /// <summary>
        /// Decimal kind. From here down, the second type argument is a validator class (here
        /// DecimalParameterObjectValidator) instead of a rules class, and it is used the same way.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, DecimalParameterObject decimalParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(decimalParameterObject.Name) ? "unknown decimal parameter object" : $"Decimal parameter {decimalParameterObject.Name}";
            if (!ValidateObject<DecimalParameterObject, DecimalParameterObjectValidator>(widgetName, decimalParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, decimalParameterObject);
        }
        /// <summary>
        /// Double kind, checked with DoubleParameterValidator; labels read "Double parameter" plus
        /// the name.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, DoubleParameterObject doubleParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(doubleParameterObject.Name) ? "unknown double parameter object" : $"Double parameter {doubleParameterObject.Name}";
            if (!ValidateObject<DoubleParameterObject, DoubleParameterValidator>(widgetName, doubleParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, doubleParameterObject);
        }
        /// <summary>
        /// DateTime kind, checked with DateTimeParameterValidator; a blank name gives "unknown
        /// datetime parameter object".
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, DateTimeParameterObject dateTimeParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(dateTimeParameterObject.Name) ? "unknown datetime parameter object" : $"DateTime parameter {dateTimeParameterObject.Name}";
            if (!ValidateObject<DateTimeParameterObject, DateTimeParameterValidator>(widgetName, dateTimeParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, dateTimeParameterObject);
        }
        /// <summary>
        /// String kind, checked with StringParameterValidator; a non-blank name goes into the label
        /// unchanged, spaces included.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, StringParameterObject stringParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(stringParameterObject.Name) ? "unknown string parameter object" : $"String parameter {stringParameterObject.Name}";
            if (!ValidateObject<StringParameterObject, StringParameterValidator>(widgetName, stringParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, stringParameterObject);
        }

        /// <summary>
        /// Integer kind, checked with IntegerParameterValidator; the typed integer constructor and
        /// the switch's first case both land here.
        /// </summary>
        private void ObjectValidate(IEnumerable<ParameterBaseObject> existingParameterObjects, IntegerParameterObject integerParameterObject)
        {
            string widgetName = string.IsNullOrWhiteSpace(integerParameterObject.Name) ? "unknown integer parameter object" : $"Integer parameter {integerParameterObject.Name}";
            // Same early return as every kind: a rules failure leaves only the rule errors.
            if (!ValidateObject<IntegerParameterObject, IntegerParameterValidator>(widgetName, integerParameterObject, "Name"))
            {
                return;
            }
            ObjectValidate(widgetName, existingParameterObjects, integerParameterObject);
        }

        /// <summary>
        /// Shared last step for all fourteen kinds, reached only after the kind's rules pass. It
        /// takes the base type so one body serves every kind, and it reuses the caller's label for
        /// its error.
        /// </summary>
        private void ObjectValidate(string widgetName, IEnumerable<ParameterBaseObject> existingParameterObjects, ParameterBaseObject parameterBaseObject)
        {
            // Names compare with case-sensitive string equality, and the object itself is skipped,
            // so the collection may include the object being validated. Kinds are not separated:
            // an integer "Period" and a string "Period" clash, while "Period" and "period" do not.
            // Two null names also compare equal.
            if (existingParameterObjects.Any(x => x.Name == parameterBaseObject.Name && x != parameterBaseObject))
            {
                // Any stops at the first clash, so one error is added however many others share
                // the name; the message text comes from the resource lookup.
                AddError(widgetName, ResourceStrings.Lookup(-467640701));
            }
        }
    }
}

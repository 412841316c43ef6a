/*
 * Validates the saved values held in a collection of categorized saved-value collections. Values
 * of eight types are matched by runtime type to their rules type and checked with "Name". Errors
 * are filed under the name of the parameter object each value belongs to. The result of each check
 * is not used, so one failing value does not stop the rest.
 */
using System.Collections.Generic;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.Validation.Validator.DatabaseModel.Formula
{
    public sealed class SavedValueObjectsValidator : ValidatorBase
    {
        public SavedValueObjectsValidator(ICollection<CategorizedValue<SavedValueCollection>> cachedIncludeObjects)
        {
            foreach (var cachedIncludeObject in cachedIncludeObjects)
            {
                // Values are reached through each entry's Value.SavedValueBaseObjects; an empty
                // outer or inner collection simply adds no errors.
                foreach (var savedValueBaseObject in cachedIncludeObject.Value.SavedValueBaseObjects)
                {
                    // The switch has no default, so a saved value of any type not listed here is
                    // neither checked nor reported.
                    switch (savedValueBaseObject)
                    {
                        case IntegerSavedValueObject integerSavedValueObject:
                            // The label comes straight from the linked parameter object's Name,
                            // with no fallback text for a blank name; for example, a value tied to
                            // parameter "Period" files its errors under "Period".
                            ValidateObject<IntegerSavedValueObject, IntegerSavedValueRules>(integerSavedValueObject.IntegerParameterObject.Name, integerSavedValueObject, "Name");
                            break;
                        case DoubleSavedValueObject doubleSavedValueObject:
                            ValidateObject<DoubleSavedValueObject, DoubleSavedValueRules>(doubleSavedValueObject.DoubleParameterObject.Name, doubleSavedValueObject, "Name");
                            break;
                        case StringSavedValueObject stringSavedValueObject:
                            // Some kinds are checked by validator classes and others by rules
                            // classes; both are passed the same way, as the second type argument.
                            ValidateObject<StringSavedValueObject, StringSavedValueValidator>(stringSavedValueObject.StringParameterObject.Name, stringSavedValueObject, "Name");
                            break;
                        case AccountSavedValueObject accountSavedValueObject:
                            ValidateObject<AccountSavedValueObject, AccountSavedValueValidator>(accountSavedValueObject.AccountParameterObject.Name, accountSavedValueObject, "Name");
                            break;
                        case WatchListSavedValueObject watchListSavedValueObject:
                            ValidateObject<WatchListSavedValueObject, WatchListSavedValueValidator>(watchListSavedValueObject.WatchListParameterObject.Name, watchListSavedValueObject, "Name");
                            break;
                        case TradeGroupSavedValueObject tradeGroupSavedValueObject:
                            ValidateObject<TradeGroupSavedValueObject, TradeGroupSavedValueRules>(tradeGroupSavedValueObject.TradeGroupParameterObject.Name, tradeGroupSavedValueObject, "Name");
                            break;
                        case TradeGroupUnionSavedValueObject tradeGroupUnionSavedValueObject:
                            ValidateObject<TradeGroupUnionSavedValueObject, TradeGroupUnionSavedValueRules>(tradeGroupUnionSavedValueObject.TradeGroupUnionParameterObject.Name, tradeGroupUnionSavedValueObject, "Name");
                            break;
                        case CurrencySavedValueObject currencySavedValueObject:
                            ValidateObject<CurrencySavedValueObject, CurrencySavedValueValidator>(currencySavedValueObject.CurrencyParameterObject.Name, currencySavedValueObject, "Name");
                            break;
                    }
                }
            }
        }
    }
}

/*
 * Looks up the value a user has saved for a formula parameter under one owner, falling back to the
 * parameter's default when no saved value exists, and can also fetch or create that saved record
 * so it can be edited. The public methods come in groups, one group per owner kind: alert
 * condition or message, currency conversion map, custom grid column, output field formula and
 * trade expense formula. Each wrapper builds an ownership predicate and an owner-type tag and
 * passes them to a typed ResolveX core method. That method filters the parameter's saved-value
 * list with FilterSavedValues by user, owner type and predicate, then takes the first match. The
 * TryResolveFrom methods go through TryResolveSavedValue and GetOrCreateSavedValue instead; when
 * nothing matches, these append a new record seeded from the default, so a later read finds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core = PortfolioManager.Core;
using DatabaseModel = PortfolioManager.DatabaseModel;

/// <summary>
/// Holds no state of its own: every member is static and works only on the objects passed in. Reads
/// need no call order. The only mutation is the field writes and list append in
/// GetOrCreateSavedValue, reached through the TryResolveFrom methods.
/// </summary>
public sealed class FormulaValueResolver
{
    /// <summary>
    /// An alert carries two formulas, so kind picks both the alert link on the saved value that
    /// must match and the owner-type tag to require. For example, kind Message on an alert for
    /// which this user has no Message-tagged bool record returns the parameter's DefaultValue.
    /// </summary>
    public static bool ResolveBoolFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.BoolParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            // The tag and the link are both checked, so a record linked to this alert but tagged
            // for the message side is not returned for Condition.
            case ValidationItemKind.Condition:
                // The alert groups compare the link with ==, while the other owner groups further
                // down use ReferenceEquals.
                return ResolveBool(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveBool(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                // Any kind other than Condition or Message throws instead of falling back to the
                // default. The message text comes from a resource lookup.
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Same routing as the bool variant, reading IntegerSavedValueObjects. Example: the user's
    /// Condition-tagged record for this alert holds 20 and the parameter default is 14. Condition
    /// returns 20, and Message, which has no record of its own, returns 14 rather than 20.
    /// </summary>
    public static int ResolveIntegerFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.IntegerParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveInteger(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveInteger(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                // Because this throws, a new ValidationItemKind member needs its own case here
                // before values can be resolved for it.
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Routes to ResolveDouble with the alert side picked by kind. The stored double is returned as
    /// it is, with no rounding or conversion in this class.
    /// </summary>
    public static double ResolveDoubleFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.DoubleParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveDouble(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveDouble(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                // Same rejection of unknown kinds as the other typed alert readers, using the same
                // resource key.
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Routes to ResolveDecimal. The Condition and Message records for one alert are separate, and
    /// neither falls back to the other; each falls back only to the parameter default.
    /// </summary>
    public static decimal ResolveDecimalFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.DecimalParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveDecimal(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveDecimal(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Routes to ResolveString. With no match, the parameter's DefaultValue is returned unchanged.
    /// </summary>
    public static string ResolveStringFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.StringParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveString(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveString(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Routes to ResolveDateTime. This class does no time-zone or kind conversion, so the DateTime
    /// comes back exactly as it was stored.
    /// </summary>
    public static DateTime ResolveDateTimeFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.DateTimeParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveDateTime(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveDateTime(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Returns an account ID rather than an account object. ResolveAccount reads
    /// TypeSafeAccountObjectID from the saved account, or returns the parameter's default ID.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.AccountObject> ResolveAccountFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.AccountParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveAccount(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveAccount(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Returns the watch list ID taken from the matching saved value for the chosen alert side, or
    /// the parameter's default ID.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.WatchListObject> ResolveWatchListFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.WatchListParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveWatchList(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveWatchList(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Returns a single trade group ID for the chosen alert side. The plural variant below returns
    /// an array.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject> ResolveTradeGroupFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveTradeGroup(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveTradeGroup(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Array-valued variant. A matching record yields a new array of the IDs of every trade group
    /// it holds, in the order the record lists them.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject>[] ResolveTradeGroupsFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupsParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveTradeGroups(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveTradeGroups(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Returns a single trade group union ID for the chosen alert side, or the parameter's default.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject> ResolveTradeGroupUnionFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveTradeGroupUnion(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveTradeGroupUnion(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Array-valued union variant. Each union in the matching record is projected to its ID, in
    /// list order.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject>[] ResolveTradeGroupUnionsFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionsParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveTradeGroupUnions(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveTradeGroupUnions(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Returns the currency ID held by the matching saved value, or the parameter's default
    /// currency ID.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.CurrencyObject> ResolveCurrencyFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.CurrencyParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveCurrency(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveCurrency(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Returns a TickerKey rather than a TypeSafeObjectID, taken from the saved ticker value or
    /// from the parameter default.
    /// </summary>
    public static Core.TickerKey ResolveTickerFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.TickerParameterObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                return ResolveTicker(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert);
            case ValidationItemKind.Message:
                return ResolveTicker(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => savedValue.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert);
            default:
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533752));
        }
    }

    /// <summary>
    /// Entry point for editing. It accepts any ParameterBaseObject and returns the saved-value
    /// record itself, creating and attaching one when the user has none for this alert side. It
    /// returns true when an existing record was found and false when a new one was made.
    /// </summary>
    public static bool TryResolveFromAlert(DatabaseModel.UserObject user, DatabaseModel.Formula.ParameterBaseObject parameter, DatabaseModel.AlertObject alert, ValidationItemKind kind, out DatabaseModel.Formula.SavedValueBaseObject savedValue)
    {
        switch (kind)
        {
            case ValidationItemKind.Condition:
                // The assign delegate runs only on a newly created record. It sets the same link
                // that the match predicate tests, so on the next call the created record satisfies
                // the predicate and no duplicate is made.
                return TryResolveSavedValue(user, parameter, delegate (DatabaseModel.Formula.SavedValueBaseObject item)
                {
                    item.ConditionFormulaAlertObject = alert;
                }, (DatabaseModel.Formula.SavedValueBaseObject item) => item.ConditionFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.ConditionFormulaAlert, out savedValue);
            // Message side: the new record is linked through MessageFormulaAlertObject and tagged
            // MessageFormulaAlert, matching the read path for Message.
            case ValidationItemKind.Message:
                return TryResolveSavedValue(user, parameter, delegate (DatabaseModel.Formula.SavedValueBaseObject item)
                {
                    item.MessageFormulaAlertObject = alert;
                }, (DatabaseModel.Formula.SavedValueBaseObject item) => item.MessageFormulaAlertObject == alert, DatabaseModel.Formula.SavedValueOwnerType.MessageFormulaAlert, out savedValue);
            default:
                // This default branch uses a different resource key from the typed alert readers.
                // Any other kind throws before any record is created or changed.
                throw new InvalidEnumException(kind, ResourceStrings.Lookup(-467533739));
        }
    }

    /// <summary>
    /// The owner is a currency conversion map. ReferenceEquals requires the saved value to point at
    /// this exact instance, so a different object instance for the same map would not match.
    /// </summary>
    public static bool ResolveBoolFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.BoolParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveBool(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Integer read scoped to one conversion map and one user. For example, a user with a saved 3
    /// for this map gets 3, while another user with no record gets the parameter default.
    /// </summary>
    public static int ResolveIntegerFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.IntegerParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveInteger(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Double read for the map. Records tagged with another owner type are skipped even if their
    /// map link happens to be set.
    /// </summary>
    public static double ResolveDoubleFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.DoubleParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveDouble(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Decimal read for the map, scoped to this user and the CurrencyConversionMap tag.
    /// </summary>
    public static decimal ResolveDecimalFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.DecimalParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveDecimal(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// String read for the map. With no match, the parameter's DefaultValue is returned as is.
    /// </summary>
    public static string ResolveStringFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.StringParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveString(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// DateTime read for the map, returned without conversion.
    /// </summary>
    public static DateTime ResolveDateTimeFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.DateTimeParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveDateTime(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Account ID read for the map. A match yields the saved account's TypeSafeAccountObjectID.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.AccountObject> ResolveAccountFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.AccountParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveAccount(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Watch list ID read for the map.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.WatchListObject> ResolveWatchListFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.WatchListParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveWatchList(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Single trade group ID read for the map.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject> ResolveTradeGroupFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveTradeGroup(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Trade group ID array for the map, rebuilt from the matching record on each call.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject>[] ResolveTradeGroupsFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupsParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveTradeGroups(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Single trade group union ID read for the map.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject> ResolveTradeGroupUnionFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveTradeGroupUnion(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Trade group union ID array for the map, rebuilt on each call.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject>[] ResolveTradeGroupUnionsFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionsParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveTradeGroupUnions(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Currency ID read for the map.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.CurrencyObject> ResolveCurrencyFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.CurrencyParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveCurrency(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// TickerKey read for the map.
    /// </summary>
    public static Core.TickerKey ResolveTickerFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.TickerParameterObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap)
    {
        return ResolveTicker(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap);
    }

    /// <summary>
    /// Get-or-create for a conversion map. A created record gets this map as its
    /// CurrencyConversionMapObject, the CurrencyConversionMap tag and this user. Those are the
    /// three things the read path checks, so the record is found on the next call.
    /// </summary>
    public static bool TryResolveFromCurrencyConversionMap(DatabaseModel.UserObject user, DatabaseModel.Formula.ParameterBaseObject parameter, DatabaseModel.CurrencyConversionMapObject currencyConversionMap, out DatabaseModel.Formula.SavedValueBaseObject savedValue)
    {
        return TryResolveSavedValue(user, parameter, delegate (DatabaseModel.Formula.SavedValueBaseObject item)
        {
            item.CurrencyConversionMapObject = currencyConversionMap;
        }, (DatabaseModel.Formula.SavedValueBaseObject item) => ReferenceEquals(item.CurrencyConversionMapObject, currencyConversionMap), DatabaseModel.Formula.SavedValueOwnerType.CurrencyConversionMap, out savedValue);
    }

    /// <summary>
    /// The owner is a custom grid column, compared by reference. Records belonging to other
    /// columns, users or owner types are ignored.
    /// </summary>
    public static bool ResolveBoolFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.BoolParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveBool(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Integer read for the column. Example: default 0, and a matching record holding 12 returns
    /// 12.
    /// </summary>
    public static int ResolveIntegerFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.IntegerParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveInteger(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Double read for the column, with no conversion applied.
    /// </summary>
    public static double ResolveDoubleFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.DoubleParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveDouble(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Decimal read for the column.
    /// </summary>
    public static decimal ResolveDecimalFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.DecimalParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveDecimal(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// String read for the column, falling back to the parameter's DefaultValue.
    /// </summary>
    public static string ResolveStringFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.StringParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveString(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// DateTime read for the column.
    /// </summary>
    public static DateTime ResolveDateTimeFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.DateTimeParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveDateTime(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Account ID read for the column.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.AccountObject> ResolveAccountFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.AccountParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveAccount(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Watch list ID read for the column.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.WatchListObject> ResolveWatchListFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.WatchListParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveWatchList(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Single trade group ID read for the column.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject> ResolveTradeGroupFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveTradeGroup(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Trade group ID array for the column. A new array is built from the matching record on each
    /// call.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject>[] ResolveTradeGroupsFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupsParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveTradeGroups(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Single trade group union ID read for the column.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject> ResolveTradeGroupUnionFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveTradeGroupUnion(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Trade group union ID array for the column.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject>[] ResolveTradeGroupUnionsFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionsParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveTradeGroupUnions(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Currency ID read for the column.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.CurrencyObject> ResolveCurrencyFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.CurrencyParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveCurrency(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// TickerKey read for the column.
    /// </summary>
    public static Core.TickerKey ResolveTickerFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.TickerParameterObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn)
    {
        return ResolveTicker(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn);
    }

    /// <summary>
    /// Get-or-create for a grid column. A new record is linked to this column and tagged
    /// CustomGridColumn before it is appended to the parameter's list.
    /// </summary>
    public static bool TryResolveFromCustomGridColumn(DatabaseModel.UserObject user, DatabaseModel.Formula.ParameterBaseObject parameter, DatabaseModel.CustomGridColumnObject customGridColumn, out DatabaseModel.Formula.SavedValueBaseObject savedValue)
    {
        return TryResolveSavedValue(user, parameter, delegate (DatabaseModel.Formula.SavedValueBaseObject item)
        {
            item.CustomGridColumnObject = customGridColumn;
        }, (DatabaseModel.Formula.SavedValueBaseObject item) => ReferenceEquals(item.CustomGridColumnObject, customGridColumn), DatabaseModel.Formula.SavedValueOwnerType.CustomGridColumn, out savedValue);
    }

    /// <summary>
    /// The owner is an output field formula, compared by reference and scoped to the user and the
    /// OutputFieldFormula tag.
    /// </summary>
    public static bool ResolveBoolFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.BoolParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveBool(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Integer read for the output field formula. Among several matching records, the one earliest
    /// in the parameter's list wins.
    /// </summary>
    public static int ResolveIntegerFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.IntegerParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveInteger(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Double read for the output field formula.
    /// </summary>
    public static double ResolveDoubleFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.DoubleParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveDouble(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Decimal read for the output field formula.
    /// </summary>
    public static decimal ResolveDecimalFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.DecimalParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveDecimal(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// String read for the output field formula.
    /// </summary>
    public static string ResolveStringFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.StringParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveString(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// DateTime read for the output field formula.
    /// </summary>
    public static DateTime ResolveDateTimeFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.DateTimeParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveDateTime(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Account ID read for the output field formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.AccountObject> ResolveAccountFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.AccountParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveAccount(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Watch list ID read for the output field formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.WatchListObject> ResolveWatchListFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.WatchListParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveWatchList(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Single trade group ID read for the output field formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject> ResolveTradeGroupFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveTradeGroup(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Trade group ID array for the output field formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject>[] ResolveTradeGroupsFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupsParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveTradeGroups(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Single trade group union ID read for the output field formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject> ResolveTradeGroupUnionFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveTradeGroupUnion(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Trade group union ID array for the output field formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject>[] ResolveTradeGroupUnionsFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionsParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveTradeGroupUnions(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Currency ID read for the output field formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.CurrencyObject> ResolveCurrencyFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.CurrencyParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveCurrency(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// TickerKey read for the output field formula.
    /// </summary>
    public static Core.TickerKey ResolveTickerFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TickerParameterObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula)
    {
        return ResolveTicker(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula);
    }

    /// <summary>
    /// Get-or-create for an output field formula. It returns false and attaches a new record when
    /// the user has none for this formula.
    /// </summary>
    public static bool TryResolveFromOutputFieldFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.ParameterBaseObject parameter, DatabaseModel.OutputFieldFormulaObject outputFieldFormula, out DatabaseModel.Formula.SavedValueBaseObject savedValue)
    {
        return TryResolveSavedValue(user, parameter, delegate (DatabaseModel.Formula.SavedValueBaseObject item)
        {
            item.OutputFieldFormulaObject = outputFieldFormula;
        }, (DatabaseModel.Formula.SavedValueBaseObject item) => ReferenceEquals(item.OutputFieldFormulaObject, outputFieldFormula), DatabaseModel.Formula.SavedValueOwnerType.OutputFieldFormula, out savedValue);
    }

    /// <summary>
    /// The owner is a trade expense formula, compared by reference and tagged TradeExpenseFormula.
    /// </summary>
    public static bool ResolveBoolFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.BoolParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveBool(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Integer read for the trade expense formula. With no record for this user, it returns the
    /// parameter default.
    /// </summary>
    public static int ResolveIntegerFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.IntegerParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveInteger(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Double read for the trade expense formula.
    /// </summary>
    public static double ResolveDoubleFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.DoubleParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveDouble(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Decimal read for the trade expense formula.
    /// </summary>
    public static decimal ResolveDecimalFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.DecimalParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveDecimal(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// String read for the trade expense formula.
    /// </summary>
    public static string ResolveStringFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.StringParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveString(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// DateTime read for the trade expense formula.
    /// </summary>
    public static DateTime ResolveDateTimeFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.DateTimeParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveDateTime(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Account ID read for the trade expense formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.AccountObject> ResolveAccountFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.AccountParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveAccount(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Watch list ID read for the trade expense formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.WatchListObject> ResolveWatchListFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.WatchListParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveWatchList(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Single trade group ID read for the trade expense formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject> ResolveTradeGroupFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveTradeGroup(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Trade group ID array for the trade expense formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject>[] ResolveTradeGroupsFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupsParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveTradeGroups(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Single trade group union ID read for the trade expense formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject> ResolveTradeGroupUnionFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveTradeGroupUnion(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Trade group union ID array for the trade expense formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject>[] ResolveTradeGroupUnionsFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionsParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveTradeGroupUnions(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Currency ID read for the trade expense formula.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.CurrencyObject> ResolveCurrencyFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.CurrencyParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveCurrency(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// TickerKey read for the trade expense formula.
    /// </summary>
    public static Core.TickerKey ResolveTickerFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.TickerParameterObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula)
    {
        return ResolveTicker(user, parameter, (DatabaseModel.Formula.SavedValueBaseObject savedValue) => ReferenceEquals(savedValue.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula);
    }

    /// <summary>
    /// Get-or-create for a trade expense formula, built the same way as the other owner groups.
    /// </summary>
    public static bool TryResolveFromTradeExpenseFormula(DatabaseModel.UserObject user, DatabaseModel.Formula.ParameterBaseObject parameter, DatabaseModel.TradeExpenseFormulaObject tradeExpenseFormula, out DatabaseModel.Formula.SavedValueBaseObject savedValue)
    {
        return TryResolveSavedValue(user, parameter, delegate (DatabaseModel.Formula.SavedValueBaseObject item)
        {
            item.TradeExpenseFormulaObject = tradeExpenseFormula;
        }, (DatabaseModel.Formula.SavedValueBaseObject item) => ReferenceEquals(item.TradeExpenseFormulaObject, tradeExpenseFormula), DatabaseModel.Formula.SavedValueOwnerType.TradeExpenseFormula, out savedValue);
    }

    /// <summary>
    /// Picks the typed saved-value list that matches the parameter's runtime type, then hands it to
    /// GetOrCreateSavedValue with the owner delegates unchanged. The type tests run in a fixed
    /// order, and the first one that passes decides. A parameter of an unlisted type throws. A null
    /// parameter fails every is test and then throws NullReferenceException at parameter.GetType().
    /// </summary>
    public static bool TryResolveSavedValue(DatabaseModel.UserObject user, DatabaseModel.Formula.ParameterBaseObject parameter, Action<DatabaseModel.Formula.SavedValueBaseObject> assignOwner, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType, out DatabaseModel.Formula.SavedValueBaseObject savedValue)
    {
        // Each branch passes the parameter's own collection, not a copy, so a created record is
        // appended directly to the parameter.
        if (parameter is DatabaseModel.Formula.IntegerParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.IntegerParameterObject)parameter).IntegerSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.DoubleParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.DoubleParameterObject)parameter).DoubleSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.DecimalParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.DecimalParameterObject)parameter).DecimalSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.StringParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.StringParameterObject)parameter).StringSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.BoolParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.BoolParameterObject)parameter).BoolSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.DateTimeParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.DateTimeParameterObject)parameter).DateTimeSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        // The reference-typed parameters follow the same pattern. Their saved values hold objects,
        // which the Resolve methods turn into IDs or keys.
        if (parameter is DatabaseModel.Formula.AccountParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.AccountParameterObject)parameter).AccountSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.WatchListParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.WatchListParameterObject)parameter).WatchListSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.TradeGroupParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.TradeGroupParameterObject)parameter).TradeGroupSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.TradeGroupsParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.TradeGroupsParameterObject)parameter).TradeGroupsSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.TradeGroupUnionParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.TradeGroupUnionParameterObject)parameter).TradeGroupUnionSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.TradeGroupUnionsParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.TradeGroupUnionsParameterObject)parameter).TradeGroupUnionsSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.CurrencyParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.CurrencyParameterObject)parameter).CurrencySavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        if (parameter is DatabaseModel.Formula.TickerParameterObject)
        {
            return GetOrCreateSavedValue(((DatabaseModel.Formula.TickerParameterObject)parameter).TickerSavedValueObjects, user, parameter, assignOwner, isOwnedBy, ownerType, out savedValue);
        }
        // Reached only when no branch matched. The message is formatted from two resource strings
        // and the parameter's runtime type.
        throw new Exception(string.Format(ResourceStrings.Lookup(-467423980), ResourceStrings.Lookup(-467522446), parameter.GetType()));
    }

    /// <summary>
    /// Returns true with the first existing match, or false after creating, initialising and
    /// appending a new record. The out value is set on both paths, so callers can use it whichever
    /// result they get.
    /// </summary>
    private static bool GetOrCreateSavedValue<T>(IList<T> savedValues, DatabaseModel.UserObject user, DatabaseModel.Formula.ParameterBaseObject parameter, Action<DatabaseModel.Formula.SavedValueBaseObject> assignOwner, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType, out DatabaseModel.Formula.SavedValueBaseObject savedValue) where T : DatabaseModel.Formula.SavedValueBaseObject
    {
        // The query is deferred. Count() and First() each enumerate savedValues again, so the list
        // must not change between them.
        var matches = FilterSavedValues(user, savedValues, isOwnedBy, ownerType);
        // Count() walks every element just to test for zero. With no match a record is created;
        // with one or more, the earliest in list order is returned.
        if (matches.Count() == 0)
        {
            // T must have a public constructor that takes the user's unit-of-work object.
            // Otherwise Activator.CreateInstance throws MissingMethodException.
            var item = (T)Activator.CreateInstance(typeof(T), user.UnitOfWork);
            // User, owner link and owner type are set before the append because those three fields
            // are exactly what FilterSavedValues tests. If any one were missing, the next call
            // would not find this record and would create a duplicate.
            item.UserObject = user;
            assignOwner(item);
            item.SavedValueOwnerType = ownerType;
            // Links the record to its parameter and, for the six scalar types InitializeSavedValue
            // handles, copies the default into Value. The first read after creation therefore
            // returns the same value the Resolve methods gave before the record existed.
            InitializeSavedValue(parameter, item);
            // Appending to the parameter's own list is what makes the record visible to later
            // reads and get-or-create calls.
            savedValues.Add(item);
            savedValue = item;
            // false tells the caller the record is new, so a first-time edit can be told apart
            // from an existing one.
            return false;
        }
        savedValue = matches.First();
        return true;
    }

    /// <summary>
    /// Core read shared by every ResolveBoolFrom wrapper. It filters the bool list by user, owner
    /// type and owner predicate, then returns the first match's Value, or parameter.DefaultValue
    /// when nothing matches. Example: default false, one matching record holding true, gives true;
    /// with no matching record it gives false.
    /// </summary>
    public static bool ResolveBool(DatabaseModel.UserObject user, DatabaseModel.Formula.BoolParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.BoolSavedValueObjects, isOwnedBy, ownerType);
        // Nothing is created on this path. The read methods never change the parameter's lists.
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        // If duplicates exist, the record earliest in the list wins and later ones are ignored.
        return matches.First().Value;
    }

    /// <summary>
    /// Integer core read. Example: default 10, with two matching records holding 7 and 9 in list
    /// order, returns 7. With neither record present it returns 10.
    /// </summary>
    public static int ResolveInteger(DatabaseModel.UserObject user, DatabaseModel.Formula.IntegerParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.IntegerSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value;
    }

    /// <summary>
    /// Double core read: the first matching record's Value, or the default.
    /// </summary>
    public static double ResolveDouble(DatabaseModel.UserObject user, DatabaseModel.Formula.DoubleParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.DoubleSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value;
    }

    /// <summary>
    /// Decimal core read: the first matching record's Value, or the default.
    /// </summary>
    public static decimal ResolveDecimal(DatabaseModel.UserObject user, DatabaseModel.Formula.DecimalParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.DecimalSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value;
    }

    /// <summary>
    /// String core read. The returned string is the stored or default reference as it stands.
    /// </summary>
    public static string ResolveString(DatabaseModel.UserObject user, DatabaseModel.Formula.StringParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.StringSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value;
    }

    /// <summary>
    /// DateTime core read: the first matching record's Value, or the default.
    /// </summary>
    public static DateTime ResolveDateTime(DatabaseModel.UserObject user, DatabaseModel.Formula.DateTimeParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.DateTimeSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value;
    }

    /// <summary>
    /// A saved account value holds an account object, and the result is its
    /// TypeSafeAccountObjectID. The fallback, parameter.DefaultValue, is already an ID, so both
    /// paths return the same type.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.AccountObject> ResolveAccount(DatabaseModel.UserObject user, DatabaseModel.Formula.AccountParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.AccountSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value.TypeSafeAccountObjectID;
    }

    /// <summary>
    /// Watch list core read. A match yields the saved watch list's TypeSafeWatchListObjectID.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.WatchListObject> ResolveWatchList(DatabaseModel.UserObject user, DatabaseModel.Formula.WatchListParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.WatchListSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value.TypeSafeWatchListObjectID;
    }

    /// <summary>
    /// Trade group core read. A match yields the saved trade group's TypeSafeTradeGroupObjectID.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject> ResolveTradeGroup(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.TradeGroupSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value.TypeSafeTradeGroupObjectID;
    }

    /// <summary>
    /// Value here is a collection of trade group objects. Each is projected to its ID, and the
    /// fallback returns parameter.DefaultValue directly.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupObject>[] ResolveTradeGroups(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupsParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.TradeGroupsSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        // ToArray builds a new array on each call, so changing the returned array does not alter
        // the saved record. A record whose collection is empty yields an empty array, not the
        // default.
        return matches.First().Value.Select(tradeGroup => tradeGroup.TypeSafeTradeGroupObjectID).ToArray();
    }

    /// <summary>
    /// Trade group union core read. A match yields TypeSafeTradeGroupUnionObjectID.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject> ResolveTradeGroupUnion(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.TradeGroupUnionSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value.TypeSafeTradeGroupUnionObjectID;
    }

    /// <summary>
    /// Union array core read. Example: a matching record holding unions A then B returns their two
    /// IDs in that order.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.TradeGroupUnionObject>[] ResolveTradeGroupUnions(DatabaseModel.UserObject user, DatabaseModel.Formula.TradeGroupUnionsParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.TradeGroupUnionsSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value.Select(tradeGroupUnion => tradeGroupUnion.TypeSafeTradeGroupUnionObjectID).ToArray();
    }

    /// <summary>
    /// Currency core read. A match yields TypeSafeCurrencyObjectID.
    /// </summary>
    public static Core.TypeSafeObjectID<DatabaseModel.CurrencyObject> ResolveCurrency(DatabaseModel.UserObject user, DatabaseModel.Formula.CurrencyParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.CurrencySavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value.TypeSafeCurrencyObjectID;
    }

    /// <summary>
    /// Ticker core read. A match yields the saved ticker's TickerKey rather than an object ID.
    /// </summary>
    public static Core.TickerKey ResolveTicker(DatabaseModel.UserObject user, DatabaseModel.Formula.TickerParameterObject parameter, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType)
    {
        var matches = FilterSavedValues(user, parameter.TickerSavedValueObjects, isOwnedBy, ownerType);
        if (matches.Count() == 0)
        {
            return parameter.DefaultValue;
        }
        return matches.First().Value.TickerKey;
    }

    /// <summary>
    /// Builds a deferred query over savedValues. Nothing runs until it is enumerated, and each
    /// enumeration rechecks every element. The conditions are joined with &amp;&amp;, so isOwnedBy
    /// runs only for records that already match this user and owner type. The user is compared with
    /// ==.
    /// </summary>
    private static IEnumerable<T> FilterSavedValues<T>(DatabaseModel.UserObject user, IList<T> savedValues, Func<DatabaseModel.Formula.SavedValueBaseObject, bool> isOwnedBy, DatabaseModel.Formula.SavedValueOwnerType ownerType) where T : DatabaseModel.Formula.SavedValueBaseObject
    {
        return from savedValue in savedValues where savedValue.UserObject == user && savedValue.SavedValueOwnerType == ownerType && isOwnedBy(savedValue) select savedValue;
    }

    /// <summary>
    /// Points a newly created saved value back at its parameter and seeds Value with the
    /// parameter's default. A branch applies only when the parameter type and the saved-value type
    /// both match. A mismatched pair falls through every branch and leaves the record as it was.
    /// </summary>
    private static void InitializeSavedValue(DatabaseModel.Formula.ParameterBaseObject parameter, DatabaseModel.Formula.SavedValueBaseObject savedValue)
    {
        // The integer branch uses an is test plus casts; the later branches use as plus a null
        // test. Both forms select the same cases here.
        if (parameter is DatabaseModel.Formula.IntegerParameterObject && savedValue is DatabaseModel.Formula.IntegerSavedValueObject)
        {
            var integerParameterObject = (DatabaseModel.Formula.IntegerParameterObject)parameter;
            var integerSavedValue = (DatabaseModel.Formula.IntegerSavedValueObject)savedValue;
            // The back-reference ties the record to this parameter, and Value then starts equal to
            // DefaultValue. For example, a default of 5 gives a new record holding 5.
            integerSavedValue.IntegerParameterObject = integerParameterObject;
            integerSavedValue.Value = integerParameterObject.DefaultValue;
            return;
        }
        // The as cast yields null for any other parameter type, so the branch is skipped without
        // an exception.
        var doubleParameterObject = parameter as DatabaseModel.Formula.DoubleParameterObject;
        if (doubleParameterObject != null && savedValue is DatabaseModel.Formula.DoubleSavedValueObject)
        {
            var doubleSavedValue = (DatabaseModel.Formula.DoubleSavedValueObject)savedValue;
            doubleSavedValue.DoubleParameterObject = doubleParameterObject;
            doubleSavedValue.Value = doubleParameterObject.DefaultValue;
            return;
        }
        // Decimal branch: both checks must pass before the link and the default are copied.
        var decimalParameterObject = parameter as DatabaseModel.Formula.DecimalParameterObject;
        if (decimalParameterObject != null && savedValue is DatabaseModel.Formula.DecimalSavedValueObject)
        {
            var decimalSavedValue = (DatabaseModel.Formula.DecimalSavedValueObject)savedValue;
            decimalSavedValue.DecimalParameterObject = decimalParameterObject;
            decimalSavedValue.Value = decimalParameterObject.DefaultValue;
            return;
        }
        // String branch: the default string reference is stored in the new record as it is.
        var stringParameterObject = parameter as DatabaseModel.Formula.StringParameterObject;
        if (stringParameterObject != null && savedValue is DatabaseModel.Formula.StringSavedValueObject)
        {
            var stringSavedValue = (DatabaseModel.Formula.StringSavedValueObject)savedValue;
            stringSavedValue.StringParameterObject = stringParameterObject;
            stringSavedValue.Value = stringParameterObject.DefaultValue;
            return;
        }
        // Bool branch: a default of true makes a new record hold true until it is edited.
        var boolParameterObject = parameter as DatabaseModel.Formula.BoolParameterObject;
        if (boolParameterObject != null && savedValue is DatabaseModel.Formula.BoolSavedValueObject)
        {
            var boolSavedValue = (DatabaseModel.Formula.BoolSavedValueObject)savedValue;
            boolSavedValue.BoolParameterObject = boolParameterObject;
            boolSavedValue.Value = boolParameterObject.DefaultValue;
            return;
        }
        // DateTime branch. It has no return because nothing follows it; with any other pair, the
        // method ends having changed nothing.
        var dateTimeParameterObject = parameter as DatabaseModel.Formula.DateTimeParameterObject;
        if (dateTimeParameterObject != null && savedValue is DatabaseModel.Formula.DateTimeSavedValueObject)
        {
            var dateTimeSavedValue = (DatabaseModel.Formula.DateTimeSavedValueObject)savedValue;
            dateTimeSavedValue.DateTimeParameterObject = dateTimeParameterObject;
            dateTimeSavedValue.Value = dateTimeParameterObject.DefaultValue;
        }
    }
}

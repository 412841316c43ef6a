/*
 * Parameter data types that run from scalar values to domain objects, each carrying a
 * DataAnnotations Display name and a matching description for UI text. Values count from zero,
 * with Integer as 0 and Ticker as 13.
 */
using System.ComponentModel.DataAnnotations;

namespace Views
{
    public enum ParameterDataType
    {
        [Display(Name = "Integer", Description = "Integer")]
        Integer,
        [Display(Name = "Double", Description = "Double")]
        Double,
        [Display(Name = "Decimal", Description = "Decimal")]
        Decimal,
        [Display(Name = "String", Description = "String")]
        String,
        /// <summary>
        /// The displayed names differ from the member names here: DateTime shows as Date &amp; Time
        /// and Bool as Boolean.
        /// </summary>
        [Display(Name = "Date & Time", Description = "Date & Time")]
        DateTime,
        [Display(Name = "Boolean", Description = "Boolean")]
        Bool,
        [Display(Name = "Account", Description = "Account")]
        Account,
        [Display(Name = "Watch List", Description = "Watch List")]
        WatchList,
        [Display(Name = "Trade Group", Description = "Trade Group")]
        TradeGroup,
        /// <summary>
        /// Singular and plural members are separate types, which keeps one trade group apart from
        /// several.
        /// </summary>
        [Display(Name = "Trade Groups", Description = "Trade Groups")]
        TradeGroups,
        [Display(Name = "Trade Group Union", Description = "Trade Group Union")]
        TradeGroupUnion,
        [Display(Name = "Trade Group Unions", Description = "Trade Group Unions")]
        TradeGroupUnions,
        [Display(Name = "Currency", Description = "Currency")]
        Currency,
        [Display(Name = "Ticker", Description = "Ticker")]
        Ticker,
    }
}

/*
 * Value types a column can hold. Only DateTime carries a Display attribute, which gives it a
 * friendlier label.
 */
using System.ComponentModel.DataAnnotations;

namespace PortfolioManager.DatabaseModel
{
    public enum ColumnValueType
    {
        String,
        [Display(Name = "Date & Time", Description = "Date & Time")]
        DateTime,
        Boolean,
        Decimal
    }
}

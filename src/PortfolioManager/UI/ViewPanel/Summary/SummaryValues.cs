using System;
using System.Linq.Expressions;
using PortfolioManager.BusinessModel;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    // The summary's typed values beside StandardValue: SummaryView picks each one's control by its
    // generic definition (a MoneyDisplay, a PercentageTextBlock, an enum text, a MoneyOnTextBlock's
    // currency) and binds it to the value's property path.

    /// <summary>
    /// A money value of a summary item.
    /// </summary>
    public sealed class MoneyValue<ObjectT> : NamedExpressionRule<ObjectT, Money>
    {
        public MoneyValue(Expression<Func<ObjectT, Money>> propertyPath, string description)
            : base(propertyPath, description)
        {
        }
    }

    /// <summary>
    /// A percentage value of a summary item.
    /// </summary>
    public sealed class PercentValue<ObjectT, PropertyT> : NamedExpressionRule<ObjectT, PropertyT>
    {
        public PercentValue(Expression<Func<ObjectT, PropertyT>> propertyPath, string description)
            : base(propertyPath, description)
        {
        }
    }

    /// <summary>
    /// An enumeration value of a summary item, shown by its display text.
    /// </summary>
    public sealed class EnumValue<ObjectT> : NamedExpressionRule<ObjectT, Enum>
    {
        public EnumValue(Expression<Func<ObjectT, Enum>> propertyPath, string description)
            : base(propertyPath, description)
        {
        }
    }

    /// <summary>
    /// A currency of a summary item.
    /// </summary>
    public sealed class CurrencyValue<ObjectT> : NamedExpressionRule<ObjectT, Currency>
    {
        public CurrencyValue(Expression<Func<ObjectT, Currency>> propertyPath, string description)
            : base(propertyPath, description)
        {
        }
    }
}

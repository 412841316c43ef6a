using System;
using System.Linq.Expressions;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// A value of the summary: the path of the property it binds to (o =&gt; o.QuotesType.QuotesName
    /// binds to "QuotesType.QuotesName") and its description.
    /// </summary>
    /// <typeparam name="ObjectT"> The type of object that exposes the property. </typeparam>
    /// <typeparam name="PropertyT"> The type of property being displayed. </typeparam>
    public abstract class NamedExpressionRule<ObjectT, PropertyT> : IDescribedValue
    {
        private readonly string propertyPath;

        private readonly string description;

        protected NamedExpressionRule(Expression<Func<ObjectT, PropertyT>> propertyPath, string description)
        {
            // Only the path is kept, so the value can be bound without holding the expression.
            this.propertyPath = ReflectionExtensions.GetPropertyName(propertyPath);
            this.description = description;
        }

        /// <summary>
        /// The binding path of the value.
        /// </summary>
        public string GetText() => propertyPath;

        public string Description => description;
    }
}

using PortfolioManager.Util;
using System;
using System.Linq.Expressions;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// Represents a standard value.
    /// </summary>
    /// <typeparam name="ObjectT"> The type of object that exposes the property. </typeparam>
    /// <typeparam name="PropertyT"> The type of property being displayed. </typeparam>
    public sealed class StandardValue<ObjectT, PropertyT> : NamedExpressionRule<ObjectT, PropertyT>, IFormattedTextBinding, IDescribedValue
    {
        /// <summary>
        /// The StringFormat.
        /// </summary>
        private readonly string stringFormat;
        /// <summary>
        /// The target null text.
        /// </summary>
        private readonly string targetNullText;

        /// <summary>
        /// Initializes this standard value with its property path, StringFormat, and target null text.
        /// </summary>
        /// <param name="propertyPath"> The property path. </param>
        /// <param name="stringFormat"> The StringFormat. </param>
        /// <param name="targetNullText"> The target null text. </param>
        /// <param name="description"> A description of the standard value. </param>
        public StandardValue(Expression<Func<ObjectT, PropertyT>> propertyPath, string stringFormat, string targetNullText, string description)
            : base(propertyPath, description)
        {
            // The property path and description are passed to the base rule; this class only adds
            // how the value is formatted.
            this.stringFormat = stringFormat;
            // TargetNullText is the text a binding shows when the value is null, used in place of
            // formatting a missing value.
            this.targetNullText = targetNullText;
        }

        /// <summary>
        /// The StringFormat.
        /// </summary>
        public string StringFormat => stringFormat;

        /// <summary>
        /// The target null text.
        /// </summary>
        public string TargetNullText => targetNullText;
    }
}

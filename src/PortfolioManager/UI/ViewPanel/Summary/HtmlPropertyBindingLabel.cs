using System;
using System.Linq.Expressions;
using PortfolioManager.Util;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// Represents a data binding that holds Html text.
    /// </summary>
    /// <typeparam name="ObjectT"> The type of object that exposes the properties. </typeparam>
    /// <typeparam name="PropertyT"> The type of property being displayed. </typeparam>
    public class HtmlPropertyBindingLabel<ObjectT, PropertyT> : IPropertyPathSource, IDescribable
    {
        /// <summary>
        /// The Html property path.
        /// </summary>
        private readonly string htmlPropertyPath;
        /// <summary>
        /// A description of the HtmlPropertyBindingLabel.
        /// </summary>
        private readonly string description;

        /// <summary>
        /// Initializes this HtmlPropertyBindingLabel with its Html property path.
        /// </summary>
        /// <param name="propertyPath"> The Html property path. </param>
        /// <param name="description"> A description of the HtmlPropertyBindingLabel. </param>
        public HtmlPropertyBindingLabel(Expression<Func<ObjectT, PropertyT>> propertyPath, string description)
        {
            // Only the property name is stored, so the view binds the Html content by path rather
            // than reading the value here.
            this.htmlPropertyPath = ReflectionExtensions.GetPropertyName<ObjectT, PropertyT>(propertyPath);
            this.description = description;
        }

        /// <summary>
        /// The Html property path.
        /// </summary>
        public string PropertyPath => htmlPropertyPath;

        /// <summary>
        /// A description of the HtmlPropertyBindingLabel.
        /// </summary>
        public string Description => description;
    }
}

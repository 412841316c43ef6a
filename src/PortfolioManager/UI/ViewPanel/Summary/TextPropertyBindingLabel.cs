/*
 * Describes a label bound to a property by path, keeping that path with a format string and a
 * description, all fixed at construction.
 */
using System;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    public class TextPropertyBindingLabel<ObjectT, PropertyT> : IPropertyBinding
        , IDescribable
    {
        private readonly string propertyPath;
        private readonly string stringFormat;
        private readonly string description;

        public TextPropertyBindingLabel(System.Linq.Expressions.Expression<Func<ObjectT, PropertyT>> 
            propertyPath, string stringFormat, string description)
        {
            // Only the name taken from the lambda is stored, so the lambda is never run and
            // PropertyT serves only to type it.
            this.propertyPath = ReflectionExtensions.GetPropertyName(propertyPath);
            this.stringFormat = stringFormat;
            this.description = description;
        }
        public string PropertyPath => propertyPath;
        public string StringFormat => stringFormat;
        public string Description => description;

    }
}

using System;
using System.Linq.Expressions;
using System.Windows.Input;
using PortfolioManager.Util;
using PortfolioManager.Util.IO;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// Represents a clickable data binding that holds text.
    /// </summary>
    /// <typeparam name="ObjectT"> The type of object that exposes the properties. </typeparam>
    /// <typeparam name="PropertyT"> The type of property being displayed. </typeparam>
    /// <typeparam name="CommandParameterPropertyT"> The type of command parameter property. </typeparam>
    public class ClickableTextPropertyBindingLabel<ObjectT, PropertyT, CommandParameterPropertyT> : TextPropertyBindingLabel<ObjectT, PropertyT>,
        IClickablePropertyBindingLabel, ILabelClickable, IPropertyBinding, IDescribable
    {
        /// <summary>
        /// The label click command parameter property path.
        /// </summary>
        private readonly string labelClickCommandParameterPropertyPath;
        /// <summary>
        /// The label click command.
        /// </summary>
        private readonly ICommand labelClickCommand;

        /// <summary>
        /// Initializes this ClickableTextPropertyBindingLabel with its properties path, StringFormat, label click property path, and label click command.
        /// </summary>
        /// <param name="propertyPath"> The properties path. </param>
        /// <param name="stringFormat"> The StringFormat. </param>
        /// <param name="labelClickCommandParameterProperty"> The label click command parameter property. </param>
        /// <param name="labelClickCommand"> The label click command. </param>
        /// <param name="description"> A description of the ClickableTextPropertyBindingLabel. </param>
        public ClickableTextPropertyBindingLabel(Expression<Func<ObjectT, PropertyT>> propertyPath, string stringFormat,
            Expression<Func<ObjectT, CommandParameterPropertyT>> labelClickCommandParameterProperty, ICommand labelClickCommand,
            string description) : base(propertyPath, stringFormat, description)
        {
            // Only the property name is kept from the expression, giving a path the view can bind
            // the click command's parameter to; the displayed property path is handled by the base
            // class.
            this.labelClickCommandParameterPropertyPath = ReflectionExtensions.GetPropertyName<ObjectT, CommandParameterPropertyT>(labelClickCommandParameterProperty);
            this.labelClickCommand = labelClickCommand;
        }

        /// <summary>
        /// The label click command parameter property path.
        /// </summary>
        public string LabelClickCommandParameterPropertyPath => labelClickCommandParameterPropertyPath;

        /// <summary>
        /// The label click command.
        /// </summary>
        public ICommand LabelClickCommand => labelClickCommand;
    }
}

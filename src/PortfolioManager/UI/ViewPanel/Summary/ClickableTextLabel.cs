using System;
using System.Linq.Expressions;
using System.Windows.Input;
using PortfolioManager.Util;
using PortfolioManager.Util.IO;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// Represents a clickable label with text.
    /// </summary>
    /// <typeparam name="ObjectT"> The type of object that exposes the property. </typeparam>
    /// <typeparam name="CommandParameterPropertyT"> The type of command parameter property. </typeparam>
    public class ClickableTextLabel<ObjectT, CommandParameterPropertyT> : TextLabel, IClickableTextLabel, ILabelClickable, ITextLabel, IDescribable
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
        /// Initializes this ClickableTextLabel with its text, label click property path, and label click command.
        /// </summary>
        /// <param name="text"> The text. </param>
        /// <param name="labelClickCommandParameterProperty"> The label click command parameter property. </param>
        /// <param name="labelClickCommand"> The label click command. </param>
        /// <param name="description"> A description of the ClickableTextLabel. </param>
        public ClickableTextLabel(string text, Expression<Func<ObjectT, CommandParameterPropertyT>> labelClickCommandParameterProperty,
            ICommand labelClickCommand, string description) : base(text, description)
        {
            // Only the property name is kept, taken from the expression, so a UI binding can use
            // it as a path later; the command is stored as given.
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

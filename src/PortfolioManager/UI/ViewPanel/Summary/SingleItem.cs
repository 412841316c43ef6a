namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// Represents an item that has its own label and value, such as a value property, and can be grouped together by an <see cref="ItemGroup{ObjectT, ValuePropertyT}"/>.
    /// </summary>
    /// <typeparam name="ObjectT"> The type of object that exposes the value property. </typeparam>
    /// <typeparam name="ValuePropertyT"> The type of value property that is expected. </typeparam>
    public class SingleItem<ObjectT, ValuePropertyT> : ILabeledValue
    {
        /// <summary>
        /// The label.
        /// </summary>
        private readonly IDescribable label;
        /// <summary>
        /// The value.
        /// </summary>
        private readonly IDescribedValue value;

        /// <summary>
        /// Initializes this single item with its label and value.
        /// </summary>
        /// <param name="label"> The label. </param>
        /// <param name="value"> The value. </param>
        public SingleItem(IDescribable label, NamedExpressionRule<ObjectT, ValuePropertyT> value)
        {
            // Label and value are stored as given with no null checks.
            this.label = label;
            // The rule is kept as an IDescribedValue, which lets SingleItem and ItemGroup expose
            // values through the same interface.
            this.value = value;
        }

        /// <summary>
        /// The label.
        /// </summary>
        public IDescribable Label => label;

        /// <summary>
        /// The value.
        /// </summary>
        public IDescribedValue Value => value;
    }
}

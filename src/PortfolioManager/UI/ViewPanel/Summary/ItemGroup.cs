namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// Represents an item group that has its own label and value and can group multiple items together.
    /// </summary>
    /// <typeparam name="ObjectT"> The type of object that exposes the value property. </typeparam>
    /// <typeparam name="ValuePropertyT"> The type of value property that is expected. </typeparam>
    public class ItemGroup<ObjectT, ValuePropertyT> : IDataGroup, ILabeledValue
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
        /// The items.
        /// </summary>
        private readonly ILabeledValue[] items;

        /// <summary>
        /// Initializes this item group with its label, value, and items.
        /// </summary>
        /// <param name="label"> The label. </param>
        /// <param name="value"> The value. </param>
        /// <param name="items"> The items. </param>
        public ItemGroup(IDescribable label, NamedExpressionRule<ObjectT, ValuePropertyT> value, params ILabeledValue[] items)
        {
            // The group keeps its own label and value, apart from those of its items, so it can
            // show a summary line above them.
            this.label = label;
            // NamedExpressionRule is stored through IDescribedValue, so callers only see the
            // described-value side of the rule.
            this.value = value;
            // Because items is a params array, a group made with no items gets an empty array
            // rather than null, and the same array is exposed by Items.
            this.items = items;
        }

        /// <summary>
        /// The label.
        /// </summary>
        public IDescribable Label => label;

        /// <summary>
        /// The value.
        /// </summary>
        public IDescribedValue Value => value;

        /// <summary>
        /// The items.
        /// </summary>
        public ILabeledValue[] Items => items;
    }
}

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using PortfolioManager.Util;

namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// Represents an item that has its own label and value, such as a value property, and can be grouped together by <see cref="ItemGroup{ObjectT, ValuePropertyT}" />.
    /// </summary>
    /// <typeparam name="ObjectT"> The type of object that exposes the property. </typeparam>
    /// <typeparam name="ItemT"> The type of item to be contained in the collection. </typeparam>
    /// <typeparam name="ValuePropertyT"> The type of value property. </typeparam>
    public class CollectionItem<ObjectT, ItemT, ValuePropertyT> : SingleItem<ItemT, ValuePropertyT>, IItemsBinding, ILabeledValue
    {
        /// <summary>
        /// The items label.
        /// </summary>
        private readonly IDescribable itemsLabel;
        /// <summary>
        /// The items property path.
        /// </summary>
        private readonly string itemsPropertyPath;

        /// <summary>
        /// Initializes this collection item with its items label, items property path, item label, and item value.
        /// </summary>
        /// <param name="itemsLabel"> The items label. </param>
        /// <param name="itemsProperty"> The items property. </param>
        /// <param name="itemLabel"> The item label. </param>
        /// <param name="itemValue"> The item value. </param>
        public CollectionItem(IDescribable itemsLabel, Expression<Func<ObjectT, IEnumerable<ItemT>>> itemsProperty, 
            IDescribable itemLabel, NamedExpressionRule<ItemT, ValuePropertyT> itemValue) : base(itemLabel, itemValue)
        {
            // The items label describes the whole collection, while the label passed to the base
            // class describes each single item.
            this.itemsLabel = itemsLabel;
            // Storing the property name as a path lets the view bind to the collection on ObjectT;
            // the per-item value is bound against ItemT through the base class.
            this.itemsPropertyPath = ReflectionExtensions.GetPropertyName<ObjectT, IEnumerable<ItemT>>(itemsProperty);
        }

        /// <summary>
        /// The items label.
        /// </summary>
        public IDescribable ItemsLabel => itemsLabel;

        /// <summary>
        /// The items property path.
        /// </summary>
        public string ItemsPropertyPath => itemsPropertyPath;
    }
}

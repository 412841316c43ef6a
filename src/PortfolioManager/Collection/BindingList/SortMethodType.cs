namespace PortfolioManager.Collection.BindingList
{
    /// <summary>
    /// Sorting mode of a binding list: none, by property descriptor, or by comparer.
    /// </summary>
    public enum SortMethodType
    {
        /// <summary>
        /// Method: Sort was not enabled.
        /// </summary>
        None,
        /// <summary>
        /// Method: Sort properties with <see cref="PropertyDescriptor"/>
        /// </summary>
        PropertyDescriptor,
        /// <summary>
        /// Method: Sort records with <see cref="IComparer{T}"/>
        /// </summary>
        Comparison,
    }
}

// Named stand-ins for the anonymous types CustomBindingList passes to SetProperty and
// RaisePropertyChanged: each wraps one value under the name of the property it reports, and only
// its type is used (as the property-name cache key), so each property has its own holder.

namespace PortfolioManager.Collection.BindingList
{
    internal sealed class PropertyValue<T>
    {
        public PropertyValue(T value) { this.Count = value; }

        public T Count { get; }
    }

    internal sealed class SortPropertyTag<T>
    {
        public SortPropertyTag(T value) { this.SortProperty = value; }

        public T SortProperty { get; }
    }

    internal sealed class SortDirectionTag<T>
    {
        public SortDirectionTag(T value) { this.SortDirection = value; }

        public T SortDirection { get; }
    }

    internal sealed class SortMethodTypeTag<T>
    {
        public SortMethodTypeTag(T value) { this.SortMethodType = value; }

        public T SortMethodType { get; }
    }
}

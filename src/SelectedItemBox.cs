/// <summary>
/// Holds one SelectedItem and takes its equality and hashing entirely from that item, through the
/// default comparer for T0.
/// </summary>
internal sealed class SelectedItemBox<T0>
{
    /// <summary>
    /// Hidden from debugger variable views; the SelectedItem property exposes the same value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 selectedItem;

    [System.Diagnostics.DebuggerHidden]
    public SelectedItemBox(T0 SelectedItem)
    {
        this.selectedItem = SelectedItem;
    }

    public T0 SelectedItem
    {
        [System.Diagnostics.DebuggerHidden]
        get
        {
            return this.selectedItem;
        }
    }

    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        var that = obj as SelectedItemBox<T0>;
        // Objects of other types, including other generic instantiations of this class, fail the
        // as cast and compare unequal.
        return that != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.selectedItem, that.selectedItem);
    }

    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        int hash = 89375334;
        hash = hash + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.selectedItem);
        return hash;
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        return $"NeworderReceivedEvent {{ SelectedItem = {this.selectedItem} }}";
    }
}

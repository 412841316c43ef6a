// Stand-in for the small shared enums of DevExpress.Utils and DevExpress.Data that the program's
// grid builder and bar menu pass around.

namespace DevExpress.Utils
{
    /// <summary>A three-state switch: on, off, or left to the control's own default.</summary>
    public enum DefaultBoolean
    {
        True,
        False,
        Default,
    }
}

namespace DevExpress.Data
{
    /// <summary>How a summary item folds a column's values.</summary>
    public enum SummaryItemType
    {
        Sum,
        Min,
        Max,
        Count,
        Average,
        Custom,
        None,
    }

    /// <summary>The value type of a column whose values come from code rather than a property.</summary>
    public enum UnboundColumnType
    {
        Bound,
        Integer,
        Decimal,
        DateTime,
        String,
        Boolean,
        Object,
    }
}

namespace DevExpress.Mvvm
{
    /// <summary>
    /// Stand-in for DevExpress.Mvvm: four program files import the namespace but use none of its
    /// types (their commands are MvvmLight's), so the namespace only has to exist.
    /// </summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.Mvvm.Xpf
{
    /// <summary>Stand-in for DevExpress.Mvvm.Xpf: imported by the program, no type used.</summary>
    public static class NamespaceMarker
    {
    }
}

using System.Windows.Media;

/// <summary>
/// Per-column choices a grid builder's caller makes in its options callback: whether the column
/// shows, stays fixed at the left, lets its cells be edited, the colour of its header, whether it
/// is offered in the column chooser, read-only, groupable, filterable, sortable and sorted ascending. A
/// column left alone is visible, not fixed, editable, with a transparent header, offered in the
/// chooser, not grouped and not sorted.
/// </summary>
public sealed class ColumnOptions
{
    private bool _visible = true;
    private bool _fixed;
    private bool _showEditor = true;
    private Color _headerColor = Colors.Transparent;
    private bool _active = true;
    private bool _readOnly;
    private bool _groupable;
    private bool _filterable = true;
    private bool _sortAscending;
    private bool? _allowSorting;

    public void SetVisible(bool visible) => _visible = visible;

    public bool IsVisibled() => _visible;

    public void SetFixed(bool isFixed) => _fixed = isFixed;

    public bool IsFixed() => _fixed;

    public void SetShowEditor(bool showEditor) => _showEditor = showEditor;

    public bool IsShowEditor() => _showEditor;

    public void SetHighlightColor(Color color) => _headerColor = color;

    public Color GetHeaderColor() => _headerColor;

    public void SetActive(bool active) => _active = active;

    public bool IsActive() => _active;

    public void SetReadOnly(bool readOnly) => _readOnly = readOnly;

    public bool IsReadOnly() => _readOnly;

    public void SetGroupable(bool groupable) => _groupable = groupable;

    public bool IsGroupable() => _groupable;

    /// <summary>
    /// Recorded for the column; the grid the builder makes has no per-column filter switch, so
    /// GridBuilder does not apply it.
    /// </summary>
    public void SetFiltering(bool filterable) => _filterable = filterable;

    public bool IsFilterable() => _filterable;

    public void SetSortAscending(bool sortAscending) => _sortAscending = sortAscending;

    public bool IsSortAscending() => _sortAscending;

    public void SetAllowSorting(bool allowSorting) => _allowSorting = allowSorting;

    /// <summary>
    /// Null while the caller left sorting alone, so the grid's own default applies.
    /// </summary>
    public bool? GetAllowSorting() => _allowSorting;
}

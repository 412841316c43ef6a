using System.Windows.Media;

/// <summary>
/// Per-column choices a grid builder's caller makes in its options callback: whether the column
/// shows, stays fixed at the left, lets its cells be edited, and the colour of its header. A column
/// left alone is visible, not fixed, editable, with a transparent header. The watch lists also say
/// whether a column is active (part of the column set the user can show), read-only, and whether
/// the user may sort or filter by it; a column left alone is active and can be sorted and filtered.
/// </summary>
public sealed class ColumnOptions
{
    private bool _visible = true;
    private bool _fixed;
    private bool _showEditor = true;
    private Color _headerColor = Colors.Transparent;
    private bool _active = true;
    private bool _allowSorting = true;
    private bool _allowFiltering = true;

    public void SetVisible(bool visible) => _visible = visible;

    public bool IsVisibled() => _visible;

    public void SetFixed(bool isFixed) => _fixed = isFixed;

    public bool IsFixed() => _fixed;

    public void SetShowEditor(bool showEditor) => _showEditor = showEditor;

    public bool IsShowEditor() => _showEditor;

    public void SetHeaderColor(Color color) => _headerColor = color;

    public Color GetHeaderColor() => _headerColor;

    public void SetActive(bool active) => _active = active;

    public bool IsActive() => _active;

    /// <summary>
    /// A read-only column shows no editor.
    /// </summary>
    public void SetReadOnly(bool readOnly) => _showEditor = !readOnly;

    public void SetAllowSorting(bool allowSorting) => _allowSorting = allowSorting;

    public void SetSorting(bool allowSorting) => SetAllowSorting(allowSorting);

    public bool IsAllowSorting() => _allowSorting;

    public void SetFiltering(bool allowFiltering) => _allowFiltering = allowFiltering;

    public bool IsAllowFiltering() => _allowFiltering;
}

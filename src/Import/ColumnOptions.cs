using System.Windows.Media;

/// <summary>
/// Per-column choices a grid builder's caller makes in its options callback: whether the column
/// shows, stays fixed at the left, lets its cells be edited, and the colour of its header. A column
/// left alone is visible, not fixed, editable, with a transparent header.
/// </summary>
public sealed class ColumnOptions
{
    private bool _visible = true;
    private bool _fixed;
    private bool _showEditor = true;
    private Color _headerColor = Colors.Transparent;

    public void SetVisible(bool visible) => _visible = visible;

    public bool IsVisibled() => _visible;

    public void SetFixed(bool isFixed) => _fixed = isFixed;

    public bool IsFixed() => _fixed;

    public void SetShowEditor(bool showEditor) => _showEditor = showEditor;

    public bool IsShowEditor() => _showEditor;

    public void SetHeaderColor(Color color) => _headerColor = color;

    public Color GetHeaderColor() => _headerColor;
}

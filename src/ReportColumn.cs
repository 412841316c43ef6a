/// <summary>
/// Holds a report column's name, category, two execution-scope bindings and a format as plain
/// fields behind getter and setter pairs, with no checks. The constructor sets the name. When the
/// context returns a non-null component, its Data seeds the category; otherwise the category stays
/// at its default until SetCategory is called.
/// </summary>
internal sealed class ReportColumn {
    string name;
    DateSpan category;
    ExecutionScope primaryBinding;
    ExecutionScope secondaryBinding;
    FormulaValue format;
    public ReportColumn(Context context, string name) {
        this.Name = name;
        var component = context.lbh();
        if (component != null) {
            SetCategory(component.Data);
        }
    }

    public string Name { get => name; set => name = value; }

    public DateSpan GetCategory() => category;

    public void SetCategory(DateSpan category) {
        this.category = category;
    }

    public ExecutionScope GetPrimaryBinding() => primaryBinding;

    public void SetPrimaryBinding(ExecutionScope primaryBinding) {
        this.primaryBinding = primaryBinding;
    }

    public ExecutionScope GetSecondaryBinding() => secondaryBinding;

    public void SetSecondaryBinding(ExecutionScope secondaryBinding) {
        this.secondaryBinding = secondaryBinding;
    }

    public FormulaValue GetFormat() => format;

    public void SetFormat(FormulaValue format) {
        this.format = format;
    }
}

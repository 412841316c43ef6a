/// <summary>
/// An error object of the runtime: it carries the name of the error constructor that made it (and
/// the message when one is given) and shows as that constructor's prototype (ReportBuilder) shows it.
/// </summary>
internal class ErrorDetail : FormulaExpression
{
    public ErrorDetail(Context context, string name)
        : base(context)
    {
        FastAddProperty(ResourceStrings.Lookup(-467442381), name, true, false, true);
    }

    public override string GetName()
    {
        return "Error";
    }

    public override string ToString()
    {
        return Evaluate(ConvertOption.Text).ToString();
    }
}

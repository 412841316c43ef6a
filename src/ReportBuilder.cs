internal sealed partial class ReportBuilder : ErrorDetail
{
    /// <summary>
    /// Builds an extensible report builder, picks its settings source by name, then seeds two
    /// variables: one holding the data feed node and one set to null.
    /// </summary>
    public static ReportBuilder Create(Context context, DataFeedNode dataFeedNode, string name)
    {
        var reportBuilder = new ReportBuilder(context, name);
        reportBuilder.SetExtensible(true);

        // The name decides whether settings come from the data feed node or the object constructor.
        if (name != ResourceStrings.Lookup(-467439702))
        {
            reportBuilder.SetSettings(context.GetDataFeedNode().GetSettings());
        }
        else
        {
            reportBuilder.SetSettings(context.GetObjectConstructor().GetSettings());
        }

        reportBuilder.SetVariable(ResourceStrings.Lookup(-467440584), (FormulaValue)dataFeedNode, true, false, true);
        reportBuilder.SetVariable(ResourceStrings.Lookup(-467442399), FormulaValue.Null, true, false, true);

        return reportBuilder;
    }

    /// <summary>
    /// Exposes FormatDisplayValue to formulas as a delegate function variable bound to this
    /// builder's context.
    /// </summary>
    public void RegisterDisplayRule()
    {
        this.SetVariable(ResourceStrings.Lookup(-467440599), (FormulaValue)new DelegateFunction(this.GetContext(), this.FormatDisplayValue), true, false, true);
    }

    /// <summary>
    /// Joins two named parts of the expression into display text. A missing first part falls back
    /// to a resource text, and a missing second part to empty. If either is blank the other is
    /// returned alone, so a blank first and a second of X gives X; otherwise both go through a
    /// format string.
    /// </summary>
    public FormulaValue FormatDisplayValue(FormulaValue value, FormulaValue[] arguments)
    {
        var expression = value.Cast<FormulaExpression>(this.OnInvalidValue);

        var first = expression.ResolveName(ResourceStrings.Lookup(-467442381));
        var firstText = first.IsNull() ? ResourceStrings.Lookup(-467439702) : FormulaTypeConversion.ToText(first);

        var second = expression.ResolveName(ResourceStrings.Lookup(-467442399));
        var secondText = !second.IsNull() ? FormulaTypeConversion.ToText(second) : string.Empty;

        if (string.IsNullOrWhiteSpace(firstText))
        {
            return (FormulaValue)secondText;
        }

        if (string.IsNullOrWhiteSpace(secondText))
        {
            return (FormulaValue)firstText;
        }

        return (FormulaValue)string.Format(ResourceStrings.Lookup(-467439621), firstText, secondText);
    }

    /// <summary>
    /// Called when the value is not an expression. It always throws, so FormatDisplayValue never
    /// continues with an invalid cast.
    /// </summary>
    private void OnInvalidValue(FormulaValue value)
    {
        throw new ErrorDetailException(this.GetContext().CreateError());
    }
}

internal sealed partial class DataFeedNode : FunctionBase, IExpressionCombiner
{
    private string name;
    private ReportBuilder settings;

    /// <summary>
    /// Builds an extensible node for the named feed, using the context's default source and a
    /// ReportBuilder as its settings.
    /// </summary>
    public static DataFeedNode Create(Context context, string name)
    {
        DataFeedNode node = new DataFeedNode(context);
        node.name = name;
        node.SetExtensible(true);
        node.SetSource(context.GetFunctionConstructor().GetPrototypeObject());
        node.SetSettings(ReportBuilder.Create(context, node, name));
        // Added after SetSettings, because the second property reads GetSettings.
        node.AddProperty(ResourceStrings.Lookup(-467440394), (FormulaValue)1, false, false, false);
        node.AddProperty(ResourceStrings.Lookup(-467440455), (FormulaValue)node.GetSettings(), false, false, false);
        return node;
    }

    public void Initialize()
    {
    }

    public override FormulaValue Invoke(FormulaValue target, FormulaValue[] args)
    {
        return (FormulaValue)Create(args);
    }

    /// <summary>
    /// Each call returns a new extensible ErrorDetail that shares this node's settings. A non-empty
    /// first argument is passed on as text.
    /// </summary>
    public FormulaExpression Create(FormulaValue[] args)
    {
        ErrorDetail detail = new ErrorDetail(GetContext(), name);
        detail.SetSource(GetSettings());
        detail.SetExtensible(true);
        if (!FormulaArguments.GetItem(args, 0).IsEmpty())
        {
            detail.SetParameter(ResourceStrings.Lookup(-467442399), (FormulaValue)FormulaTypeConversion.ToText(FormulaArguments.GetItem(args, 0)), false);
        }
        return detail;
    }

    public ReportBuilder GetSettings()
    {
        return settings;
    }

    private void SetSettings(ReportBuilder value)
    {
        settings = value;
    }
}

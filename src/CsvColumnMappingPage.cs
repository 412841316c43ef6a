/*
 * Builds a CSV column mapping page from one column collection, handing its session, model list and
 * current item to the base view model and loading the shared preprocessing code into the view's
 * formula text.
 */
using PortfolioManager.DatabaseModel.ImportTransaction;

public sealed class CsvColumnMappingPage : CsvColumnViewModelBase<IColumnEditor>
{
    private readonly IPersistentObjectSet<CsvDataColumnObject> columnSet;
    public CsvColumnMappingPage(IColumnEditor editor, UserSession session, IReadOnlyModelCollection<CsvDataColumnObject, CsvDataColumnObject> columnSet)
      : base(editor, session, columnSet.GetSession(), columnSet.GetModels(), columnSet.Current())
    {
        this.columnSet = columnSet;
        this.View.SetFormulaText(CsvDataColumnObject.PreprocessingCode);
    }

    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467476656);
        }
    }
}

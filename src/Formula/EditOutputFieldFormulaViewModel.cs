using PortfolioManager.DatabaseModel;

/// <summary>
/// Edits the output field formula the collection holds as its current object; the others of the
/// collection are what it is checked against.
/// </summary>
public sealed class EditOutputFieldFormulaViewModel : DistinctSortedTypeHierarchyWrapper<IEditorView>
{
    public EditOutputFieldFormulaViewModel(IEditorView view, UserSession session, IReadOnlyModelCollection<OutputFieldFormulaObject, OutputFieldFormulaObject> formulas)
        : base(view, session, formulas.GetSession(), formulas.GetModels(), formulas.Current())
    {
    }

    public override string Title => "Edit Output Field Formula";
}

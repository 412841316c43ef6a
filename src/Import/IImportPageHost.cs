/// <summary>
/// The dialog that edits a new CSV data column: a dialog view that also holds the column's
/// preprocessing formula text.
/// </summary>
public interface IImportPageHost : IDialogView, IFormulaDocument
{
}

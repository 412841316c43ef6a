using System.Collections.Generic;
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;
using Views;

/// <summary>
/// Dialog that edits a stored include of a formula; the editor and name list come from IncludeWindowBase,
/// as for the new-include window (IncludeWindow).
/// </summary>
[ViewName("EditInclude")]
public sealed class IncludeMapWindow : IncludeWindowBase, IIncludeWindow, INameList, IReferenceDataListener, IView
{
    private readonly EditIncludeObjectEditor viewModel;

    public IncludeMapWindow(UserSession session, IReadOnlyModelCollection<IncludeObject, IncludeObject> includes, IEnumerable<string> names)
    {
        viewModel = new EditIncludeObjectEditor(this, session, includes, names);
        // Bound only once the view model exists.
        DataContext = GetViewModel();
    }

    public EditIncludeObjectEditor GetViewModel()
    {
        return viewModel;
    }

    Dispatcher IView.Dispatcher => Dispatcher;

    /// <summary>
    /// A refresh request from the view model (save or cancel) closes this window.
    /// </summary>
    void IView.Refresh()
    {
        Close();
    }
}

/*
 * Hosts the editor for a new formula include. It builds a FormulaIncludeObjectEditor over itself,
 * the session, the include collection and the existing names, then binds that editor as its data
 * context. Through IView it exposes its own dispatcher, and a Refresh request closes the window.
 */
using System.Collections.Generic;
using System.Windows.Threading;

using PortfolioManager.DatabaseModel.Formula;
using Views;

[ViewName("NewInclude")]
public sealed partial class IncludeWindow : IncludeWindowBase, IIncludeWindow, INameList, IReferenceDataListener, IView
{
    private readonly FormulaIncludeObjectEditor _ViewModel;

    public IncludeWindow(UserSession userSession, IObjectCollection<IncludeObject> includes, IEnumerable<string> names)
    {
        this.InitializeComponent();

        this._ViewModel = new FormulaIncludeObjectEditor(this, userSession, includes, names);

        this.DataContext = this.GetViewModel();
    }

    public FormulaIncludeObjectEditor GetViewModel()
    {
        var _ViewModel = this._ViewModel;

        return _ViewModel;
    }

    Dispatcher IView.Dispatcher
    {
        get
        {
            var Dispatcher = this.Dispatcher;

            return Dispatcher;
        }
    }

    void IView.Refresh()
    {
        this.Close();
    }
}

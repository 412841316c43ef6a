/*
 * Window that builds its FunctionsPresenter, passing itself as the view, and sets that presenter
 * as the data context so the markup binds to it. IView is implemented explicitly: the dispatcher
 * is the window's own, and Refresh closes the window.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Presenter.Formula;
using System.Windows;
using System.Windows.Threading;

namespace Views
{
    /// <summary>
    /// Interaction logic for Functions.xaml
    /// </summary>
    [ViewName("Functions")]
    sealed public partial class FunctionsWindow
        : LoggedDxWindow, IFunctionsView, IView
    {
        private readonly FunctionsPresenter presenter;

        public FunctionsWindow()
        {
            InitializeComponent();

            // Created after InitializeComponent, so the presenter gets a window whose markup is
            // already loaded.
            presenter = new FunctionsPresenter(this);
            DataContext = GetPresenter();
        }

        public FunctionsPresenter GetPresenter()
        {
            return presenter;
        }

        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        void IView.Refresh()
        {
            Close();
        }
    }
}

/*
 * Creates an ErrorsViewModel from the given errors, passing in this window as its host, and binds
 * to it as the data context. The window also serves as the view, and a refresh request closes it.
 */
using System.Windows.Threading;
using PortfolioManager.Util;

namespace Views
{
    [ViewName( "Errors" )]
    public sealed partial class ErrorsWindow : LoggedDxWindow, IErrorsHost, IView
    {
        private readonly ErrorsViewModel _presenter;

        public ErrorsWindow( Errors errors )
        {
            InitializeComponent( );
            _presenter = new ErrorsViewModel( this, errors );
            DataContext = GetPresenter( );
        }

        public ErrorsViewModel GetPresenter( ) => _presenter;

        /// <summary>
        /// Explicit implementation that exposes the window's own dispatcher through the view
        /// interface.
        /// </summary>
        Dispatcher IView.Dispatcher => Dispatcher;

        void IView.Refresh( ) => Close( );
    }
}

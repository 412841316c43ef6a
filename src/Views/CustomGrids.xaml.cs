/*
 * Hosts the custom-grids dialog. It creates a CustomGridsPresenter with itself as listener and
 * makes that presenter the binding data context. Each listener callback opens a modal child window
 * through DialogLauncher.ShowDialogSafely with this window as owner. The two file helpers show
 * save and open dialogs and return the chosen path, and the IDispatcherHost members expose this
 * window's dispatcher and closing.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Presenter.CustomGrid;
using PortfolioManager.Util;
using System.Collections.Generic;
using System.Windows;
using PortfolioManager.Core;
using Microsoft.Win32;

namespace Views
{
    [ViewName("CustomGrids")]
    public sealed partial class CustomGridsWindow : TradingDialogs, ICustomGridListener, IBindableView, IDispatcherHost
    {
        #region Ctor
        private readonly CustomGridsPresenter presenter;
        public CustomGridsWindow(UserSession session) : base()
        {
            InitializeComponent();
            // InitializeComponent runs first so XAML elements exist before the presenter, which
            // receives this window as its listener, is built and bound.
            presenter = new CustomGridsPresenter(this, session);
            DataContext = GetPresenter();
        }

        public CustomGridsPresenter GetPresenter()
        {
            return presenter;
        }

        /// <summary>
        /// Passes a factory lambda rather than a window instance, along with this window as the
        /// owner argument.
        /// </summary>
        public void OnCustomGridsLoaded(UserSession session, IObjectCollection<CustomGridObject> customGridObject) => DialogLauncher.ShowDialogSafely(() => new NewCustomGridWindow(session, customGridObject), this);

        public void OnCustomGridsUpdated(UserSession session, IPersistentObjectSet<CustomGridObject> customGridObjectWithOwner) => DialogLauncher.ShowDialogSafely(() => new CustomGridWindow(session, customGridObjectWithOwner), this);

        public void OnCustomGridIdRemoved(UserSession session, TypeSafeObjectID<CustomGridObject> grid) => DialogLauncher.ShowDialogSafely(() => new ObjectTreeWindow(session, grid), this);

        public void OnCustomGridErrorsReported(Errors error) => DialogLauncher.ShowDialogSafely(() => new ErrorsWindow(error), this);

        public void OnCustomGridMessagesReported(IEnumerable<ImportedFormula> messages) => DialogLauncher.ShowDialogSafely(() => new StatusMessagesWindow(messages), this);
        #endregion

        #region Utils
        /// <summary>
        /// Shows a save dialog titled v and suggesting v2 as the file name, despite the method's
        /// name; the path is returned only on confirmation.
        /// </summary>
        public bool TryParseCustomGrid(string v, string v2, out string file)
        {
            var sfd = new SaveFileDialog
            {
                Title = v,
                Filter = ResourceStrings.Lookup(-467535999),
                FileName = v2,
                DefaultExt = ResourceStrings.Lookup(-467436268)
            };

            var result = sfd.ShowDialog();

            // ShowDialog returns bool?, so this test treats both false and null as no selection.
            if (result == true)
            {
                file = sfd.FileName;
                return true;
            }

            file = null;
            return false;
        }

        /// <summary>
        /// Shows an open dialog with the same filter as the save dialog; file is null whenever
        /// false is returned.
        /// </summary>
        public bool TryFormatCustomGrid(string v, out string file)
        {
            var ofd = new OpenFileDialog
            {
                Title = v,
                Filter = ResourceStrings.Lookup(-467535999)
            };

            var result = ofd.ShowDialog();

            if (result == true)
            {
                file = ofd.FileName;
                return true;
            }

            file = null;
            return false;
        }
        #endregion

        System.Windows.Threading.Dispatcher IDispatcherHost.Dispatcher => Dispatcher;

        void IDispatcherHost.CloseWindow()
        {
            Close();
        }
    }
}

/*
 * Lists the current session's watch lists, tracks the one the user selects, and handles the add,
 * remove and edit buttons. Add and edit open a dialog built by a factory lambda, then commit
 * through a new unit of work from the session. Remove runs only after the selection passes
 * validation and the user confirms, and it commits the same way. The selection is held in a field
 * and set through SetProperty, while the list is looked up again from the session on every read.
 */
namespace Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;

    using PortfolioManager.Collection.BindingList;
    using PortfolioManager.DatabaseModel;

    /// <summary>
    /// Interaction logic for EditWatchListWindow.xaml
    /// </summary>
    [ViewName("WatchLists")]
    [SuppressMessage(
        category: "ReSharper",
        checkId:
        "UnusedMemberInSuper.Global",
        Justification = "Just another view.")]
    public sealed partial class EditWatchListWindow : ManagerWindowBase
    {
        #region Properties

        #region WatchListObjects

        /// <summary>
        ///     Gets the WatchListObjects.
        /// </summary>
        /// <value>
        ///     The WatchListObjects.
        /// </value>
        public ReadOnlyCustomBindingList<WatchListObject> WatchListObjects => Session.GetCurrencies()
                                                                                      .GetWatchLists()
                                                                                      .DatabaseModelObjectCollection;
        #endregion

        #region SelectedWatchListObject

        /// <summary>
        /// Internal variable for the SelectedWatchListObject.
        /// </summary>
        private WatchListObject selectedWatchListObject;

        /// <summary>
        ///     Gets or sets the SelectedWatchListObject.
        /// </summary>
        /// <value>
        /// The SelectedWatchListObject.
        /// </value>
        public WatchListObject SelectedWatchListObject
        {
            get => this.selectedWatchListObject;

            set
            {
                // The assignment goes through SetProperty, which takes the field by ref and an
                // expression naming this property, instead of writing the field directly.
                this.SetProperty(
                    field: ref this.selectedWatchListObject,
                    contextValue: value,
                    context: () => this.SelectedWatchListObject);
            }
        }
        #endregion

        #endregion

        #region Methods

        #region Constructor

        /// <summary>
        /// Constructor for <see cref="EditWatchListWindow"/>.
        /// </summary>
        /// <param name="userSession">The session of the current user.</param>
        public EditWatchListWindow(UserSession userSession) : base(
            userSession,
            true)
        {
            this.InitializeComponent();
        }
        #endregion

        #region AddButtonClicked

        /// <summary>
        /// Called when [add WatchList object clicked].
        /// </summary>
        private void AddButtonClicked(object sender, RoutedEventArgs e)
        {
            IObjectSet<WatchListObject> watchListSource;

            // A fresh watch list source is created on each click and handed to the editor dialog.
            watchListSource = Session.GetCurrencies().CreateWatchListSource();

            // The window is built inside a lambda, so DialogLauncher creates it itself; this
            // window is passed along with the factory.
            DialogLauncher.ShowDialogSafely(
                () => new WatchListEditor(this.PortfolioManagerState, watchListSource),
                this);

            // The commit runs once the dialog call returns, with no check of how the dialog ended.
            Session.GetSession().CreateUnitOfWork().CommitChanges();
        }
        #endregion

        #region RemoveButtonClicked

        /// <summary>
        /// Called when [remove WatchList object clicked].
        /// </summary>
        private void RemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            // Nothing happens unless the selected item passes ValidateObject and then
            // ConfirmAction returns true; failing either check leaves the lists untouched.
            if (ValidationDialogs.ValidateObject(this, this.SelectedWatchListObject))
            {
                if (ValidationDialogs.ConfirmAction(this))
                {
                    // CreateWatchListForUser runs with the user and the session's watch lists
                    // before the selected item is removed from those lists.
                    WatchListDataSource.CreateWatchListForUser(
                        Session.UserObject,
                        Session.GetCurrencies().GetWatchLists());

                    Session.GetCurrencies().GetWatchLists().Remove(this.SelectedWatchListObject);

                    // Commits the removal through a new unit of work from the session.
                    Session.GetSession().CreateUnitOfWork().CommitChanges();
                }
            }
        }
        #endregion

        #region EditButtonClicked

        /// <summary>
        /// Called when [edit WatchList object clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void EditButtonClicked(object sender, RoutedEventArgs e)
        {
            if (ValidationDialogs.ValidateObject(this, this.SelectedWatchListObject))
            {
                // The editor receives the result of DeleteWatchList for the selected item, which
                // is evaluated when DialogLauncher invokes the factory.
                DialogLauncher.ShowDialogSafely(
                    () => new AddEditWatchListView(
                        this.PortfolioManagerState,
                        Session.GetCurrencies().DeleteWatchList(this.SelectedWatchListObject)),
                    this);

                // Committed only on the validated path, after the dialog call returns.
                Session.GetSession().CreateUnitOfWork().CommitChanges();
            }
        }
        #endregion

        #endregion
    }
}

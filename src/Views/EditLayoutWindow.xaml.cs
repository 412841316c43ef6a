namespace Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    using PortfolioManager.DatabaseModel;
    using PortfolioManager.Validation.Validator.DatabaseModel;

    /// <summary>
    /// Window for viewing and editing <see cref="LayoutObject"/>.
    /// </summary>
    [ViewName("EditLayout")]
    public sealed partial class LayoutEditorWindow
    {
        #region Fields

        /// <summary>
        /// The set holding the edited <see cref="LayoutObject"/>.
        /// </summary>
        private readonly IPersistentObjectSet<LayoutObject> layoutObjectReference;

        /// <summary>
        /// The change logger of the user's layouts.
        /// </summary>
        private readonly ModelChangeLogger<LayoutObject> layoutReference;

        #endregion

        #region Properties

        #region LayoutObject

        /// <summary>
        ///     Gets the layout object.
        /// </summary>
        /// <value>
        ///     The layout object.
        /// </value>
        [SuppressMessage(
            category: "ReSharper",
            checkId:
            "MemberCanBePrivate.Global",
            Justification = "It is needed in the XAML.")]
        [SuppressMessage(
            category: "ReSharper",
            checkId:
            "UnusedAutoPropertyAccessor.Global",
            Justification = "It is needed in the XAML.")]
        [SuppressMessage(
            category: "ReSharper",
            checkId:
            "UnusedMemberInSuper.Global",
            Justification = "Just another view.")]
        public LayoutObject LayoutObject => this.layoutObjectReference.Current();
        #endregion

        #region Saved

        /// <summary>
        /// Internal variable for the Saved.
        /// </summary>
        private bool saved;

        /// <summary>
        ///     Gets or sets the Saved.
        /// </summary>
        /// <value>
        ///     The Saved.
        /// </value>
        public bool Saved
        {
            get => this.saved;

            set
            {
                this.SetProperty(
                    field: ref this.saved,
                    contextValue: value,
                    context: () => this.Saved);
            }
        }
        #endregion

        #endregion

        #region Methods

        #region Constructor

        /// <summary>
        /// Constructor for <see cref="LayoutEditorWindow"/>.
        /// </summary>
        /// <param name="userSession">The session of the current user.</param>
        /// <param name="layoutObject">The set holding the <see cref="LayoutObject"/>.</param>
        public LayoutEditorWindow(UserSession userSession, IPersistentObjectSet<LayoutObject> layoutObject) : base(
            userSession,
            layoutObject.GetSession())
        {
            // This field has to be set before InitializeComponent, because the XAML binds to
            // LayoutObject, which reads it through Current().
            this.layoutObjectReference = layoutObject;
            this.layoutReference = UserLayoutManager.CreateLayoutCollection(
                Session.UserObject,
                layoutObject);

            // Saved starts as false and becomes true only on the successful save path, so code
            // that opened this window can read it after Close to tell a save from a cancel.
            this.Saved = false;

            this.InitializeComponent();
        }
        #endregion

        #region CancelButtonClicked

        /// <summary>
        /// Called when [cancel button clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void CancelButtonClicked(object sender, RoutedEventArgs e)
        {
            // Closing here leaves Saved false and does not call SaveToDatabase.
            this.Close();
        }
        #endregion

        #region SaveButtonClicked

        /// <summary>
        /// Called when [save button clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SaveButtonClicked(object sender, RoutedEventArgs e)
        {
            LayoutObjectValidator validator;

            // The validator checks the current layout object with fromUIContext set to true; its
            // Errors decide whether the save may go ahead.
            validator = new LayoutObjectValidator(
                layoutObject: this.LayoutObject,
                checkForUniqueness: true);

            // The order is save, then Saved = true, then Close, so Saved is already true when the
            // window closes and anything reading it during or after closing sees the save.
            if (!validator.Errors.HasErrors)
            {
                Session.GetSession().CreateUnitOfWork().CommitChanges();
                this.Saved = true;
                this.Close();
            }
            else
            {
                // On errors the window stays open and nothing is saved, so the user can correct
                // the layout and try again.
                ValidationDialogs.ShowErrors(this, validator.Errors);
            }
        }
        #endregion

        #endregion
    }
}

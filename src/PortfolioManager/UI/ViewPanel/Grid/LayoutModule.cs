using DevExpress.Xpf.Bars;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.IO;
using PortfolioManager.Util.UI;
using System;
using System.Linq.Expressions;
using System.Windows;
using Views;

namespace PortfolioManager.UI.ViewPanel.Grid
{
    /// <summary>
    /// Represents a layout module.
    /// </summary>
    public class LayoutModule : LayoutImportExportModule
    {
        /// <summary>
        /// The user session.
        /// </summary>
        private readonly UserSession portfolioManagerState;
        /// <summary>
        /// The user layout manager.
        /// </summary>
        private readonly UserLayoutManager userLayoutManager;
        /// <summary>
        /// The layout load function.
        /// </summary>
        private readonly Action<byte[]> loadLayoutFunc;
        /// <summary>
        /// The layout save function.
        /// </summary>
        private readonly Func<byte[]> saveLayoutFunc;
        /// <summary>
        /// The set layout default item click listener.
        /// </summary>
        private WeakEventListener<ItemClickEventArgs> setLayoutDefaultItemClick;
        /// <summary>
        /// The save layout item click listener.
        /// </summary>
        private WeakEventListener<ItemClickEventArgs> saveLayoutItemClick;
        /// <summary>
        /// The manage layouts item click listener.
        /// </summary>
        private WeakEventListener<ItemClickEventArgs> manageLayoutsItemClick;
        /// <summary>
        /// The reset to original item click listener.
        /// </summary>
        private WeakEventListener<ItemClickEventArgs> resetToOriginalItemClick;
        /// <summary>
        /// The layout object that has been most recently loaded.
        /// </summary>
        private LayoutObject currentLayoutObject;

        /// <summary>
        /// Initializes this layout module.
        /// </summary>
        /// <param name="ownerWindow"> The owner window. </param>
        /// <param name="viewPanel"> The view panel. </param>
        /// <param name="portfolioManagerState"> The user session. </param>
        /// <param name="layoutType"> The layout type. </param>
        /// <param name="uniqueIdentifier"> The unique identifier. </param>
        public LayoutModule(System.Windows.Window ownerWindow, BarMenuView viewPanel, UserSession portfolioManagerState,
            LayoutType layoutType, string uniqueIdentifier, Action<byte[]> loadLayoutFunc, Func<byte[]> saveLayoutFunc)
            : base(ownerWindow, viewPanel, portfolioManagerState.GetUserId())
        {
            // The session is kept because the selection and management dialogs are built from it
            // later, not only to get the user id passed to the base.
            this.portfolioManagerState = portfolioManagerState;
            this.loadLayoutFunc = loadLayoutFunc;
            this.saveLayoutFunc = saveLayoutFunc;
            // The data holder is made for the same user id the base class received, so the layout
            // manager reads and writes that user's layouts.
            UserDataHolder userDataHolder = new UserDataHolder(GetUserId(), false, true);
            userLayoutManager = new UserLayoutManager(userDataHolder.GetSession(), false, userDataHolder.UserObject, layoutType, uniqueIdentifier);
            // The listeners must exist before CreateUserInterface runs, because the buttons are
            // wired to these fields and a null listener would leave a button without a handler.
            LoadLayoutItemClick();
            // The bar is built before the change subscription, so save starts disabled and only
            // the subscription turns it on once a layout object is current.
            CreateUserInterface();
            // From here on, every assignment to CurrentLayoutObject turns the save button on or
            // off, so save is only offered while a saved layout is loaded.
            HandleChangesToCurrentLayoutObject();
        }

        /// <summary>
        /// Creates the item click listeners.
        /// </summary>
        private void LoadLayoutItemClick()
        {
            // Weak listeners are used so the bar buttons do not hold this module alive through
            // strong handler references.
            setLayoutDefaultItemClick = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(SetLayoutDefaultItemClicked));
            saveLayoutItemClick = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(SaveLayoutItemClicked));
            manageLayoutsItemClick = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(ManageLayoutsItemClicked));
            resetToOriginalItemClick = new WeakEventListener<ItemClickEventArgs>(new EventHandler<ItemClickEventArgs>(ResetToOriginalItemClicked));
        }

        /// <summary>
        /// Handles changes to the current layout object.
        /// </summary>
        private void HandleChangesToCurrentLayoutObject()
            => GetPropertyChangedLinks().SubscribeLazy<LayoutModule, LayoutObject>(this, ((LayoutModule vm) => vm.CurrentLayoutObject), delegate
            {
                // Save writes into CurrentLayoutObject, so it must stay disabled whenever there is
                // no current layout to write to, for example after a reset to original.
                if (CurrentLayoutObject != null)
                    SaveLayoutEnabled();
                else
                    DisableSaveLayout();
            });

        /// <summary>
        /// Creates the user interface.
        /// </summary>
        private void CreateUserInterface()
        {
            // create the layout bar
            GetViewPanel().AddBar(ResourceStrings.Lookup(-467581893), ResourceStrings.Lookup(-467429720), 0);

            // create the buttons with their listeners
            GetViewPanel().AddButton(ResourceStrings.Lookup(-467581893), ResourceStrings.Lookup(-467581493), ResourceStrings.Lookup(-467581480),
                ResourceStrings.Lookup(-467429720), ResourceStrings.Lookup(-467581462), setLayoutDefaultItemClick, null);
            // The save button's key is the same resource string the enable and disable helpers
            // look up in BarItems; changing one without the other breaks those lookups.
            GetViewPanel().AddButton(ResourceStrings.Lookup(-467581893), ResourceStrings.Lookup(-467581566), ResourceStrings.Lookup(-467430975),
                ResourceStrings.Lookup(-467429720), ResourceStrings.Lookup(-467581546), saveLayoutItemClick, null);
            GetViewPanel().AddButton(ResourceStrings.Lookup(-467581893), ResourceStrings.Lookup(-467581629), ResourceStrings.Lookup(-467581611),
                ResourceStrings.Lookup(-467429720), ResourceStrings.Lookup(-467581593), manageLayoutsItemClick, null);
            GetViewPanel().AddButton(ResourceStrings.Lookup(-467581893), ResourceStrings.Lookup(-467581677), ResourceStrings.Lookup(-467581660),
                ResourceStrings.Lookup(-467429720), ResourceStrings.Lookup(-467581648), resetToOriginalItemClick, null);
            // No layout has been loaded yet at this point, so save starts disabled.
            DisableSaveLayout();
        }

        /// <summary>
        /// Disables save layout.
        /// </summary>
        private void DisableSaveLayout() => GetViewPanel().BarItems[ResourceStrings.Lookup(-467581566)].IsEnabled = false;

        /// <summary>
        /// Enables save layout.
        /// </summary>
        private void SaveLayoutEnabled() => GetViewPanel().BarItems[ResourceStrings.Lookup(-467581566)].IsEnabled = true;

        /// <summary>
        /// Gets or sets the layout object that has been most recently loaded.
        /// </summary>
        public LayoutObject CurrentLayoutObject
        {
            get => currentLayoutObject;
            set => SetProperty(ref currentLayoutObject, value, () => CurrentLayoutObject);
        }

        /// <summary>
        /// Gets whether or not the layout category holds original layout data.
        /// </summary>
        /// <returns> True if the layout category holds original layout data, false if not. </returns>
        private bool LayoutDataProxyHoldsOriginalLayoutData()
        {
            // A null array and an empty array both count as "no original stored", so either case
            // lets SaveOriginal capture the grid's layout.
            if (userLayoutManager.GetCategory().OriginalLayoutData != null)
                return userLayoutManager.GetCategory().OriginalLayoutData.Length > 0;
            return false;
        }

        /// <summary>
        /// Saves the original.
        /// </summary>
        public void SaveOriginal()
        {
            // The original is captured only once; later calls leave the first capture alone, so a
            // default layout loaded afterwards is never saved as the original.
            if (!LayoutDataProxyHoldsOriginalLayoutData())
            {
                // save the original layout before loading a new one ...
                IReadOnlyModelCollection<LayoutCategoryObject, LayoutCategoryObject> categoryAssociation = userLayoutManager.GetCategoryAssociation();
                LayoutCategoryObject layoutCategoryObject = categoryAssociation.Current();
                // This stores the grid's current layout, so it must run before any saved layout is
                // loaded, or reset would bring back that layout instead of the original.
                layoutCategoryObject.OriginalLayoutData = saveLayoutFunc();
                // Committing right away persists the original even if the user never saves
                // anything else.
                categoryAssociation.GetUnitOfWork().CommitChanges();
            }
        }

        /// <summary>
        /// Loads the default layout.
        /// </summary>
        public void LoadDefaultLayout()
        {
            // When there is no default layout, the grid and CurrentLayoutObject are left as they
            // are, so save stays disabled.
            if (userLayoutManager.TryGetDefaultLayout(out LayoutObject defaultLayoutObject))
            {
                // set the current layout object as the one that is default
                CurrentLayoutObject = defaultLayoutObject;

                // and load the default layout ...
                loadLayoutFunc(CurrentLayoutObject.LayoutData);
            }
        }

        /// <summary>
        /// Saves the original and loads the default layout.
        /// </summary>
		public void SaveOriginalAndLoadDefaultLayout()
        {
            // The order matters: the original must be captured before the default layout replaces
            // the grid's current state.
            SaveOriginal();
            LoadDefaultLayout();
        }

        /// <summary>
        /// Handles set layout as default item clicks.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> Any event data. </param>
		private void SetLayoutDefaultItemClicked(object sender, RoutedEventArgs e)
        {
            // open client for selecting a layout ...
            if (DialogLauncher.TryShowDialog<LayoutSelectionClient>(() => new LayoutSelectionClient(portfolioManagerState, userLayoutManager),
                out LayoutSelectionClient layoutSelectionClient, GetOwnerWindow()) && layoutSelectionClient.Open && layoutSelectionClient.SelectedLayoutObject != null)
            {
                // The layout is applied only when the dialog was shown, is reported as open, and
                // returned a selection; a cancelled or empty choice changes nothing.
                CurrentLayoutObject = layoutSelectionClient.SelectedLayoutObject;
                // CurrentLayoutObject is set first, so save becomes enabled and will write back
                // into the layout just loaded.
                loadLayoutFunc(CurrentLayoutObject.LayoutData);
            }
        }

        /// <summary>
        /// Handles manage layouts item clicks.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> Any event data. </param>
        private void ManageLayoutsItemClicked(object sender, RoutedEventArgs e)
        {
            // The dialog gets saveLayoutFunc so it can capture the grid's present layout itself,
            // and it edits the layout objects view that belongs to this manager's unit of work.
            DialogLauncher.ShowDialogSafely(() => new LayoutManagementClient(portfolioManagerState, userLayoutManager.GetLayoutObjectsView(), saveLayoutFunc),
                GetOwnerWindow());
            // Edits made in the dialog are only persisted by this commit after it closes, and this
            // runs however the dialog was closed.
            userLayoutManager.GetUnitOfWork().CommitChanges();
        }

        /// <summary>
        /// Handles save layout item clicks.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> Any event data. </param>
        private void SaveLayoutItemClicked(object sender, RoutedEventArgs e)
        {
            // save the current layout ...
            CurrentLayoutObject.LayoutData = saveLayoutFunc();
            // The layout data is replaced in memory first; nothing reaches storage until this
            // commit.
            userLayoutManager.GetUnitOfWork().CommitChanges();
        }

        /// <summary>
        /// Handles reset to original item clicks.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> Any event data. </param>
        private void ResetToOriginalItemClicked(object sender, RoutedEventArgs e)
        {
            // reset the current layout object
            CurrentLayoutObject = null;

            // and load the original layout ...
            loadLayoutFunc(userLayoutManager.GetCategory().OriginalLayoutData);
        }
    }
}

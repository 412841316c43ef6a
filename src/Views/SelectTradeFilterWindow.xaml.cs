/*
 * Lets the user pick trade groups, trade group unions and a watch list to narrow a
 * TradesFilterModel, and commits or discards those choices as one edit. The constructor turns the
 * filter's stored IDs into selected objects, links the selection properties so each change writes
 * IDs back into the model, and opens the edit with BeginEdit. When the list boxes load, SelectList
 * marks the stored selections, and later user clicks replace the selection properties with fresh
 * snapshots. OK validates the model and records success in IsOk, which RunContent reads to call
 * EndEdit or CancelEdit.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.SelectTradeFilter;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.UI.Window.SelectTradeFilter;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Views
{
    [ViewName("SelectTradeFilter")]
    public sealed partial class SelectTradeFilterWindow : ErrorGuardWindow
    {
        private readonly UserDataHolder UnitOfWork;

        private readonly PropertyChangedLinks PropertyChangedLinks;

        /// <summary>
        /// Only Close_Ok sets this to true, and only after validation finds no errors; any other
        /// way of closing leaves it false, so RunContent cancels the edit.
        /// </summary>
        private bool IsOk;

        private AccountObject selectedAccountObject;

        private System.Collections.Generic.IList<TradeGroupObject> selectedTradeGroupObjects = new ObservableRangeCollection<TradeGroupObject>();

        private System.Collections.Generic.IList<TradeGroupUnionObject> selectedTradeGroupUnionObjects = new ObservableRangeCollection<TradeGroupUnionObject>();

        private WatchListObject selectedWatchListObject;

        private readonly TradesFilterModel tradesFilterModel;

        public SelectTradeFilterWindow(TypeSafeObjectID<UserObject> typesafeGlobalUserObjectID, TradesFilterModel filter)
        {
            UnitOfWork = new UserDataHolder(typesafeGlobalUserObjectID, false, false);

            PropertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);

            tradesFilterModel = filter;

            IsOk = false;

            // Init writes the backing fields directly and runs before the links exist, so loading
            // the stored selection does not write IDs back into the model.
            Init(filter);

            AddPropertyChangedLinks();

            // BeginEdit comes before InitializeComponent, so changes made through the controls
            // fall inside the edit that RunContent later ends or cancels.
            TradesFilterModel.BeginEdit();

            InitializeComponent();
        }

        private void AddPropertyChangedLinks()
        {
            // Each link rebuilds an ID list from the selected objects and assigns it to the model;
            // the null check guards the Select call, which would otherwise run on a null list.
            PropertyChangedLinks.Subscribe(
                this,
                x => x.SelectedTradeGroupObjects.Reduce(),
                () => SelectedTradeGroupObjects != null,
                () => { TradesFilterModel.SelectedTradeGroupObjectIDs = SelectedTradeGroupObjects.Select(so => so.TypeSafeTradeGroupObjectID).ToBufferedList(); });

            PropertyChangedLinks.Subscribe(
                this,
                x => x.SelectedTradeGroupUnionObjects.Reduce(),
                () => SelectedTradeGroupUnionObjects != null,
                () => { TradesFilterModel.SelectedTradeGroupUnionObjectIDs = SelectedTradeGroupUnionObjects.Select(so => so.TypeSafeTradeGroupUnionObjectID).ToBufferedList(); });

            PropertyChangedLinks.SubscribeLazy(
                this,
                x => x.SelectedWatchListObject,
                () => SelectedWatchListObject != null,
                () => { TradesFilterModel.SelectedWatchListObjectID = SelectedWatchListObject.TypeSafeWatchListObjectID; });
        }

        private void Init(TradesFilterModel filter)
        {
            if (filter.IsTradeGroupFilterEnabled)
            {
                // Join keeps only objects whose ID appears in the filter, in TradeGroupObjects
                // order: with objects 1, 2, 3 and stored IDs [3, 1], the result is [1, 3]. IDs
                // with no matching object are dropped, and a repeated ID yields its object twice.
                selectedTradeGroupObjects = TradeGroupObjects.Join(filter.SelectedTradeGroupObjectIDs, so => so.TypeSafeTradeGroupObjectID, so => so, (so, b) => so).ToSnapshotList();
            }

            if (filter.IsTradeGroupUnionFilterEnabled)
            {
                selectedTradeGroupUnionObjects = TradeGroupUnionObjects.Join(filter.SelectedTradeGroupUnionObjectIDs, to => to.TypeSafeTradeGroupUnionObjectID, to => to, (to, b) => to).ToSnapshotList();
            }

            if (filter.IsWatchListFilterEnabled)
            {
                // Yields null when the stored ID matches no watch list.
                selectedWatchListObject = WatchListObjects.Where(wlo => wlo.TypeSafeWatchListObjectID == filter.SelectedWatchListObjectID).FirstOrDefault();
            }
        }

        private void Close_Ok(object sender, RoutedEventArgs e)
        {
            var validator = new TradesFilterModelValidator(TradesFilterModel);

            // On errors the window stays open and IsOk stays false, so the user can correct the
            // choice or cancel.
            if (validator.Errors.HasErrors == false)
            {
                IsOk = true;

                Close();

                return;
            }

            ValidationDialogs.ShowErrors(this, validator.Errors);
        }

        private void Close_Cancel(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TradeGroupObjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isSelectingList)
            {
                // ToSnapshotList builds a new list on each change, so the property receives a
                // fresh reference instead of the ListBox's live SelectedItems.
                SelectedTradeGroupObjects = ((ListBox)sender).SelectedItems.Cast<TradeGroupObject>().ToSnapshotList();
            }
        }

        private void TradeGroupUnionObjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isSelectingList)
            {
                SelectedTradeGroupUnionObjects = ((ListBox)sender).SelectedItems.Cast<TradeGroupUnionObject>().ToSnapshotList();
            }
        }

        private void TradeGroupObjects_Loaded(object sender, RoutedEventArgs e) => SelectList((ListBox)sender, SelectedTradeGroupObjects);

        private void TradeGroupUnionObjects_Loaded(object sender, RoutedEventArgs e) => SelectList((ListBox)sender, SelectedTradeGroupUnionObjects);

        // Shows the selection loaded from the filter before the user changes it; the guard keeps
        // the selection handlers from writing it back into the filter.
        private void SelectList(ListBox list, System.Collections.IEnumerable items)
        {
            isSelectingList = true;
            list.SelectedItems.Clear();
            foreach (var item in items)
            {
                // Stored objects that the list box does not contain are skipped.
                if (list.Items.Contains(item))
                {
                    list.SelectedItems.Add(item);
                }
            }
            isSelectingList = false;
        }

        private bool isSelectingList;

        /// <summary>
        ///     If window close with the button OK, the content changes are permanently committed
        ///     else the content changes will be discarded.
        /// </summary>
        protected override void RunContent()
        {
            base.RunContent();

            // This check runs after base.RunContent returns, so whether the edit is committed or
            // discarded depends on how the window was closed.
            if (IsOk == true)
            {
                TradesFilterModel.EndEdit();
            }
            else
            {
                TradesFilterModel.CancelEdit();
            }
        }
    }
}

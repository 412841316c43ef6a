/*
 * Keeps two selection lists in step for a trade group picker: an untyped intermediate list fed by
 * a ListBox's selected items and a typed list owned by the caller. Changes on either side are
 * pushed to the other through PropertyChangedLinks subscriptions. Two flags stop each push from
 * echoing back. When the ListBox loads, its selection is rebuilt from the intermediate list under
 * a third flag, so the selection-changed handler doesn't overwrite that list while it is being
 * read.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.PropertyChangedLinker;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Views
{
    public partial class TradeGroupSelectionControl : ObservableViewBase
    {
        private readonly PropertyChangedLinks propertyChangedLinker;

        public static readonly DependencyProperty TradeGroupUnionObjectsProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467418466), typeof(IEnumerable<TradeGroupUnionObject>), typeof(TradeGroupSelectionControl));

        public static readonly DependencyProperty IntermediateSelectedTradeGroupUnionObjectsProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467587533), typeof(IList<object>), typeof(TradeGroupSelectionControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTradeChanged));

        public static readonly DependencyProperty SelectedTradeGroupUnionObjectsProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467587104), typeof(IList<TradeGroupUnionObject>), typeof(TradeGroupSelectionControl), new PropertyMetadata(OnTradeChanged));

        public IEnumerable<TradeGroupUnionObject> TradeGroupUnionObjects { get => (IEnumerable<TradeGroupUnionObject>)GetValue(TradeGroupUnionObjectsProperty); set => SetValue(TradeGroupUnionObjectsProperty, value); }
        public IList<object> IntermediateSelectedTradeGroupUnionObjects { get => (IList<object>)GetValue(IntermediateSelectedTradeGroupUnionObjectsProperty); set => SetValue(IntermediateSelectedTradeGroupUnionObjectsProperty, value); }
        public IList<TradeGroupUnionObject> SelectedTradeGroupUnionObjects { get => (IList<TradeGroupUnionObject>)GetValue(SelectedTradeGroupUnionObjectsProperty); set => SetValue(SelectedTradeGroupUnionObjectsProperty, value); }
        /// <summary>
        /// Set while the intermediate-to-typed push runs, so the reverse handler ignores the change
        /// that push causes.
        /// </summary>
        private bool isSelectingIntermediateSelectedTradeGroupUnionObject;
        /// <summary>
        /// Set while the typed-to-intermediate push runs, so the first handler doesn't push the new
        /// list straight back.
        /// </summary>
        private bool isSelectingTradeGroupUnionObject;

        public TradeGroupSelectionControl()
        {
            // The linker raises change notifications through RaisePropertyChanged; both
            // subscriptions are registered before InitializeComponent.
            propertyChangedLinker = new PropertyChangedLinks(RaisePropertyChanged);
            propertyChangedLinker.SubscribeLazy(this, t => t.IntermediateSelectedTradeGroupUnionObjects, () =>
            {
                if (!isSelectingTradeGroupUnionObject)
                {
                    isSelectingIntermediateSelectedTradeGroupUnionObject = true;
                    // With no typed list there is no caller list to update, so nothing is pushed.
                    if (SelectedTradeGroupUnionObjects != null)
                    {
                        if (IntermediateSelectedTradeGroupUnionObjects != null && IntermediateSelectedTradeGroupUnionObjects.Count > 0)
                        {
                            // Synchronize is called on the existing typed list instead of
                            // assigning a new one, so the reference held by the binding source is
                            // kept.
                            SelectedTradeGroupUnionObjects.Synchronize(IntermediateSelectedTradeGroupUnionObjects.Cast<TradeGroupUnionObject>());
                        }
                        else
                        {
                            // A null or empty intermediate list clears the typed list.
                            SelectedTradeGroupUnionObjects.Clear();
                        }
                    }
                    isSelectingIntermediateSelectedTradeGroupUnionObject = false;
                }
            });
            propertyChangedLinker.SubscribeLazy(this, t => t.SelectedTradeGroupUnionObjects, () =>
            {
                if (!isSelectingIntermediateSelectedTradeGroupUnionObject)
                {
                    isSelectingTradeGroupUnionObject = true;
                    if (SelectedTradeGroupUnionObjects != null && SelectedTradeGroupUnionObjects.Count > 0)
                    {
                        // In this direction the intermediate list is replaced with a fresh copy,
                        // unlike the other direction, which works on the existing typed list.
                        IntermediateSelectedTradeGroupUnionObjects = SelectedTradeGroupUnionObjects.Cast<object>().ToBufferedList();
                    }
                    else
                    {
                        // A null or empty typed list gives a new empty list rather than null.
                        IntermediateSelectedTradeGroupUnionObjects = new ResultList<object>();
                    }
                    isSelectingTradeGroupUnionObject = false;
                }
            });
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Skipped while OnListLoaded rebuilds the selection, so each Add there does not
            // replace the intermediate list it is looping over.
            if (!isSelectingList)
            {
                // Snapshots the ListBox's selection; assigning it triggers the subscription that
                // updates the typed list.
                IntermediateSelectedTradeGroupUnionObjects = ((System.Windows.Controls.ListBox)sender).SelectedItems.Cast<object>().ToBufferedList();
            }
        }

        // Shows the selection the control was given before the user changes it.
        private void OnListLoaded(object sender, RoutedEventArgs e)
        {
            var list = (System.Windows.Controls.ListBox)sender;
            isSelectingList = true;
            // Cleared first so that only items from the intermediate list end up selected.
            list.SelectedItems.Clear();
            foreach (var item in IntermediateSelectedTradeGroupUnionObjects ?? new List<object>())
            {
                // Items the ListBox doesn't hold are skipped; for example, with items A and B and
                // a stored list of B and C, only B is selected.
                if (list.Items.Contains(item))
                {
                    list.SelectedItems.Add(item);
                }
            }
            isSelectingList = false;
        }

        /// <summary>
        /// True only while OnListLoaded is rebuilding the ListBox selection.
        /// </summary>
        private bool isSelectingList;
    }
}

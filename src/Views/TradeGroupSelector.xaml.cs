/*
 * Lets the user pick several trade groups in a list, keeping an untyped selection fed by the
 * ListBox in step with a typed selection owned by the caller. Each side's change handler updates
 * the other, and two flags stop an update from bouncing back. A third flag keeps the list's own
 * selection events from overwriting the untyped selection while it is restored on load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;

namespace Views
{
	public partial class TradeGroupSelector : ObservableViewBase
	{
		public static readonly DependencyProperty TradeGroupObjectsProperty = DependencyProperty.Register(nameof(TradeGroupObjects), typeof(IEnumerable<TradeGroupObject>), typeof(TradeGroupSelector));
		public static readonly DependencyProperty IntermediateSelectedTradeGroupObjectsProperty = DependencyProperty.Register(nameof(IntermediateSelectedTradeGroupObjects), typeof(IList<object>), typeof(TradeGroupSelector), new FrameworkPropertyMetadata((object)null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTradeChanged));
		public static readonly DependencyProperty SelectedTradeGroupObjectsProperty = DependencyProperty.Register(nameof(SelectedTradeGroupObjects), typeof(IList<TradeGroupObject>), typeof(TradeGroupSelector), new PropertyMetadata(OnTradeChanged));
		public IEnumerable<TradeGroupObject> TradeGroupObjects
		{
			get { return (IEnumerable<TradeGroupObject>)GetValue(TradeGroupObjectsProperty); }
			set { SetValue(TradeGroupObjectsProperty, value); }
		}

		public IList<object> IntermediateSelectedTradeGroupObjects
		{
			get { return (IList<object>)GetValue(IntermediateSelectedTradeGroupObjectsProperty); }
			set { SetValue(IntermediateSelectedTradeGroupObjectsProperty, value); }
		}

		private readonly PropertyChangedLinker.PropertyChangedLinks PCL;

		public TradeGroupSelector()
		{
			PCL = new PropertyChangedLinker.PropertyChangedLinks(RaisePropertyChanged);
			// When the untyped list changes, the typed list is edited in place: synchronized to
			// the new items, or cleared if the new list is null or empty; nothing happens while
			// the typed list is null. Items must be TradeGroupObject, or Cast fails during
			// Synchronize.
			PCL.SubscribeLazy(this, selector => selector.IntermediateSelectedTradeGroupObjects, () => {
				// Ignores changes made by IntermediateUpdateCallback, so a typed-to-untyped copy
				// is not copied straight back.
				if (_changingSource)
					return;
				_changingDestination = true;
				if (SelectedTradeGroupObjects != null)
				{
					if (IntermediateSelectedTradeGroupObjects != null && IntermediateSelectedTradeGroupObjects.Count > 0)
						CollectionExtensions.Synchronize(SelectedTradeGroupObjects, IntermediateSelectedTradeGroupObjects.Cast<TradeGroupObject>());
					else
						SelectedTradeGroupObjects.Clear();
				}
				_changingDestination = false;
			});
			PCL.SubscribeLazy(this, selector => selector.SelectedTradeGroupObjects, IntermediateUpdateCallback);

			InitializeComponent();
		}

		/// <summary>
		/// Replaces the untyped list with a fresh copy of the typed one, unless the change came
		/// from the handler above; a null or empty typed list gives a new empty ResultList, never
		/// null.
		/// </summary>
		private void IntermediateUpdateCallback()
		{
			if (!_changingDestination)
			{
				_changingSource = true;
				if (SelectedTradeGroupObjects != null && SelectedTradeGroupObjects.Count > 0)
					IntermediateSelectedTradeGroupObjects = EnumerableExtensions.ToBufferedList(SelectedTradeGroupObjects.Cast<object>());
				else
					IntermediateSelectedTradeGroupObjects = new ResultList<object>();
				_changingSource = false;
			}
		}

		/// <summary>
		/// Copies the current ListBox selection into a new list, except while OnListLoaded
		/// re-selects items itself.
		/// </summary>
		private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (!_selectingList)
				IntermediateSelectedTradeGroupObjects = EnumerableExtensions.ToBufferedList(((System.Windows.Controls.ListBox)sender).SelectedItems.Cast<object>());
		}

		// Shows the selection the control was given before the user changes it.
		private void OnListLoaded(object sender, RoutedEventArgs e)
		{
			var list = (System.Windows.Controls.ListBox)sender;
			// Makes OnSelectionChanged ignore the events Clear and Add raise; if they were copied,
			// Clear would first empty the untyped list and the loop would restore nothing.
			_selectingList = true;
			list.SelectedItems.Clear();
			// Only items present in the list are selected; any others stay in the untyped list
			// unseen.
			foreach (var item in IntermediateSelectedTradeGroupObjects ?? new List<object>())
				if (list.Items.Contains(item))
					list.SelectedItems.Add(item);
			_selectingList = false;
		}

		private bool _selectingList;

		public IList<TradeGroupObject> SelectedTradeGroupObjects
		{
			get { return (IList<TradeGroupObject>)GetValue(SelectedTradeGroupObjectsProperty); }
			set { SetValue(SelectedTradeGroupObjectsProperty, value); }
		}

		private bool _changingDestination;
		private bool _changingSource;
	}
}

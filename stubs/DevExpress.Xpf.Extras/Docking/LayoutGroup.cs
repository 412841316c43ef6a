// Stands in for DevExpress.Xpf.Docking.LayoutGroup: a group that lays its items (panels and
// nested groups) out side by side or one above the other.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class LayoutGroup : ItemsControl
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(LayoutGroup),
                new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public LayoutGroup()
        {
            var panel = new FrameworkElementFactory(typeof(LayoutGroupPanel));
            panel.SetBinding(LayoutGroupPanel.OrientationProperty,
                new System.Windows.Data.Binding(nameof(Orientation)) { RelativeSource = new System.Windows.Data.RelativeSource(System.Windows.Data.RelativeSourceMode.FindAncestor, typeof(LayoutGroup), 1) });
            ItemsPanel = new ItemsPanelTemplate(panel);
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>Layout items are shown as they are, without a wrapping container.</summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is UIElement;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            LayoutItems.TrackOwner(this, e);
        }
    }

    /// <summary>Keeps each layout item's OwnerGroup in step with the group that holds it.</summary>
    internal static class LayoutItems
    {
        internal static void TrackOwner(ItemsControl group, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                return;
            }
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    if (item is BaseLayoutItem layoutItem && layoutItem.OwnerGroup == group)
                    {
                        layoutItem.OwnerGroup = null;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is BaseLayoutItem layoutItem)
                    {
                        layoutItem.OwnerGroup = group;
                    }
                }
            }
        }
    }
}

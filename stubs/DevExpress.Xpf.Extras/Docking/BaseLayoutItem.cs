// Stands in for DevExpress.Xpf.Docking.BaseLayoutItem: the common base of the stand-in layout
// items, a headered content control whose Caption is shown as its header.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public abstract class BaseLayoutItem : HeaderedContentControl
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(object), typeof(BaseLayoutItem),
                new PropertyMetadata(null, (d, e) => ((BaseLayoutItem)d).Header = e.NewValue));

        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register(nameof(ItemWidth), typeof(GridLength), typeof(BaseLayoutItem),
                new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsParentMeasure));

        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register(nameof(ItemHeight), typeof(GridLength), typeof(BaseLayoutItem),
                new FrameworkPropertyMetadata(new GridLength(1, GridUnitType.Star), FrameworkPropertyMetadataOptions.AffectsParentMeasure));

        /// <summary>The text shown in the item's header or tab.</summary>
        public object Caption
        {
            get { return GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>The item's share of its group's width (absolute or star).</summary>
        public GridLength ItemWidth
        {
            get { return (GridLength)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>The item's share of its group's height (absolute or star).</summary>
        public GridLength ItemHeight
        {
            get { return (GridLength)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>The group (LayoutGroup or DocumentGroup) whose items hold this item, or null.</summary>
        internal ItemsControl OwnerGroup { get; set; }
    }
}

// Stand-in for the bar items of DevExpress.Xpf.Bars (BarItem, BarButtonItem, BarCheckItem,
// BarSubItem, BarStaticItem, BarEditItem, ItemClickEventArgs). An item is a description: the bar
// containers (MainMenuControl, ToolBarControl, BarManager's bars, a grid's row menu) show it as a
// WPF MenuItem or toolbar Button, and a click there raises the item's ItemClick.
using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>Tells which item, through which link, was clicked.</summary>
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }

        public BarItemLink Link { get; }
    }

    /// <summary>
    /// The base of every bar item: a caption (Content), an optional glyph, visibility, the category
    /// a menu groups it under, and the ItemClick event.
    /// </summary>
    public abstract class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem));

        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.Register(nameof(Glyph), typeof(ImageSource), typeof(BarItem));

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(BarItem), new PropertyMetadata(true));

        public static readonly DependencyProperty CategoryNameProperty =
            DependencyProperty.Register(nameof(CategoryName), typeof(string), typeof(BarItem));

        public static readonly DependencyProperty HintProperty =
            DependencyProperty.Register(nameof(Hint), typeof(object), typeof(BarItem));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public ImageSource Glyph
        {
            get => (ImageSource)GetValue(GlyphProperty);
            set => SetValue(GlyphProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public string CategoryName
        {
            get => (string)GetValue(CategoryNameProperty);
            set => SetValue(CategoryNameProperty, value);
        }

        public object Hint
        {
            get => GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public event ItemClickEventHandler ItemClick;

        /// <summary>A new link to this item, to place it in a bar or a submenu.</summary>
        public virtual BarItemLink CreateLink()
        {
            return new BarItemLink(this);
        }

        /// <summary>Raises ItemClick as a click in a menu or bar does.</summary>
        public void PerformClick()
        {
            PerformClick(null);
        }

        internal virtual void PerformClick(BarItemLink link)
        {
            if (!IsEnabled)
            {
                return;
            }
            OnItemClick(new ItemClickEventArgs(this, link));
        }

        protected virtual void OnItemClick(ItemClickEventArgs e)
        {
            ItemClick?.Invoke(this, e);
        }
    }

    /// <summary>A clickable command item.</summary>
    public class BarButtonItem : BarItem
    {
    }

    /// <summary>A toggle item: each click flips IsChecked, then ItemClick is raised.</summary>
    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public event ItemClickEventHandler CheckedChanged;

        internal override void PerformClick(BarItemLink link)
        {
            if (!IsEnabled)
            {
                return;
            }
            IsChecked = IsChecked != true;
            base.PerformClick(link);
        }

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (BarCheckItem)d;
            item.CheckedChanged?.Invoke(item, new ItemClickEventArgs(item, null));
        }
    }

    /// <summary>An item showing text only (status texts); it is not clicked.</summary>
    public class BarStaticItem : BarItem
    {
    }

    /// <summary>A submenu: its links show as the children of its menu entry.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            ItemLinks = new BarItemLinkCollection();
        }

        public BarItemLinkCollection ItemLinks { get; }
    }

    /// <summary>
    /// An item holding an editor described by EditSettings (a combo box, check box or date
    /// picker); the editor edits EditValue.
    /// </summary>
    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BarEditItem),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty EditSettingsProperty =
            DependencyProperty.Register(nameof(EditSettings), typeof(BaseEditSettings), typeof(BarEditItem));

        public static readonly DependencyProperty EditWidthProperty =
            DependencyProperty.Register(nameof(EditWidth), typeof(double), typeof(BarEditItem), new PropertyMetadata(double.NaN));

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public BaseEditSettings EditSettings
        {
            get => (BaseEditSettings)GetValue(EditSettingsProperty);
            set => SetValue(EditSettingsProperty, value);
        }

        public double EditWidth
        {
            get => (double)GetValue(EditWidthProperty);
            set => SetValue(EditWidthProperty, value);
        }
    }
}

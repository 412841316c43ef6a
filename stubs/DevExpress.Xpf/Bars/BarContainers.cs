// Stand-in for the bar containers of DevExpress.Xpf.Bars: BarManager (with its Items and Bars),
// Bar, BarDockInfo, MainMenuControl and ToolBarControl. A main-menu bar and MainMenuControl show
// as a WPF Menu; other bars and ToolBarControl show as WPF ToolBars.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Utils;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.Bars
{
    public enum BarContainerType
    {
        None,
        Top,
        Bottom,
        Left,
        Right,
        Floating,
    }

    /// <summary>Where a bar docks: the side (ContainerType) and the row counted from that side.</summary>
    public class BarDockInfo : DependencyObject
    {
        public BarContainerType ContainerType { get; set; } = BarContainerType.Top;

        public int Row { get; set; }

        public int Column { get; set; }
    }

    /// <summary>
    /// A bar: a captioned row of links. With IsMainMenu it shows as the window's menu, otherwise as
    /// a toolbar.
    /// </summary>
    public class Bar : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(string), typeof(Bar), new PropertyMetadata(null, OnLayoutChanged));

        public static readonly DependencyProperty IsMainMenuProperty =
            DependencyProperty.Register(nameof(IsMainMenu), typeof(bool), typeof(Bar), new PropertyMetadata(false, OnLayoutChanged));

        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register(nameof(Visible), typeof(bool), typeof(Bar), new PropertyMetadata(true, OnLayoutChanged));

        public static readonly DependencyProperty UseWholeRowProperty =
            DependencyProperty.Register(nameof(UseWholeRow), typeof(DefaultBoolean), typeof(Bar), new PropertyMetadata(DefaultBoolean.Default, OnLayoutChanged));

        public static readonly DependencyProperty DockInfoProperty =
            DependencyProperty.Register(nameof(DockInfo), typeof(BarDockInfo), typeof(Bar), new PropertyMetadata(null, OnLayoutChanged));

        public Bar()
        {
            ItemLinks = new BarItemLinkCollection();
        }

        public string Caption
        {
            get => (string)GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public bool IsMainMenu
        {
            get => (bool)GetValue(IsMainMenuProperty);
            set => SetValue(IsMainMenuProperty, value);
        }

        public bool Visible
        {
            get => (bool)GetValue(VisibleProperty);
            set => SetValue(VisibleProperty, value);
        }

        public DefaultBoolean UseWholeRow
        {
            get => (DefaultBoolean)GetValue(UseWholeRowProperty);
            set => SetValue(UseWholeRowProperty, value);
        }

        public BarDockInfo DockInfo
        {
            get => (BarDockInfo)GetValue(DockInfoProperty);
            set => SetValue(DockInfoProperty, value);
        }

        public BarItemLinkCollection ItemLinks { get; }

        /// <summary>Raised when the bar must be drawn anew (caption, kind, visibility or docking changed).</summary>
        internal event EventHandler LayoutChanged;

        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var bar = (Bar)d;
            bar.LayoutChanged?.Invoke(bar, EventArgs.Empty);
        }
    }

    /// <summary>The bars of a BarManager.</summary>
    public class BarCollection : ObservableCollection<Bar>
    {
    }

    /// <summary>
    /// Holds the bar items of a view (Items) and its bars (Bars). The bars dock at the top or bottom
    /// of the manager in the order of their DockInfo rows; Child fills the rest.
    /// </summary>
    [ContentProperty(nameof(Child))]
    public class BarManager : HostControl
    {
        public static readonly DependencyProperty ChildProperty =
            DependencyProperty.Register(nameof(Child), typeof(UIElement), typeof(BarManager), new PropertyMetadata(null, OnChildChanged));

        private readonly DockPanel _root = new DockPanel();
        private readonly StackPanel _topBars = new StackPanel();
        private readonly StackPanel _bottomBars = new StackPanel();
        private readonly ContentPresenter _childHost = new ContentPresenter();
        private readonly Dictionary<Bar, FrameworkElement> _barVisuals = new Dictionary<Bar, FrameworkElement>();

        public BarManager()
        {
            Items = new BarItemCollection();
            Bars = new BarCollection();
            DockPanel.SetDock(_topBars, Dock.Top);
            DockPanel.SetDock(_bottomBars, Dock.Bottom);
            _root.Children.Add(_topBars);
            _root.Children.Add(_bottomBars);
            _root.Children.Add(_childHost);
            HostedChild = _root;

            Items.CollectionChanged += OnItemsChanged;
            Bars.CollectionChanged += OnBarsChanged;
        }

        public BarItemCollection Items { get; }

        public BarCollection Bars { get; }

        public UIElement Child
        {
            get => (UIElement)GetValue(ChildProperty);
            set => SetValue(ChildProperty, value);
        }

        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new List<object>();
                children.AddRange(Items);
                children.AddRange(Bars);
                if (Child != null)
                {
                    children.Add(Child);
                }
                return children.GetEnumerator();
            }
        }

        private static void OnChildChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (BarManager)d;
            if (e.OldValue != null)
            {
                manager.RemoveLogicalChild(e.OldValue);
            }
            manager._childHost.Content = e.NewValue;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ChangeLogicalChildren(e);
        }

        private void OnBarsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ChangeLogicalChildren(e);
            if (e.OldItems != null)
            {
                foreach (Bar bar in e.OldItems)
                {
                    bar.LayoutChanged -= OnBarLayoutChanged;
                    _barVisuals.Remove(bar);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Bar bar in e.NewItems)
                {
                    bar.LayoutChanged += OnBarLayoutChanged;
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (Bar bar in _barVisuals.Keys.Where(b => !Bars.Contains(b)).ToList())
                {
                    bar.LayoutChanged -= OnBarLayoutChanged;
                    _barVisuals.Remove(bar);
                }
            }
            RebuildBars();
        }

        private void OnBarLayoutChanged(object sender, EventArgs e)
        {
            // The kind of bar or its caption may have changed, so its visual is made anew.
            _barVisuals.Remove((Bar)sender);
            RebuildBars();
        }

        private void ChangeLogicalChildren(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (object old in e.OldItems)
                {
                    RemoveLogicalChild(old);
                }
            }
            if (e.NewItems != null)
            {
                foreach (object added in e.NewItems)
                {
                    if (added is FrameworkContentElement element && element.Parent == null)
                    {
                        AddLogicalChild(added);
                    }
                }
            }
        }

        /// <summary>Draws every visible bar anew, each on its side and in row order.</summary>
        private void RebuildBars()
        {
            _topBars.Children.Clear();
            _bottomBars.Children.Clear();
            foreach (Bar bar in Bars.Where(b => b.Visible).OrderBy(b => b.DockInfo?.Row ?? 0))
            {
                BarContainerType side = bar.DockInfo?.ContainerType ?? BarContainerType.Top;
                if (!_barVisuals.TryGetValue(bar, out FrameworkElement visual))
                {
                    visual = CreateBarVisual(bar);
                    _barVisuals.Add(bar, visual);
                }
                if (side == BarContainerType.Bottom)
                {
                    _bottomBars.Children.Add(visual);
                }
                else
                {
                    _topBars.Children.Add(visual);
                }
            }
        }

        private static FrameworkElement CreateBarVisual(Bar bar)
        {
            if (bar.IsMainMenu)
            {
                var menu = new Menu();
                BarVisuals.FillFromLinks(menu.Items, bar.ItemLinks, BarVisuals.CreateMenuEntry);
                return menu;
            }
            var toolBar = new ToolBar { Header = bar.Caption };
            BarVisuals.FillFromLinks(toolBar.Items, bar.ItemLinks, BarVisuals.CreateToolBarEntry);
            return new ToolBarTray { Orientation = Orientation.Horizontal, ToolBars = { toolBar } };
        }
    }

    /// <summary>The common part of MainMenuControl and ToolBarControl: a list of items shown in a row.</summary>
    [ContentProperty(nameof(Items))]
    public abstract class BarContainerControl : HostControl
    {
        protected BarContainerControl()
        {
            Items = new BarItemCollection();
            Items.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (object old in e.OldItems)
                    {
                        RemoveLogicalChild(old);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (object added in e.NewItems)
                    {
                        AddLogicalChild(added);
                    }
                }
            };
        }

        public BarItemCollection Items { get; }

        protected override IEnumerator LogicalChildren => Items.GetEnumerator();
    }

    /// <summary>A main menu whose items are given in markup; shows as a WPF Menu.</summary>
    public class MainMenuControl : BarContainerControl
    {
        public MainMenuControl()
        {
            var menu = new Menu();
            BarVisuals.FillFromItems(menu.Items, Items, Items, item => BarVisuals.CreateMenuEntry(item, null));
            HostedChild = menu;
        }
    }

    /// <summary>A toolbar whose items are given in markup; shows as a WPF ToolBar.</summary>
    public class ToolBarControl : BarContainerControl
    {
        public ToolBarControl()
        {
            var toolBar = new ToolBar();
            BarVisuals.FillFromItems(toolBar.Items, Items, Items, item => BarVisuals.CreateToolBarEntry(item, null));
            HostedChild = new ToolBarTray { ToolBars = { toolBar } };
        }
    }
}

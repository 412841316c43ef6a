// Stands in for DevExpress.Xpf.PivotGrid (PivotGridControl), DevExpress.Xpf.Ribbon
// (RibbonStatusBarControl) and for the namespaces DevExpress.Xpf.WindowsUI,
// DevExpress.Xpf.DocumentViewer and DevExpress.Data.Printing, which the program only imports.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.PivotGrid
{
    /// <summary>A pivot grid; the stand-in shows nothing (the program only listens to its Loaded
    /// event).</summary>
    public class PivotGridControl : Control
    {
    }
}

namespace DevExpress.Xpf.Ribbon
{
    /// <summary>A status bar with a group of items on the left and one on the right.</summary>
    public class RibbonStatusBarControl : StatusBar
    {
        public RibbonStatusBarControl()
        {
            LeftItems.CollectionChanged += OnSideItemsChanged;
            RightItems.CollectionChanged += OnSideItemsChanged;
        }

        public ObservableCollection<object> LeftItems { get; } = new ObservableCollection<object>();

        public ObservableCollection<object> RightItems { get; } = new ObservableCollection<object>();

        /// <summary>Rebuilds the bar: right items docked right (first item outermost), then left
        /// items filling from the left.</summary>
        void OnSideItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Items.Clear();
            foreach (var item in RightItems)
            {
                Items.Add(Wrap(item, Dock.Right));
            }
            foreach (var item in LeftItems)
            {
                Items.Add(Wrap(item, Dock.Left));
            }
        }

        static StatusBarItem Wrap(object item, Dock dock)
        {
            var container = new StatusBarItem { Content = item };
            DockPanel.SetDock(container, dock);
            return container;
        }
    }
}

namespace DevExpress.Xpf.WindowsUI
{
    /// <summary>Not used by the program; it only gives the imported namespace a type.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Xpf.DocumentViewer
{
    /// <summary>Not used by the program; it only gives the imported namespace a type.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace DevExpress.Data.Printing
{
    /// <summary>Not used by the program; it only gives the imported namespace a type.</summary>
    internal static class NamespaceMarker
    {
    }
}

// Stands in for DevExpress.Xpf.Docking.DockLayoutManager: the host of a docking layout. Its content
// is the root LayoutGroup; its DockController adds, activates, closes and removes panels and it
// reports closed items through DockItemClosed.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Docking.Base;

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : ContentControl
    {
        public DockLayoutManager()
        {
            DockController = new DockController(this);
        }

        /// <summary>Adds, activates, closes and removes the layout's panels.</summary>
        public DockController DockController { get; }

        /// <summary>The item most recently activated through the DockController.</summary>
        public BaseLayoutItem ActiveDockItem { get; internal set; }

        /// <summary>Raised after an item has been closed (taken out of its group).</summary>
        public event EventHandler<ItemEventArgs> DockItemClosed;

        internal void RaiseDockItemClosed(BaseLayoutItem item)
        {
            DockItemClosed?.Invoke(this, new ItemEventArgs(item));
        }

        /// <summary>Finds the manager that holds the given element, through the logical and visual
        /// trees.</summary>
        internal static DockLayoutManager FindManager(DependencyObject element)
        {
            while (element != null)
            {
                if (element is DockLayoutManager manager)
                {
                    return manager;
                }
                var parent = LogicalTreeHelper.GetParent(element);
                if (parent == null && (element is Visual || element is System.Windows.Media.Media3D.Visual3D))
                {
                    parent = VisualTreeHelper.GetParent(element);
                }
                element = parent;
            }
            return null;
        }
    }
}

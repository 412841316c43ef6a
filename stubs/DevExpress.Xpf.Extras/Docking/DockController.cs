// Stands in for DevExpress.Xpf.Docking.DockController: the operations on a DockLayoutManager's
// panels that the program calls (add a document panel to a group, activate, close, remove).
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Docking
{
    public class DockController
    {
        readonly DockLayoutManager _manager;

        public DockController(DockLayoutManager manager)
        {
            _manager = manager;
        }

        /// <summary>Creates an empty document panel, adds it as the last tab of the group and
        /// returns it.</summary>
        public DocumentPanel AddDocumentPanel(DocumentGroup group)
        {
            var panel = new DocumentPanel();
            group.Items.Add(panel);
            return panel;
        }

        /// <summary>Brings the item forward: selects its tab when it is in a document group and
        /// makes it the manager's active item.</summary>
        public void Activate(BaseLayoutItem item)
        {
            if (item == null)
            {
                return;
            }
            if (item.OwnerGroup is Selector selector)
            {
                selector.SelectedItem = item;
            }
            _manager.ActiveDockItem = item;
            item.Focus();
        }

        /// <summary>Closes the item: takes it out of its group and raises DockItemClosed.</summary>
        public bool Close(BaseLayoutItem item)
        {
            if (item == null)
            {
                return false;
            }
            Detach(item);
            _manager.RaiseDockItemClosed(item);
            return true;
        }

        /// <summary>Removes the panel from the layout for good; false when it is in no group
        /// (for example after it was closed).</summary>
        public bool RemovePanel(LayoutPanel panel)
        {
            return panel != null && Detach(panel);
        }

        bool Detach(BaseLayoutItem item)
        {
            if (_manager.ActiveDockItem == item)
            {
                _manager.ActiveDockItem = null;
            }
            var group = item.OwnerGroup;
            if (group == null)
            {
                return false;
            }
            group.Items.Remove(item);
            item.OwnerGroup = null;
            return true;
        }
    }
}

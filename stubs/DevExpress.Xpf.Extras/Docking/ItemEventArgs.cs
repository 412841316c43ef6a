// Stands in for DevExpress.Xpf.Docking.Base.ItemEventArgs: the event data naming the layout item
// an event is about (DockLayoutManager.DockItemClosed).
using System;

namespace DevExpress.Xpf.Docking.Base
{
    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(DevExpress.Xpf.Docking.BaseLayoutItem item)
        {
            Item = item;
        }

        public DevExpress.Xpf.Docking.BaseLayoutItem Item { get; }
    }
}

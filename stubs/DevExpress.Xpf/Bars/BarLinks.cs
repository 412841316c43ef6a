// Stand-in for the item links of DevExpress.Xpf.Bars (BarItemLinkBase, BarItemLink,
// BarItemLinkSeparator, BarStaticItemLink) and their collections. A link places an item in a bar
// or submenu; one item may have several links.
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public abstract class BarItemLinkBase : FrameworkContentElement
    {
        /// <summary>The item shown by this link; null for a separator.</summary>
        public virtual BarItem Item => null;
    }

    /// <summary>A link to one item, given directly or by the item's name.</summary>
    public class BarItemLink : BarItemLinkBase
    {
        private BarItem _item;

        public BarItemLink()
        {
        }

        public BarItemLink(BarItem item)
        {
            _item = item;
        }

        /// <summary>Name of the item to show, looked up in the link's name scope when Item is read.</summary>
        public string BarItemName { get; set; }

        public override BarItem Item
        {
            get
            {
                if (_item == null && !string.IsNullOrEmpty(BarItemName))
                {
                    _item = FindName(BarItemName) as BarItem;
                }
                return _item;
            }
        }
    }

    /// <summary>A link to a BarStaticItem, usually named by BarItemName in markup.</summary>
    public class BarStaticItemLink : BarItemLink
    {
        public BarStaticItemLink()
        {
        }

        public BarStaticItemLink(BarStaticItem item)
            : base(item)
        {
        }
    }

    /// <summary>A line between the links before and after it.</summary>
    public class BarItemLinkSeparator : BarItemLinkBase
    {
    }

    /// <summary>The links of a bar or submenu. Adding an item adds a new link to it.</summary>
    public class BarItemLinkCollection : ObservableCollection<BarItemLinkBase>
    {
        public BarItemLink Add(BarItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            BarItemLink link = item.CreateLink();
            Add(link);
            return link;
        }
    }

    /// <summary>A list of bar items.</summary>
    public class BarItemCollection : ObservableCollection<BarItem>
    {
    }
}

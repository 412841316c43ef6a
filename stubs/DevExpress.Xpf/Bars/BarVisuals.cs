// Helper for the stand-ins of DevExpress.Xpf.Bars (not a DevExpress type): turns bar items and
// links into WPF menu entries and toolbar buttons bound to the item, whose clicks raise the item's
// ItemClick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Bars
{
    internal static class BarVisuals
    {
        private static readonly BooleanToVisibilityConverter VisibilityConverter = new BooleanToVisibilityConverter();

        /// <summary>A menu entry for a link: a Separator for a separator link, else the item's entry.</summary>
        public static Control CreateMenuEntry(BarItemLinkBase link)
        {
            if (link is BarItemLinkSeparator || link?.Item == null)
            {
                return new Separator();
            }
            return CreateMenuEntry(link.Item, link as BarItemLink);
        }

        /// <summary>
        /// A MenuItem showing the item: its caption, glyph, enabled state and visibility follow
        /// the item. A submenu lists its links and follows changes to them.
        /// </summary>
        public static MenuItem CreateMenuEntry(BarItem item, BarItemLink link)
        {
            var menuItem = new MenuItem();
            BindCommon(menuItem, item);
            menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding(nameof(BarItem.Content)) { Source = item });

            switch (item)
            {
                case BarSubItem subItem:
                    FillFromLinks(menuItem.Items, subItem.ItemLinks, CreateMenuEntry);
                    break;
                case BarCheckItem checkItem:
                    menuItem.IsCheckable = false;
                    menuItem.SetBinding(MenuItem.IsCheckedProperty, new Binding(nameof(BarCheckItem.IsChecked)) { Source = checkItem, Mode = BindingMode.OneWay });
                    menuItem.Click += (sender, args) => checkItem.PerformClick(link);
                    break;
                case BarStaticItem _:
                    menuItem.StaysOpenOnClick = true;
                    break;
                case BarEditItem editItem:
                    menuItem.Header = CreateEditPanel(editItem);
                    menuItem.StaysOpenOnClick = true;
                    break;
                default:
                    menuItem.Click += (sender, args) =>
                    {
                        // A click on a child entry bubbles up through its submenu entries.
                        if (ReferenceEquals(args.OriginalSource, menuItem))
                        {
                            item.PerformClick(link);
                        }
                    };
                    break;
            }
            return menuItem;
        }

        /// <summary>A toolbar element for a link: a Button, a text, an editor or a drop-down menu.</summary>
        public static FrameworkElement CreateToolBarEntry(BarItemLinkBase link)
        {
            if (link is BarItemLinkSeparator || link?.Item == null)
            {
                return new Separator();
            }
            return CreateToolBarEntry(link.Item, link as BarItemLink);
        }

        public static FrameworkElement CreateToolBarEntry(BarItem item, BarItemLink link)
        {
            FrameworkElement element;
            switch (item)
            {
                case BarSubItem _:
                    var menu = new Menu();
                    menu.Items.Add(CreateMenuEntry(item, link));
                    element = menu;
                    break;
                case BarStaticItem _:
                    var text = new ContentControl { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 4, 0) };
                    text.SetBinding(ContentControl.ContentProperty, new Binding(nameof(BarItem.Content)) { Source = item });
                    element = text;
                    break;
                case BarEditItem editItem:
                    element = CreateEditPanel(editItem);
                    break;
                case BarCheckItem checkItem:
                    var toggle = new System.Windows.Controls.Primitives.ToggleButton();
                    toggle.SetBinding(ContentControl.ContentProperty, new Binding(nameof(BarItem.Content)) { Source = item });
                    toggle.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding(nameof(BarCheckItem.IsChecked)) { Source = checkItem, Mode = BindingMode.OneWay });
                    toggle.Click += (sender, args) => checkItem.PerformClick(link);
                    element = toggle;
                    break;
                default:
                    var button = new Button();
                    button.SetBinding(ContentControl.ContentProperty, new Binding(nameof(BarItem.Content)) { Source = item });
                    button.Click += (sender, args) => item.PerformClick(link);
                    element = button;
                    break;
            }
            BindCommon(element, item);
            return element;
        }

        /// <summary>
        /// Fills target with one element per link now, and keeps it in step as links are added,
        /// removed or replaced.
        /// </summary>
        public static void FillFromLinks(IList target, BarItemLinkCollection links, Func<BarItemLinkBase, FrameworkElement> create)
        {
            void Rebuild()
            {
                target.Clear();
                foreach (BarItemLinkBase link in links)
                {
                    target.Add(create(link));
                }
            }

            Rebuild();
            links.CollectionChanged += (sender, args) => Rebuild();
        }

        /// <summary>Same as FillFromLinks, for a list of items shown directly.</summary>
        public static void FillFromItems(IList target, IEnumerable<BarItem> items, INotifyCollectionChanged changes, Func<BarItem, FrameworkElement> create)
        {
            void Rebuild()
            {
                target.Clear();
                foreach (BarItem item in items)
                {
                    target.Add(create(item));
                }
            }

            Rebuild();
            changes.CollectionChanged += (sender, args) => Rebuild();
        }

        private static void BindCommon(FrameworkElement element, BarItem item)
        {
            element.SetBinding(UIElement.IsEnabledProperty, new Binding(nameof(BarItem.IsEnabled)) { Source = item, Mode = BindingMode.OneWay });
            element.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(BarItem.IsVisible)) { Source = item, Converter = VisibilityConverter });
            element.SetBinding(FrameworkElement.ToolTipProperty, new Binding(nameof(BarItem.Hint)) { Source = item });
            if (element is MenuItem menuItem)
            {
                var image = new Image { Width = 16, Height = 16 };
                image.SetBinding(Image.SourceProperty, new Binding(nameof(BarItem.Glyph)) { Source = item });
                menuItem.Icon = image;
            }
        }

        /// <summary>The caption and the editor of an edit item, side by side.</summary>
        private static FrameworkElement CreateEditPanel(BarEditItem item)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            var caption = new ContentControl { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 0, 4, 0) };
            caption.SetBinding(ContentControl.ContentProperty, new Binding(nameof(BarItem.Content)) { Source = item });
            panel.Children.Add(caption);

            FrameworkElement editor = item.EditSettings != null
                ? item.EditSettings.CreateEditor(item, BarEditItem.EditValueProperty)
                : CreateDefaultEditor(item);
            if (!double.IsNaN(item.EditWidth))
            {
                editor.Width = item.EditWidth;
            }
            panel.Children.Add(editor);
            return panel;
        }

        private static FrameworkElement CreateDefaultEditor(BarEditItem item)
        {
            var textBox = new TextBox { MinWidth = 60 };
            textBox.SetBinding(TextBox.TextProperty, new Binding(nameof(BarEditItem.EditValue)) { Source = item, Mode = BindingMode.TwoWay });
            return textBox;
        }
    }
}

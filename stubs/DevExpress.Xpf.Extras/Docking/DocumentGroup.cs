// Stands in for DevExpress.Xpf.Docking.DocumentGroup: a tab host of DocumentPanels; each panel's
// tab shows its caption and, when the panel asks for one, a close button.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Docking
{
    public class DocumentGroup : TabControl
    {
        /// <summary>Panels are wrapped in tabs, so they are never their own container.</summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TabItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is TabItem tab && item is DocumentPanel panel)
            {
                tab.Header = CreateTabHeader(panel);
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            LayoutItems.TrackOwner(this, e);
        }

        UIElement CreateTabHeader(DocumentPanel panel)
        {
            var header = new StackPanel { Orientation = Orientation.Horizontal };

            var caption = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            caption.SetBinding(TextBlock.TextProperty, new Binding(nameof(DocumentPanel.Caption)) { Source = panel });
            header.Children.Add(caption);

            var close = new Button
            {
                Content = "\u00D7",
                Margin = new Thickness(6, 0, 0, 0),
                Padding = new Thickness(3, 0, 3, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            close.SetBinding(VisibilityProperty, new Binding(nameof(DocumentPanel.ShowCloseButton))
            {
                Source = panel,
                Converter = new BooleanToVisibilityConverter()
            });
            close.Click += (sender, e) =>
            {
                var manager = DockLayoutManager.FindManager(this);
                if (manager != null)
                {
                    manager.DockController.Close(panel);
                }
                else
                {
                    Items.Remove(panel);
                }
            };
            header.Children.Add(close);
            return header;
        }
    }
}

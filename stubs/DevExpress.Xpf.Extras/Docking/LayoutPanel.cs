// Stands in for DevExpress.Xpf.Docking.LayoutPanel: a docked panel shown as a caption bar above
// its content.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Docking
{
    public class LayoutPanel : BaseLayoutItem
    {
        public LayoutPanel()
        {
            Template = CreateTemplate();
        }

        /// <summary>A caption bar docked at the top and the content below it.</summary>
        static ControlTemplate CreateTemplate()
        {
            var dock = new FrameworkElementFactory(typeof(DockPanel));

            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(DockPanel.DockProperty, Dock.Top);
            border.SetValue(Border.BackgroundProperty, SystemColors.ControlBrush);
            border.SetValue(Border.PaddingProperty, new Thickness(4, 2, 4, 2));
            var caption = new FrameworkElementFactory(typeof(ContentPresenter));
            caption.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            border.AppendChild(caption);
            dock.AppendChild(border);

            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentSourceProperty, "Content");
            dock.AppendChild(content);

            return new ControlTemplate(typeof(LayoutPanel)) { VisualTree = dock };
        }
    }
}

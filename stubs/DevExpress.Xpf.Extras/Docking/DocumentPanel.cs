// Stands in for DevExpress.Xpf.Docking.DocumentPanel: a document shown as one tab of a
// DocumentGroup; its content scrolls as its scroll bar settings say.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class DocumentPanel : LayoutPanel
    {
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register(nameof(ShowCloseButton), typeof(bool), typeof(DocumentPanel), new PropertyMetadata(true));

        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            DependencyProperty.Register(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(DocumentPanel),
                new PropertyMetadata(ScrollBarVisibility.Disabled));

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            DependencyProperty.Register(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(DocumentPanel),
                new PropertyMetadata(ScrollBarVisibility.Disabled));

        /// <summary>The size the panel takes when shown as a floating MDI child.</summary>
        public static readonly DependencyProperty MDISizeProperty =
            DependencyProperty.RegisterAttached("MDISize", typeof(Size), typeof(DocumentPanel), new PropertyMetadata(Size.Empty));

        public DocumentPanel()
        {
            Template = CreateTemplate();
        }

        /// <summary>Whether the panel's tab offers a button that closes it.</summary>
        public bool ShowCloseButton
        {
            get { return (bool)GetValue(ShowCloseButtonProperty); }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        public static void SetMDISize(DependencyObject element, Size value)
        {
            element.SetValue(MDISizeProperty, value);
        }

        public static Size GetMDISize(DependencyObject element)
        {
            return (Size)element.GetValue(MDISizeProperty);
        }

        /// <summary>The caption lives on the tab, so the panel itself shows only its content in a
        /// scroll viewer.</summary>
        static ControlTemplate CreateTemplate()
        {
            var scroll = new FrameworkElementFactory(typeof(ScrollViewer));
            scroll.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty,
                new TemplateBindingExtension(HorizontalScrollBarVisibilityProperty));
            scroll.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty,
                new TemplateBindingExtension(VerticalScrollBarVisibilityProperty));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(ContentPresenter.ContentSourceProperty, "Content");
            scroll.AppendChild(content);
            return new ControlTemplate(typeof(DocumentPanel)) { VisualTree = scroll };
        }
    }
}

// Stands in for DevExpress.Xpf.Printing.DocumentPreviewControl: the print preview control. It
// holds its document source and settings and shows nothing.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Printing
{
    public class DocumentPreviewControl : Control
    {
        public static readonly DependencyProperty DocumentSourceProperty =
            DependencyProperty.Register(nameof(DocumentSource), typeof(object), typeof(DocumentPreviewControl));

        public static readonly DependencyProperty IsSaveDocumentBarItemVisibleProperty =
            DependencyProperty.Register(nameof(IsSaveDocumentBarItemVisible), typeof(bool), typeof(DocumentPreviewControl), new PropertyMetadata(true));

        /// <summary>The link (or other source) whose document is previewed.</summary>
        public object DocumentSource
        {
            get { return GetValue(DocumentSourceProperty); }
            set { SetValue(DocumentSourceProperty, value); }
        }

        public bool IsSaveDocumentBarItemVisible
        {
            get { return (bool)GetValue(IsSaveDocumentBarItemVisibleProperty); }
            set { SetValue(IsSaveDocumentBarItemVisibleProperty, value); }
        }
    }
}

/*
 * A DevExpress text editor that shows the plain text of HTML assigned to Html: each change, and
 * each template application, runs the markup through HtmlTextExtractor and writes the result to
 * Text.
 */
using System.Windows;
using DevExpress.Xpf.Editors;


namespace PortfolioManager.UI.PrintableControl
{
    public sealed class HtmlTextEditControl : TextEdit
    {
        public static DependencyProperty HtmlProperty =
            DependencyProperty.Register(
                nameof(Html),
                typeof(string),
                typeof(HtmlTextEditControl),
                new UIPropertyMetadata(string.Empty, OnHtmlChanged));

        public string Html
        {
            get => (string)GetValue(HtmlProperty);
            set => SetValue(HtmlProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Applies the current Html again after the template is applied, so Text matches it
            // even when Html was set earlier.
            ResolveHtmlToControl(Html);
        }

        private void ResolveHtmlToControl(string html)
        {
            Text = HtmlTextExtractor.ExtractText(html);
        }

        private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = (HtmlTextEditControl)d;
            var html = (string)e.NewValue;
            uc.ResolveHtmlToControl(html);
        }
    }
}

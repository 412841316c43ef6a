/*
 * Shows an exception and its inner exceptions in a window, with a tree on the left and a formatted
 * detail pane on the right. Populate builds one tree node for the message trace and one per
 * exception level, each holding its prepared Inline list in Tag. ShowSelected turns the selected
 * node's list into a FlowDocument. Copy joins the top-level lists into RTF and plain text for the
 * clipboard. Two more partial window classes in the same namespace wire their XAML and adapt
 * IView.
 */
namespace Views {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Documents;
    using System.Windows.Markup;


    [ViewName("ExceptionViewer")]
    public sealed partial class ExceptionViewer : ObservableWindowBase {
        /// <summary>
        /// Kept only so the report dialog can build an ErrorReport from the same exception later.
        /// </summary>
        private readonly Exception exception;

        /// <summary>
        /// Captured from the tree's font after InitializeComponent, so every derived size follows
        /// the XAML font.
        /// </summary>
        private readonly double baseFontSize;
        private readonly double labelFontSize;
        private readonly double headerFontSize;

        /// <summary>
        /// Owner is optional; with one the window centres on it, without one it centres on the
        /// screen.
        /// </summary>
        public ExceptionViewer(string message, Exception exception, Window owner = null) {
            this.exception = exception;
            if ((owner != null)) {
                this.Owner = owner;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            this.InitializeComponent();
            // Font sizes can only be read here, after InitializeComponent has created
            // ExceptionTree. With a 12 pt tree font, labels become 13.2 and headers 14.4.
            this.baseFontSize = this.ExceptionTree.FontSize;
            this.labelFontSize = (this.baseFontSize * 1.1);
            this.headerFontSize = (this.baseFontSize * 1.2);
            this.Populate(exception, message);
        }

        private void Populate(Exception exception, string message) {
            System.Collections.Generic.List<Inline> inlines = new System.Collections.Generic.List<Inline>();
            // The item's Tag holds this same list object, so lines added to it below still show up
            // in the root node.
            TreeViewItem rootItem = CreateTreeItem(("Message" + "Trace"), inlines);
            rootItem.IsSelected = true;
            this.ExceptionTree.Items.Add(rootItem);
            if (!(string.IsNullOrWhiteSpace(message))) {
                System.Windows.Documents.Italic italic = new System.Windows.Documents.Italic(new System.Windows.Documents.Run(message));
                italic.FontSize = this.baseFontSize;
                inlines.Add(italic);
            }

            ExceptionDetails details = new ExceptionDetails(exception);
            int level = 0;
            // Walks the inner-exception chain, with details and exception moved forward together
            // so that each level's message matches its detail node. Two line breaks separate
            // messages after the first, giving a blank line between levels.
            while ((details != null)) {
                if ((level > 0)) {
                    AddLineBreak(inlines);
                    AddLineBreak(inlines);
                }

                this.AddText(inlines, exception.Message);
                this.AddExceptionNode(details);
                details = details.GetInner();
                exception = exception.InnerException;
                level = (level + 1);
            }
        }

        /// <summary>
        /// Puts a blank line before the property, which is how entries are spaced inside an
        /// exception's combined node.
        /// </summary>
        private void AddSeparatedProperty(System.Collections.Generic.IList<Inline> inlines, string name, object value) {
            AddLineBreak(inlines);
            AddLineBreak(inlines);
            this.AddProperty(inlines, name, value);
        }

        private void AddProperty(System.Collections.Generic.IList<Inline> inlines, string name, object value) {
            Inline label = this.CreateLabel((name + ":"));
            inlines.Add(label);
            AddLineBreak(inlines);
            // A null value is shown as a visible placeholder so an empty entry can be told apart
            // from an empty string.
            string text = ((value == null) ? (("<" + "null") + ">") : value.ToString());
            this.AddText(inlines, text);
        }

        /// <summary>
        /// Each text line becomes its own Run, with LineBreaks between them. Split always returns
        /// at least one element, so First never fails. For "a\r\nb" on Windows this adds Run "a",
        /// LineBreak, Run "b". An empty string gives one empty Run.
        /// </summary>
        private void AddText(System.Collections.Generic.IList<Inline> inlines, string text) {
            System.Collections.Generic.IEnumerable<string> lines = text.Split(new string[] {
                        System.Environment.NewLine}, System.StringSplitOptions.None);
            string firstLine = lines.First();
            inlines.Add(new System.Windows.Documents.Run(firstLine));

            foreach (string line in lines.Skip(1)) {
                AddLineBreak(inlines);
                inlines.Add(new System.Windows.Documents.Run(line));
            }
        }

        private void AddExceptionNode(ExceptionDetails details) {
            System.Collections.Generic.List<Inline> inlines = new System.Collections.Generic.List<Inline>();
            // Each exception gets a top-level node whose list has the type name as a header
            // followed by every entry. Each entry also gets its own child node that holds only
            // that property.
            TreeViewItem item = CreateTreeItem(details.GetExceptionTypeName(), inlines);

            this.ExceptionTree.Items.Add(item);

            System.Collections.Generic.List<Inline> entryInlines;
            Inline header = this.CreateHeader(details.GetExceptionTypeName());
            inlines.Add(header);

            foreach (NameValuePair entry in details.GetEntries()) {
                this.AddSeparatedProperty(inlines, entry.Name, entry.Value);
                entryInlines = new System.Collections.Generic.List<Inline>();
                TreeViewItem entryItem = CreateTreeItem(entry.Name, entryInlines);

                item.Items.Add(entryItem);
                this.AddProperty(entryInlines, entry.Name, entry.Value);
            }
        }

        private static void AddLineBreak(System.Collections.Generic.IList<Inline> inlines) {
            System.Windows.Documents.LineBreak lineBreak = new System.Windows.Documents.LineBreak();
            inlines.Add(lineBreak);
        }

        /// <summary>
        /// The Inline list is kept in Tag. ShowSelected and OnCopyClick cast it back to
        /// List&lt;Inline&gt;, so callers must pass a List.
        /// </summary>
        private static TreeViewItem CreateTreeItem(string header, System.Collections.Generic.IReadOnlyList<Inline> inlines) {
            TreeViewItem item = new TreeViewItem();
            item.Header = header;
            item.Tag = inlines;

            return item;
        }

        private Inline CreateLabel(string text) {
            System.Windows.Documents.Bold bold = new System.Windows.Documents.Bold(new System.Windows.Documents.Run(text));
            bold.FontSize = this.labelFontSize;

            return bold;
        }

        private Inline CreateHeader(string text) {
            System.Windows.Documents.Bold bold = new System.Windows.Documents.Bold(new System.Windows.Documents.Run(text));
            bold.FontSize = this.headerFontSize;

            return bold;
        }

        private void ShowSelected() {
            if ((this.ExceptionTree.SelectedItem != null)) {
                // Builds a new document on every call, because a FlowDocument is rebuilt from the
                // stored Inline objects rather than reused.
                System.Collections.Generic.List<Inline> inlines = ((System.Collections.Generic.List<Inline>)(((TreeViewItem)(this.ExceptionTree.SelectedItem)).Tag));
                FlowDocument document = new FlowDocument();
                document.FontSize = this.baseFontSize;
                document.FontFamily = this.ExceptionTree.FontFamily;
                document.TextAlignment = TextAlignment.Left;
                document.Background = this.DetailViewer.Background;
                // Only an explicit false sets a page width; a null (indeterminate) check state
                // leaves the document free to wrap to the viewer. The 50-unit margin keeps the
                // longest line from touching the edge.
                if ((this.FitToWidthCheckBox.IsChecked == false)) {
                    document.PageWidth = (MeasureMaxWidth(inlines) + 50);
                }

                Paragraph paragraph = new Paragraph();
                paragraph.Inlines.AddRange(inlines);
                document.Blocks.Add(paragraph);
                this.DetailViewer.Document = document;
            }
        }

        /// <summary>
        /// Each Inline is measured alone with unlimited space, and the widest result is kept.
        /// Because AddText puts every text line in its own Run, this is the width of the longest
        /// line; LineBreaks add no width.
        /// </summary>
        private static double MeasureMaxWidth(System.Collections.Generic.IEnumerable<Inline> inlines) {
            double maxWidth = 0;
            TextBlock textBlock = new TextBlock();
            System.Windows.Size availableSize = new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity);
            foreach (Inline inline in inlines) {
                textBlock.Inlines.Clear();
                textBlock.Inlines.Add(inline);
                textBlock.Measure(availableSize);
                if (textBlock.DesiredSize.Width > maxWidth) {
                    maxWidth = textBlock.DesiredSize.Width;
                }
            }

            return maxWidth;
        }

        private void OnCloseClick(object sender, System.Windows.RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Checking and unchecking both redraw, so the page width is applied or removed right away.
        /// </summary>
        private void OnFitToWidthChecked(object sender, System.Windows.RoutedEventArgs e) {
            this.ShowSelected();
        }

        private void OnFitToWidthUnchecked(object sender, System.Windows.RoutedEventArgs e) {
            this.ShowSelected();
        }

        private void OnSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e) {
            this.ShowSelected();
        }

        private void OnCopyClick(object sender, System.Windows.RoutedEventArgs e) {
            System.Collections.Generic.List<Inline> inlines = new System.Collections.Generic.List<Inline>();
            FlowDocument document = new FlowDocument();
            document.FontSize = this.baseFontSize;
            document.FontFamily = this.ExceptionTree.FontFamily;
            document.TextAlignment = TextAlignment.Left;

            // Only top-level nodes are visited, meaning the message trace and one per exception.
            // Per-entry child nodes sit inside their parents and are left out, since their content
            // is already in the parent's list. A dashed line is put between nodes, but not before
            // the first one.
            foreach (TreeViewItem item in this.ExceptionTree.Items) {
                if (inlines.Any()) {
                    inlines.Add(new System.Windows.Documents.LineBreak());
                    inlines.Add(new System.Windows.Documents.Run(("-" + "---")));
                    inlines.Add(new System.Windows.Documents.LineBreak());
                }

                inlines.AddRange(((System.Collections.Generic.List<Inline>)(item.Tag)));
            }

            Paragraph paragraph = new Paragraph();
            paragraph.Inlines.AddRange(inlines);
            document.Blocks.Add(paragraph);
            TextRange range = new TextRange(document.ContentStart, document.ContentEnd);
            var data = new DataObject();

            // The RTF is saved as bytes and then decoded as UTF-8 into a string, because the
            // clipboard data is set as text.
            using (var stream = new MemoryStream()) {
                range.Save(stream, DataFormats.Rtf);
                data.SetData(DataFormats.Rtf, System.Text.Encoding.UTF8.GetString(stream.ToArray()));
            }

            // Plain text is also offered, so apps that cannot read RTF can still paste.
            data.SetData(DataFormats.StringFormat, range.Text);
            System.Windows.Clipboard.SetDataObject(data);
            // Rebuilds the detail pane because the same Inline objects were just placed into the
            // copy document.
            this.ShowSelected();
        }

        private void OnReportClick(object sender, System.Windows.RoutedEventArgs e) {
            ErrorReport report = new ErrorReport(this.exception);
            CrashReportWindow dialog = new CrashReportWindow(report, this);
            // The screenshot tab is turned off for reports opened from this window, and the dialog
            // is shown modally with this window as its owner.
            dialog.GetPresenter().IsScreenshotTabEnabled = false;
            dialog.ShowDialog();
        }
    }
}

namespace Views {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;

    public abstract partial class BaseDecorationWindow : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IView {
        /// <summary>
        /// Loads the XAML for the decoration window; derived classes rely on this base constructor
        /// to do so.
        /// </summary>
        protected BaseDecorationWindow() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Exposes the window's own Dispatcher through IView, so callers can marshal work onto this
        /// window's UI thread.
        /// </summary>
        Dispatcher IView.Dispatcher {
            get {
                return this.Dispatcher;
            }
        }

        /// <summary>
        /// Refreshing this view through IView closes the window rather than redrawing it.
        /// </summary>
        void IView.Refresh() {
            this.Close();
        }
    }

    public sealed partial class ExceptionDialogHost : ObservableViewBase {
        /// <summary>
        /// Only loads the XAML; this host has no other logic of its own.
        /// </summary>
        public ExceptionDialogHost() {
            this.InitializeComponent();
        }
    }
}

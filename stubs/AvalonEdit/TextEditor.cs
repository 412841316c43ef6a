// Stands in for ICSharpCode.AvalonEdit.TextEditor: a multi-line code editor. The stand-in is a
// TextBox (Text works as on any text box) that also keeps its text in a TextDocument.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : TextBox
    {
        readonly TextDocument _document = new TextDocument();

        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            TextWrapping = TextWrapping.NoWrap;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            FontFamily = new FontFamily("Consolas, Courier New, monospace");
        }

        /// <summary>The editor's text as a document (offsets and lines); it follows Text.</summary>
        public TextDocument Document => _document;

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            _document.Text = Text;
            base.OnTextChanged(e);
        }
    }
}

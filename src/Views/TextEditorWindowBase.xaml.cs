/*
 * Abstract editor dialog whose display name is the current text of its editor. A refresh request
 * through IView closes the window instead of redrawing it.
 */
using System.Windows.Threading;

namespace Views
{
    public abstract partial class TextEditorWindowBase : TradingDialogs, INamedItem, IReferenceDataListener, IView
    {
        protected TextEditorWindowBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The result changes as the text is edited, so callers see the current content.
        /// </summary>
        public string GetDisplayName()
        {
            return editor.Text;
        }

        Dispatcher IView.Dispatcher
        {
            get { return Dispatcher; }
        }

        void IView.Refresh()
        {
            Close();
        }
    }
}

// Stands in for DevExpress.Xpf.Printing.LinkBase: a printable source whose document is built by
// CreateDocument and shown by ShowPrintPreviewDialog. The stand-in builds no pages; its preview
// window shows nothing.
using System;
using System.Windows;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Printing
{
    public abstract class LinkBase : IDisposable
    {
        protected LinkBase()
        {
            PrintingSystem = new PrintingSystemBase();
        }

        /// <summary>The printing settings of the document (its watermark among them).</summary>
        public PrintingSystemBase PrintingSystem { get; private set; }

        /// <summary>True once CreateDocument has run.</summary>
        public bool IsDocumentCreated { get; private set; }

        /// <summary>Builds the document; the argument asks for pages built in the background and
        /// changes nothing here.</summary>
        public void CreateDocument(bool buildPagesInBackground)
        {
            CreateDocumentCore();
            IsDocumentCreated = true;
        }

        protected virtual void CreateDocumentCore()
        {
        }

        /// <summary>Shows a modal preview window owned by the given window.</summary>
        public bool? ShowPrintPreviewDialog(Window owner)
        {
            if (!IsDocumentCreated)
            {
                CreateDocument(false);
            }
            var window = new Window
            {
                Owner = owner,
                Content = new DocumentPreviewControl { DocumentSource = this },
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Width = 800,
                Height = 600
            };
            return window.ShowDialog();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

/*
 * DevExpress window that previews a printing link. The constructor stores the link and the
 * watermark flag, then loads the XAML; during loading, Connect assigns the DocumentPreview control
 * for connection id 1. It then sets the window as its own data context, so the markup can read
 * IsWatermarkBarItemEnabled. Finally it points the preview at the link and builds the link's
 * document.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;

namespace Views
{
    /// <summary>
    /// Document Print PreviewWindow
    /// </summary>
    public sealed class DocumentPreviewWindow : DXWindow, IComponentConnector
    {
        private readonly LinkBase documentLink;
        private readonly bool isWatermarkBarItemEnabled;

        internal DocumentPreviewControl DocumentPreview;
        private bool contentLoaded;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isWatermarkBarItemEnabled">Print DocumentWatermark Option</param>
        /// <param name="documentLink">DocumentLink which should be previewed</param>
        public DocumentPreviewWindow(bool isWatermarkBarItemEnabled, LinkBase documentLink)
        {
            this.documentLink = documentLink;
            this.isWatermarkBarItemEnabled = isWatermarkBarItemEnabled;
            // Must run before DocumentPreview is used, because that field stays null until Connect
            // assigns it during loading.
            InitializeComponent();
            // Binding to the window itself lets expressions in the markup reach
            // IsWatermarkBarItemEnabled.
            DataContext = this;
            DocumentPreview.DocumentSource = this.documentLink;
            // The document is built only after the preview control is attached to the link as its
            // source.
            this.documentLink.CreateDocument(true);
        }

        #endregion

        public bool IsWatermarkBarItemEnabled
        {
            get
            {
                return isWatermarkBarItemEnabled;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")
        ]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            var resourceLocater =
                new Uri(ResourceStrings.Lookup(-467597806), UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"),
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Id 1 is the preview control; any other id only marks the content loaded.
            if (connectionId == 1)
            {
                DocumentPreview = (DocumentPreviewControl) target;
            }
            else
            {
                contentLoaded = true;
            }
        }
    }
}

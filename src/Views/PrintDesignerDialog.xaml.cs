/*
 * Window that shows a print preview of futures margin trades. The public constructor wraps one
 * trade in a one-element list with an empty subject and passes it to the private constructor. That
 * constructor builds the preview, loads the markup and binds the window to itself. It then shows
 * the preview, exports to a file only in read-only mode, and finally creates the document.
 */
namespace Views {
    using DevExpress.Xpf.Core;
    using System.Collections.Generic;

    public sealed partial class FuturesMarginTradeClosePreviewWindow: DXWindow {
        private readonly PrintPreview<FuturesMarginTrade> printPreview;
        private readonly bool isReadOnly;

        /// <summary>
        /// Preview of one trade, titled with the given text and no subtitle.
        /// </summary>
        public FuturesMarginTradeClosePreviewWindow(bool isReadOnly, string title, FuturesMarginTrade trade) : this(isReadOnly, title, string.Empty, new[] { trade }) {
        }

        private FuturesMarginTradeClosePreviewWindow(bool isReadOnly, string title, string subject, IReadOnlyList<FuturesMarginTrade> trades) {
            this.printPreview = new PrintPreview<FuturesMarginTrade>(title, subject, trades);
            this.isReadOnly = isReadOnly;
            this.InitializeComponent();
            // Bindings in the markup then resolve against this window, for example
            // IsWatermarkBarItemEnabled.
            this.DataContext = this;
            // PreviewControl and Resources come from InitializeComponent, so this call must follow
            // it.
            this.printPreview.ShowPreview(this.PreviewControl, this.Resources, ResourceStrings.Lookup(-467566840), ResourceStrings.Lookup(-467566843), ResourceStrings.Lookup(-467566806));
            if(isReadOnly) {
                this.printPreview.ExportToFile(ResourceStrings.Lookup(-467566868));
            }
            this.printPreview.CreateDocument2();
        }

		/// <summary>
		/// The watermark item is enabled only when the preview is editable.
		/// </summary>
		public bool IsWatermarkBarItemEnabled => !this.isReadOnly;
	}
}

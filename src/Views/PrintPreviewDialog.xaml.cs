/*
 * Print-preview window for futures margin trades. A single trade is wrapped in a one-element list
 * with no subtitle. The preview is shown in PreviewControl, exported to a file when read-only, and
 * then its document is created.
 */
namespace Views {
	using DevExpress.Xpf.Core;
	using System.Collections.Generic;

	public sealed partial class PrintPreviewWindow: DXWindow {
		private readonly PrintPreview<FuturesMarginTrade> printPreview;
		private readonly bool isReadOnly;

		/// <summary>
		/// Preview of one trade, titled with the given text and no subtitle.
		/// </summary>
		public PrintPreviewWindow(bool isReadOnly, string title, FuturesMarginTrade trade) : this(isReadOnly, title, string.Empty, new[] { trade }) {
		}

		private PrintPreviewWindow(bool isReadOnly, string title, string subject, IReadOnlyList<FuturesMarginTrade> trades) {
			this.printPreview = new PrintPreview<FuturesMarginTrade>(title, subject, trades);
			this.isReadOnly = isReadOnly;
			this.InitializeComponent();
			// Making the window its own DataContext lets the markup bind to
			// IsWatermarkBarItemEnabled.
			this.DataContext = this;
			// Must run after InitializeComponent, which fills PreviewControl and Resources.
			this.printPreview.ShowPreview(this.PreviewControl, this.Resources, ResourceStrings.Lookup(-467566840), ResourceStrings.Lookup(-467566843), ResourceStrings.Lookup(-467566806));
			if(isReadOnly) {
				this.printPreview.ExportToFile(ResourceStrings.Lookup(-467566868));
			}
			this.printPreview.CreateDocument2();
		}

		/// <summary>
		/// This value is false for read-only previews.
		/// </summary>
		public bool IsWatermarkBarItemEnabled => !this.isReadOnly;
	}
}

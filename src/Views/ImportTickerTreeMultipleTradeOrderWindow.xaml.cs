/*
 * Window that shows a watermarked print preview of share margin trades. The public constructor
 * wraps one trade in a one-element array and forwards to the private one. The private constructor
 * builds a PrintPreview model, loads the XAML, sets the window as data context and hands the
 * preview control and resource keys to the model. It then calls ExportToFile only in print-preview
 * mode and finishes with CreateDocument2.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;

namespace Views
{
    /// <summary>
    /// Interaction logic for ImportTickerTreeMultipleTradeOrderWindow.xaml
    /// </summary>
    public sealed partial class ShareMarginTradeClosePreviewWindow : DXWindow
    {
        private readonly PrintPreview<ShareMarginTrade> _pageViewModel;

        // Properties.
        public bool IsWatermarkBarItemEnabled { get; }

        #region Constructor.
        /// <summary>
        /// Preview of one trade, titled with the given text and no subtitle.
        /// </summary>
        public ShareMarginTradeClosePreviewWindow(bool isReadOnly, string title, ShareMarginTrade trade)
            : this(isReadOnly, title, string.Empty, new[] { trade })
        {
        }

        private ShareMarginTradeClosePreviewWindow(
            bool isPrintPreview,
            string watermarkText,
            string watermarkFontFamilyName,
            IReadOnlyList<ShareMarginTrade> importTickerTreeSingleTradeOrders)
        {
            _pageViewModel = new PrintPreview<ShareMarginTrade>(
                watermarkText, watermarkFontFamilyName, importTickerTreeSingleTradeOrders);
            // The bar item is enabled only when isPrintPreview is false; with the public
            // constructor this follows the isReadOnly argument.
            IsWatermarkBarItemEnabled = !isPrintPreview;

            InitializeComponent();

            // Needed to activate bindings for watermark.
            DataContext = this;

            // The three strings are resource key names the model looks up in this window's
            // Resources.
            _pageViewModel.ShowPreview(
                DocumentPreview,
                Resources,
                "WatermarkText",
                "WatermarkFontFamilyName",
                "WatermarkForeground"
            );

            if (isPrintPreview)
            {
                _pageViewModel.ExportToFile(
                    nameof(DocumentPreviewControl.IsSaveDocumentBarItemVisible));
            }

            // This runs last, after the model has the preview control, the resources and the
            // export setting.
            _pageViewModel.CreateDocument2();
        }
        #endregion        
    }
}

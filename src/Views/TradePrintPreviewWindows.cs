using System.Collections.Generic;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using PortfolioManager.BusinessModel;

namespace Views
{
    /// <summary>
    /// Print preview of trades built in code, the same way PrintPreviewWindow and the
    /// DocumentPreviewWindow classes build theirs: read-only windows export at once and keep the
    /// watermark option disabled.
    /// </summary>
    public abstract class TradePrintPreviewWindowBase<TTrade> : DXWindow
    {
        private readonly PrintPreview<TTrade> printPreview;
        private readonly bool isReadOnly;

        protected TradePrintPreviewWindowBase(bool isReadOnly, string title, IReadOnlyList<TTrade> trades)
        {
            this.printPreview = new PrintPreview<TTrade>(title, string.Empty, trades);
            this.isReadOnly = isReadOnly;
            var previewControl = new DocumentPreviewControl();
            this.Content = previewControl;
            this.DataContext = this;
            this.printPreview.ShowPreview(previewControl, this.Resources, ResourceStrings.Lookup(-467566840), ResourceStrings.Lookup(-467566843), ResourceStrings.Lookup(-467566806));
            if (isReadOnly)
            {
                this.printPreview.ExportToFile(ResourceStrings.Lookup(-467566868));
            }
            this.printPreview.CreateDocument2();
        }

        public bool IsWatermarkBarItemEnabled => !this.isReadOnly;
    }

    /// <summary>
    /// Print preview of an open share trade.
    /// </summary>
    public sealed class ShareTrade_Open_Window : TradePrintPreviewWindowBase<ShareTrade>
    {
        public ShareTrade_Open_Window(bool isReadOnly, string title, ShareTrade trade)
            : base(isReadOnly, title, new[] { trade })
        {
        }
    }

    /// <summary>
    /// Print preview of a sold share trade.
    /// </summary>
    public sealed class ShareTrade_Close_Window : TradePrintPreviewWindowBase<ShareTrade>
    {
        public ShareTrade_Close_Window(bool isReadOnly, string title, ShareTrade trade)
            : base(isReadOnly, title, new[] { trade })
        {
        }
    }

    /// <summary>
    /// Print preview of a closed forex margin trade.
    /// </summary>
    public sealed class ForexTrade_Close_Window : TradePrintPreviewWindowBase<ForexMarginTrade>
    {
        public ForexTrade_Close_Window(bool isReadOnly, string title, ForexMarginTrade trade)
            : base(isReadOnly, title, new[] { trade })
        {
        }
    }
}

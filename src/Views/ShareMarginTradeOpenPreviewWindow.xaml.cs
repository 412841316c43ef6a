namespace Views
{
    using System.Collections.Generic;

    /// <summary>
    /// A window that shows a print preview of share margin trades.
    /// </summary>
    public sealed partial class ShareMarginTradeOpenPreviewWindow : 
        DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// The print preview of the trades.
        /// </summary>
        private readonly PrintPreview<ShareMarginTrade> _observableObject;

        /// <summary>
        /// A value indicating whether to enable the selection of watermarking within
        /// the internal document viewer.
        /// </summary>
        private readonly bool _enableWatermarkEditing;

        /// <summary>
        /// Preview of one trade, titled with the given text and no subtitle.
        /// </summary>
        public ShareMarginTradeOpenPreviewWindow(bool isReadOnly, string title, ShareMarginTrade trade)
            : this(isReadOnly, title, string.Empty, new[] { trade })
        {
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="disableWatermarkAssignment">
        /// A value indicating whether to disable the assignment of a watermark on the
        /// printed document.
        /// </param>
        /// <param name="xamlTemplate">
        /// The first text handed to the print preview.
        /// </param>
        /// <param name="numericText">
        /// The second text handed to the print preview.
        /// </param>
        /// <param name="trades">
        /// The trades that are to be shown within the viewer.
        /// </param>
        private ShareMarginTradeOpenPreviewWindow( bool disableWatermarkAssignment,
                                        string xamlTemplate,
                                        string numericText,
                                        IReadOnlyList<ShareMarginTrade> trades )
        {
            this._observableObject = new PrintPreview<ShareMarginTrade>( xamlTemplate, numericText, trades );

            this._enableWatermarkEditing = !disableWatermarkAssignment;

            this.InitializeComponent();
            this.DataContext = this;

            this._observableObject.ShowPreview( this.DocumentPreviewControl,
                                                this.Resources,
                                                "BarCustomItemControlTemplateKey",
                                                "NumericTextKey",
                                                "CustomTemplateFunctionsKey" );

            if ( disableWatermarkAssignment )
            {
                this._observableObject.ExportToFile( "WatermarkBarItem" );
            }

            this._observableObject.CreateDocument2();
        }

        /// <summary>
        /// Gets a value indicating whether the custom watermark bar item should be enabled.
        /// </summary>
        public bool IsWatermarkBarItemEnabled
        {
            get
            {
                var result = this._enableWatermarkEditing;

                return result;
            }
        }
    }
}

namespace Views
{
    using System.ComponentModel;
    using System.Windows;
    using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

    /// <summary>
    /// The detail view of an imported open share margin trade.
    /// </summary>
    public sealed partial class ImportOpenShareMarginTradeControl : 
        ObservableViewBase, 
        PortfolioManager.UI.Window.ImportTransaction.Common.IFinalImportTradeBaseDetailViewControl,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Identifies the <c>ImportOpenShareMarginTrade</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty ImportOpenShareMarginTradeProperty =
            DependencyProperty.Register( "ImportOpenShareMarginTrade", typeof( ImportOpenShareMarginTrade ), typeof( ImportOpenShareMarginTradeControl ), new FrameworkPropertyMetadata( ObservableViewBase.OnTradeChanged ) );

        /// <summary>
        /// A reference to the linker to use for property changed events.
        /// </summary>
        private readonly PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks _propertyChangedLinker;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ImportOpenShareMarginTradeControl()
        {
            this.CurrencyState = new TradeViewModel();
            this.UserInterfaceState = new TradeStateHolder();
            this._propertyChangedLinker = new PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks( this.RaisePropertyChanged );
            ImportTradeViewBinder.BindTradeBaseView( _propertyChangedLinker, this );

            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes the property dependency tree as described by the given model
        /// object.
        /// </summary>
        /// <param name="model">
        /// A description for which property dependencies will be established for a
        /// given property.
        /// </param>
        public override void InitializePropertyDependencyTree( PropertyDependencyTree<string, string> model )
        {
            base.InitializePropertyDependencyTree( model );

            this.PropertyChangeDependsOn<ImportTradeBase, ImportOpenShareMarginTrade>( model,
                                                                                       () => this.ImportTradeBase,
                                                                                       () => this.ImportOpenShareMarginTrade );
        }

        /// <summary>
        /// Gets or sets the underlying import open share margin trade.
        /// </summary>
        public ImportOpenShareMarginTrade ImportOpenShareMarginTrade
        {
            get
            {
                var result = (ImportOpenShareMarginTrade)this.GetValue( ImportOpenShareMarginTradeProperty );

                return result;
            }
            set { this.SetValue( ImportOpenShareMarginTradeProperty, value ); }
        }

        /// <summary>
        /// Gets the underlying import trade instance.
        /// </summary>
        public ImportTradeBase ImportTradeBase
        {
            get
            {
                var result = this.ImportOpenShareMarginTrade;

                return result;
            }
        }

        /// <summary>
        /// Gets the currency state.
        /// </summary>
        public TradeViewModel CurrencyState { get; }

        /// <summary>
        /// Gets the user interface state.
        /// </summary>
        public TradeStateHolder UserInterfaceState { get; }
    }
}

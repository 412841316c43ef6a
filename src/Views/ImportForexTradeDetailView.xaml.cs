/*
 * Code-behind for a detail view that shows one imported open forex trade, held in a dependency
 * property. The view also exposes that same trade as ImportTradeBase, and its dependency tree
 * records that ImportTradeBase follows ImportOpenForexTrade, so a change to the trade can also be
 * announced under the base name. The constructor builds a PropertyChangedLinks that reports
 * through RaisePropertyChanged, hands it to the shared binder, and only then loads the XAML.
 */
using System.ComponentModel;
using System.Windows;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.UI.Window.ImportTransaction.Common;
using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;

namespace Views
{
    public sealed partial class ImportForexTradeDetailView :
        ObservableViewBase,
        IFinalImportTradeBaseDetailViewControl,
        INotifyPropertyChanged
    {
        private readonly PropertyChangedLinks propertyChangedLinks;

        public ImportForexTradeDetailView()
        {
            propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            // Binding happens before InitializeComponent, so the links already exist when the XAML
            // layout is loaded.
            ImportTradeViewBinder.BindTradeBaseView(propertyChangedLinks, this);
            InitializeComponent();
        }

        public static readonly DependencyProperty ImportOpenForexTradeProperty =
            DependencyProperty.Register("ImportOpenForexTrade",
                                        typeof(ImportOpenForexTrade),
                                        typeof(ImportForexTradeDetailView),
                                        new FrameworkPropertyMetadata(OnTradeChanged));


        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyChangeDependencyTree)
        {
            base.InitializePropertyDependencyTree(propertyChangeDependencyTree);

            this.PropertyChangeDependsOn(propertyChangeDependencyTree,
                () => ImportTradeBase,
                () => ImportOpenForexTrade);
        }

        public ImportOpenForexTrade ImportOpenForexTrade
        {
            get { return (ImportOpenForexTrade)GetValue(ImportOpenForexTradeProperty); }
            set { SetValue(ImportOpenForexTradeProperty, value); }
        }

        public ImportTradeBase ImportTradeBase
        {
            get { return ImportOpenForexTrade; }
        }

        /// <summary>
        /// Created once per view instance; neither property has a setter, so the objects are never
        /// replaced.
        /// </summary>
        public TradeViewModel CurrencyState { get; } =
            new TradeViewModel();
        public TradeStateHolder UserInterfaceState { get; } =
            new TradeStateHolder();
    }
}

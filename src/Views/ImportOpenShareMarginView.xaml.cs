/*
 * Code-behind for a view that edits one imported opening share margin trade. The constructor ties
 * a PropertyChangedLinks instance to RaisePropertyChanged and hands it, with the view, to
 * ImportTradeViewBinder before the XAML loads. The trade is held in a dependency property whose
 * change callback is the base class's OnTradeChanged. ImportTradeBase exposes that same object,
 * and the dependency tree makes its change notice follow the trade's. The lookup lists reuse
 * dependency properties owned by other controls, and each view creates its two state objects once.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.Util.PropertyChangedLinker;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using PortfolioManager.UI.Window.ImportTransaction.Common;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Interaction logic for ImportOpenShareMarginView.xaml
    /// </summary>
    public sealed partial class ImportOpenShareMarginTradeView : ObservableViewBase, IFinalImportTradeBaseDetailViewControl, INotifyPropertyChanged
    {
        #region Constructor.
        public ImportOpenShareMarginTradeView()
        {
            // The links object is created first because BindTradeBaseView receives it, and before
            // InitializeComponent so it already exists while the XAML sets properties.
            PropertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            ImportTradeViewBinder.BindTradeBaseView(PropertyChangedLinks, this);

            InitializeComponent();
        }
        #endregion

        #region Private variables.
        /// <summary>
        /// Field initializers run before the constructor body, so both state objects exist before
        /// binding starts; they are never replaced and are exposed read-only below.
        /// </summary>
        private readonly TradeViewModel _currencyState = new TradeViewModel();
        private readonly TradeStateHolder _userInterfaceState = new TradeStateHolder();

        #region Link property change for viewmodel.
        private readonly PropertyChangedLinks PropertyChangedLinks;
        #endregion
        #endregion            

        #region Implement property dependency tree.
        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyChangeDependencyTree)
        {
            // The base call keeps whatever links the base class registers before this view adds
            // its own.
            base.InitializePropertyDependencyTree(propertyChangeDependencyTree);

            // Link properties so that parent property can manually raise property chanted event when any of its child changed.
            this.PropertyChangeDependsOn<ImportTradeBase, ImportOpenShareMarginTrade>(
                propertyChangeDependencyTree, () => ImportTradeBase, () => ImportOpenShareMarginTrade);
        }
        #endregion

        #region Properties.
        public ImportOpenShareMarginTrade ImportOpenShareMarginTrade
        {
            get => (ImportOpenShareMarginTrade)GetValue(ImportOpenShareMarginTradeProperty);
            set => SetValue(ImportOpenShareMarginTradeProperty, value);
        }
        /// <summary>
        /// Register sets the base class's OnTradeChanged as the change callback, so every new
        /// assignment goes through it, null included.
        /// </summary>
        public static readonly DependencyProperty ImportOpenShareMarginTradeProperty = DependencyProperty.Register(
            nameof(ImportOpenShareMarginTrade), typeof(ImportOpenShareMarginTrade), typeof(ImportOpenShareMarginTradeView),
            new FrameworkPropertyMetadata(ObservableViewBase.OnTradeChanged));

        /// <summary>
        /// This is not a dependency property; it returns the same object typed as its base, so its
        /// change notice comes only from the dependency tree link.
        /// </summary>
        public ImportTradeBase ImportTradeBase => ImportOpenShareMarginTrade;

        public IEnumerable<TickerBaseObject> TickerBaseObjects
        {
            get => (IEnumerable<TickerBaseObject>)GetValue(TickerBaseObjectsProperty);
            set => SetValue(TickerBaseObjectsProperty, value);
        }
        /// <summary>
        /// AddOwner reuses TickerLookUpView's property identifier instead of registering a new one;
        /// the three lookup properties below do the same with identifiers from other controls.
        /// </summary>
        public static readonly DependencyProperty TickerBaseObjectsProperty =
            TickerLookUpView.TickerBaseObjectsProperty.AddOwner(typeof(ImportOpenShareMarginTradeView));

        public IEnumerable<AccountObject> AccountObjects
        {
            get => (IEnumerable<AccountObject>)GetValue(AccountObjectsProperty);
            set => SetValue(AccountObjectsProperty, value);
        }
        public static readonly DependencyProperty AccountObjectsProperty =
            AccountLookUpView.AccountObjectsOwner.AddOwner(typeof(ImportOpenShareMarginTradeView));

        public ResultList<TradeGroupObject> TradeGroupObjects
        {
            get => (ResultList<TradeGroupObject>)GetValue(TradeGroupObjectsProperty);
            set => SetValue(TradeGroupObjectsProperty, value);
        }
        public static readonly DependencyProperty TradeGroupObjectsProperty =
            TradeGroupSelector.TradeGroupObjectsProperty.AddOwner(typeof(ImportOpenShareMarginTradeView));

        public IEnumerable<BrokerageFormulaObject> BrokerageFormulaObjects
        {
            get => (IEnumerable<BrokerageFormulaObject>)GetValue(BrokerageFormulaObjectsProperty);
            set => SetValue(BrokerageFormulaObjectsProperty, value);
        }
        public static readonly DependencyProperty BrokerageFormulaObjectsProperty =
            BindingsBase.BrokerageFormulaObjectsProperty.AddOwner(typeof(ImportOpenShareMarginTradeView));

        public TradeViewModel CurrencyState => _currencyState;
        public TradeStateHolder UserInterfaceState => _userInterfaceState;
        #endregion
    }
}

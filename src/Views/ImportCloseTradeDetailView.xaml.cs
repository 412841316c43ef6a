using PortfolioManager.DatabaseModel;
using PortfolioManager.ImportTransaction.Base;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.UI.Window.ImportTransaction.Common;
using PortfolioManager.Util.Logging;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Views
{
    public sealed partial class ImportCloseTradeDetailView : ObservableViewBase, IFinalImportTradeBaseDetailViewControl, System.Windows.Markup.IComponentConnector
    {
        // PROPERTIES

        #region DEPENDENCY: ImportCloseTradeBase
        private readonly PropertyChangedLinks _propertyChangedLinks;

        public static readonly DependencyProperty ImportCloseTradeBaseProperty = DependencyProperty.Register(nameof(ImportCloseTradeBase), typeof(ImportCloseTradeBase), typeof(ImportCloseTradeDetailView), new FrameworkPropertyMetadata(OnTradeChanged));

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> tree)
        {
            base.InitializePropertyDependencyTree(tree);

            this.PropertyChangeDependsOn(tree, () => ImportTradeBase, () => ImportCloseTradeBase);
        }

        public ImportCloseTradeBase ImportCloseTradeBase
        {
            get { return (ImportCloseTradeBase)GetValue(ImportCloseTradeBaseProperty); }
            set { SetValue(ImportCloseTradeBaseProperty, value); }
        }

        public ImportTradeBase ImportTradeBase
        {
            get { return ImportCloseTradeBase; }
        }
        #endregion

        #region DEPENDENCY:TickerBaseObjects
        public static readonly DependencyProperty TickerBaseObjectsProperty = TickerLookUpView.TickerBaseObjectsProperty.AddOwner(typeof(ImportCloseTradeDetailView));
        public IEnumerable<TickerBaseObject> TickerBaseObjects
        {
            get { return (IEnumerable<TickerBaseObject>)GetValue(TickerBaseObjectsProperty); }
            set { SetValue(TickerBaseObjectsProperty, value); }
        }
        #endregion
        #region DEPENDENCY:AccountObjects
        public static readonly DependencyProperty AccountObjectsProperty = AccountLookUpView.AccountObjectsOwner.AddOwner(typeof(ImportCloseTradeDetailView));
        public IEnumerable<AccountObject> AccountObjects
        {
            get { return (IEnumerable<AccountObject>)GetValue(AccountObjectsProperty); }
            set { SetValue(AccountObjectsProperty, value); }
        }

        #endregion

        #region EXTENDED CONTROL STATES

        readonly TradeViewModel _currencyState = new TradeViewModel();
        public TradeViewModel CurrencyState { get { return _currencyState; } }


        readonly TradeStateHolder _userInterfaceState = new TradeStateHolder();
        public TradeStateHolder UserInterfaceState { get { return _userInterfaceState; } }
        #endregion

        #region constructors

        public ImportCloseTradeDetailView()
        {
            // setup property change links object
            _propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);
            ImportTradeViewBinder.BindTradeBaseView(_propertyChangedLinks, this);

            // initialize control
            InitializeComponent();
        }
        #endregion

        #region IComponentConnector

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal System.Delegate CreateDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        #endregion
    }
}

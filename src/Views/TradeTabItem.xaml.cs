/*
 * Control that holds an OpenShareMarginTrade and also exposes it through the read-only TradeBase
 * property. Each change to the trade runs the shared OnTradeChanged callback, and the dependency
 * tree records that TradeBase follows OpenShareMarginTrade.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel.Intermediate;
using System.ComponentModel;
using System.Windows;

namespace Views
{
    public sealed partial class TradeBaseControl : ObservableViewBase, ITradeSource, INotifyPropertyChanged
    {
        public static readonly DependencyProperty OpenShareMarginTradeProperty =
            DependencyProperty.Register(ResourceStrings.Lookup(-467540224), typeof(OpenShareMarginTrade), typeof(TradeBaseControl),
                                        new FrameworkPropertyMetadata(
                                        new PropertyChangedCallback(ObservableViewBase.OnTradeChanged)));

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> changePropertyDependencies)
        {
            // Base entries are added first, so this override only adds the link from TradeBase to
            // OpenShareMarginTrade.
            base.InitializePropertyDependencyTree(changePropertyDependencies);

            this.PropertyChangeDependsOn<TradeBase, OpenShareMarginTrade>(changePropertyDependencies,
                                         () => TradeBase,
                                         () => OpenShareMarginTrade);
        }

        public OpenShareMarginTrade OpenShareMarginTrade
        {
            get
            {
                return (OpenShareMarginTrade)GetValue(OpenShareMarginTradeProperty);
            }
            set
            {
                SetValue(OpenShareMarginTradeProperty, value);
            }
        }

        /// <summary>
        /// It has no setter and no dependency property of its own, so it changes only when
        /// OpenShareMarginTrade does. The tree entry above is what ties the two.
        /// </summary>
        public TradeBase TradeBase
        {
            get
            {
                return OpenShareMarginTrade;
            }
        }

        public TradeBaseControl()
        {
            InitializeComponent();
        }
    }
}

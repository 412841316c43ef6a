/*
 * View control that holds an initial stop-loss or target as two bindable dependency properties:
 * which kind it is, and its decimal amount.
 */
using PortfolioManager.DatabaseModel;
using System.Windows;

namespace Views
{
    /// <summary>
    /// Interaction logic for NewTradeRisk.xaml
    /// </summary>
    sealed public partial class NewTradeRisk
        : ObservableViewBase
    {
        public NewTradeRisk()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With no metadata, each default is its type's default: the enum's zero value here and 0
        /// for the amount.
        /// </summary>
        public static readonly DependencyProperty InitialStopLossOrTargetTypeProperty = DependencyProperty.Register("InitialStopLossOrTargetType", typeof(InitialStopLossOrTargetType), typeof(NewTradeRisk));
        public static readonly DependencyProperty InitialStopLossOrTargetProperty = DependencyProperty.Register("InitialStopLossOrTarget", typeof(decimal), typeof(NewTradeRisk));

        public InitialStopLossOrTargetType InitialStopLossOrTargetType
        {
            get { return (InitialStopLossOrTargetType)GetValue(InitialStopLossOrTargetTypeProperty); }
            set { SetValue(InitialStopLossOrTargetTypeProperty, value); }
        }

        /// <summary>
        /// The getter unboxes the stored value, so it must always hold a decimal, which the
        /// registered type enforces.
        /// </summary>
        public decimal InitialStopLossOrTarget
        {
            get { return (decimal)GetValue(InitialStopLossOrTargetProperty); }
            set { SetValue(InitialStopLossOrTargetProperty, value); }
        }
    }
}

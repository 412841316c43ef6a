/*
 * View that holds a trade and a piece of master content as two dependency properties for its XAML,
 * with no logic of its own.
 */
using System.Windows;
using PortfolioManager.BusinessModel;

namespace Views
{
    public sealed partial class TradeDetailView : ObservableViewBase
    {
        public TradeDetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Neither property has metadata, so both default to null and setting them runs no
        /// callback.
        /// </summary>
        public static readonly DependencyProperty MasterViewContentProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467576877), typeof(UIElement), typeof(TradeDetailView));
        public static readonly DependencyProperty TradeProperty             = DependencyProperty.Register(ResourceStrings.Lookup(-467529589), typeof(TradeBase), typeof(TradeDetailView));
        public UIElement MasterViewContent
        {
            get
            {
                return (UIElement)GetValue(MasterViewContentProperty);
            }
            set
            {
                SetValue(MasterViewContentProperty, value);
            }
        }
        /// <summary>
        /// Typed as TradeBase, so an instance of any type derived from it can be assigned.
        /// </summary>
        public TradeBase Trade
        {
            get
            {
                return (TradeBase)GetValue(TradeProperty);
            }
            set
            {
                SetValue(TradeProperty, value);
            }
        }
    }
}

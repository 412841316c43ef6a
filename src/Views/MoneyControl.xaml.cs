/*
 * A control that exposes three dependency properties for its markup to bind to: a printing-mode
 * flag, a style for text editing and a Money value. Each property is registered under a name
 * returned by ResourceStrings.Lookup.
 */
using System.Windows;
using PortfolioManager.BusinessModel;

namespace Views
{
    public sealed partial class MoneyControl : ObservableViewBase
    {
        /// <summary>
        /// Defaults to false, so the control starts outside printing mode.
        /// </summary>
        public static readonly DependencyProperty IsPrintingModeProperty = DependencyProperty.Register( ResourceStrings.Lookup( -467596008 ), typeof( bool ), typeof( MoneyControl ), new PropertyMetadata( false ) );

        /// <summary>
        /// No metadata is given, so the style defaults to null until one is set.
        /// </summary>
        public static readonly DependencyProperty TextEditStyleProperty = DependencyProperty.Register( ResourceStrings.Lookup( -467595987 ), typeof( Style ), typeof( MoneyControl ) );

        /// <summary>
        /// Also has no default, so Money is null until it is bound or assigned.
        /// </summary>
        public static readonly DependencyProperty MoneyProperty = DependencyProperty.Register( ResourceStrings.Lookup( -467482828 ), typeof( Money ), typeof( MoneyControl ) );

        public MoneyControl( )
        {
            InitializeComponent( );
        }

        public bool IsPrintingMode
        {
            get => (bool)GetValue( IsPrintingModeProperty );
            set => SetValue( IsPrintingModeProperty, value );
        }

        public Style TextEditStyle
        {
            get => (Style)GetValue( TextEditStyleProperty );
            set => SetValue( TextEditStyleProperty, value );
        }

        public Money Money
        {
            get => (Money)GetValue( MoneyProperty );
            set => SetValue( MoneyProperty, value );
        }
    }
}

/*
 * Help view control that carries one ImportTradingNote as a dependency property, so it can be set
 * or bound from markup; the constructor only loads the XAML.
 */
using PortfolioManager.BusinessModel;
using System.Windows;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;

namespace Views
{
    /// <summary>
    /// Interaction logic for FunctionsHelp.xaml
    /// </summary>
    public sealed partial class FunctionsHelp
        : ObservableViewBase
    {
        public FunctionsHelp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered with no metadata, so the default is null and changes raise no callback.
        /// </summary>
        public static readonly DependencyProperty ImportTradingNoteProperty =
            DependencyProperty.Register("ImportTradingNote", typeof(ImportTradingNote), typeof(FunctionsHelp));

        public ImportTradingNote ImportTradingNote
        {
            get { return (ImportTradingNote)GetValue(ImportTradingNoteProperty); }
            set { SetValue(ImportTradingNoteProperty, value); }
        }
    }
}

/*
 * Code-behind for a view control whose constructor only loads its markup; it adds nothing beyond
 * what ObservableViewBase supplies.
 */
using PortfolioManager.BusinessModel;
using System.Windows;

namespace Views
{
    /// <summary>
    /// Interaction logic for DisplayDetailedTickerInfoRangeDrawing.xaml
    /// </summary>
    sealed public partial class DisplayDetailedTickerInfoRangeDrawing
        : ObservableViewBase
    {
        public DisplayDetailedTickerInfoRangeDrawing()
        {
            InitializeComponent();
        }
    }
}

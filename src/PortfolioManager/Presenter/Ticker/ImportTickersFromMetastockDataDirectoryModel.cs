/*
 * Holds the import dialog's input, the directory path and the chosen market, for data binding.
 * Each setter ignores a value equal to the current one; otherwise it stores the value and raises a
 * change notification named after the property.
 */
using GalaSoft.MvvmLight;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Presenter.Ticker
{
	public partial class ImportTickersFromMetastockDataDirectoryModel
	{
	    private string _directoryPath;
	    private MarketObject _selectedMarketObject;

        public string DirectoryPath
        {
            get => _directoryPath;
            set
            {
                // Skipping equal values keeps bound views from reacting when nothing changed.
                if (_directoryPath == value)
                {
                    return;
                }

                _directoryPath = value;
                RaisePropertyChanged(nameof(DirectoryPath));
            }
        }

        public MarketObject SelectedMarketObject
        {
            get => _selectedMarketObject;
            set
            {
                if (_selectedMarketObject == value)
                {
                    return;
                }

                _selectedMarketObject = value;
                RaisePropertyChanged(nameof(SelectedMarketObject));
            }
        }
    }
}

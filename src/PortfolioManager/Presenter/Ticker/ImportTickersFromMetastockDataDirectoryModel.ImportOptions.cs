/*
 * Holds the bindable options for importing tickers from a Metastock data directory: a ticker type,
 * the directory path and whether subdirectories are included. Each setter goes through
 * SetProperty, which takes the field by reference and a lambda that names the property.
 */
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.Presenter.Ticker
{
    public partial class ImportTickersFromMetastockDataDirectoryModel : SimpleBindableObject
    {
        private TickerType _tickerType;
        private string _metastockDataDirectoryPath;
        private bool _includeSubdirectories;

        public TickerType TickerType
        {
            get => this._tickerType;

            set => this.SetProperty(ref this._tickerType, value, () => this.TickerType);
        }

        public string MetastockDataDirectoryPath
        {
            get => this._metastockDataDirectoryPath;

            set => this.SetProperty(ref this._metastockDataDirectoryPath, value, () => this.MetastockDataDirectoryPath);
        }

        public bool IncludeSubdirectories
        {
            get => this._includeSubdirectories;

            set => this.SetProperty(ref this._includeSubdirectories, value, () => this.IncludeSubdirectories);
        }        
    }
}

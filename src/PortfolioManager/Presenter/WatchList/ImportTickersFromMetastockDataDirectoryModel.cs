/*
 * Holds the inputs for importing tickers from a Metastock data directory: the target market, the
 * directory path and whether subdirectories are searched too. It only stores these three values,
 * each setter going through SetProperty, and checks none of them.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.Presenter.WatchList
{
	public class ImportTickersFromMetastockDataDirectoryModel : SimpleBindableObject
	{
		private MarketObject selectedMarketObject;

		private string metastockDataDirectoryPath;

		/// <summary>
		/// Stays false until a caller sets it.
		/// </summary>
		private bool includeSubdirectories;

		public MarketObject SelectedMarketObject
		{
			get
			{
				return this.selectedMarketObject;
			}
			set
			{
				this.SetProperty(ref this.selectedMarketObject, value, () => SelectedMarketObject);
			}
		}

		public string MetastockDataDirectoryPath
		{
			get
			{
				return this.metastockDataDirectoryPath;
			}
			set
			{
				this.SetProperty(ref this.metastockDataDirectoryPath, value, () => MetastockDataDirectoryPath);
			}
		}

		public bool IncludeSubdirectories
		{
			get
			{
				return this.includeSubdirectories;
			}
			set
			{
				this.SetProperty(ref this.includeSubdirectories, value, () => IncludeSubdirectories);
			}
		}
	}
}

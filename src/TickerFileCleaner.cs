using System.IO;
using PortfolioManager.DatabaseModel;

/// <summary>
/// This class expose a method that can be used to delete the stored stock price, split and
/// dividend data files for a given ticker.
/// </summary>
public sealed class TickerFileCleaner
{
	/// <summary>
	/// Deletes the stored stock price, split and dividend data files for a given ticker.
	/// </summary>
	/// <param name="ticker">The ticker object.</param>
	public static void DeleteTickerFiles(TickerBaseObject ticker)
	{
		// Each of the three paths is checked and deleted on its own, so a missing price file does
		// not stop the split or dividend files from being removed.
		var folder = TickerFilePaths.GetStockPriceDataLocation(ticker.TickerKey);
		if (File.Exists(folder))
		{
			File.Delete(folder);
		}

		folder = TickerFilePaths.GetStockSplitDataLocation(ticker.TickerKey);
		if (File.Exists(folder))
		{
			File.Delete(folder);
		}

		folder = TickerFilePaths.GetDividendLocation(ticker.TickerKey);
		if (File.Exists(folder))
		{
			File.Delete(folder);
		}
	}
}

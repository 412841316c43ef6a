using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using System;
using System.Collections.Generic;

public sealed class TickerPersistenceService : DispatcherViewModelBase, IDisposable
{
	private bool disposed;
	private readonly TimerScheduler dataFeedEngineSaveDataToDatabaseTimer;

	public TickerPersistenceService(System.Windows.Threading.Dispatcher dispatcher, DataSource dataSource, TypeSafeObjectID<UserObject> userObjectID, IDataFeedEngine dataFeedEngine) 
		: base(dispatcher, dataSource, userObjectID, dataFeedEngine)
	{
		this.dataFeedEngineSaveDataToDatabaseTimer = new TimerScheduler(_ => this.SaveAllTickers(), null, (long)AppSettingsStore.Instance.DeveloperDataFeedSettings.DataFeedEngineSaveDataToDatabaseInterval);
	}

	public void StopTimer()
	{
		this.ThrowIfDisposed();

		this.dataFeedEngineSaveDataToDatabaseTimer.Pause();
	}

	public void StartTimer()
	{
		this.ThrowIfDisposed();

		this.dataFeedEngineSaveDataToDatabaseTimer.Resume();
	}

	private void WriteDataToUnitOfWork(UnitOfWork unitOfWork, TickerKey tickerKey, PortfolioContext tickerDataState)
	{
		TickerBaseObject ticker;
		if (!UserDataHolder.TryGetObjectInUnitOfWork<TickerBaseObject>(unitOfWork, tickerKey, out ticker))
		{
			this.GetStore().LogError(PortfolioManager.Resources.Resources.FailedToGetObject, LoggingMessages.DataFeedEngineCategory, LoggingMessages.DataFeedEngineComponent, 54);
			return;
		}

		if (tickerDataState.GetCache().FuturesInfo)
		{
			tickerDataState.GetSelection().CreateDescriptor().Update((int)tickerDataState.GetCache().FuturesInfoVersion, ticker);

			tickerDataState.GetCache().FuturesInfo = false;
		}

		if (tickerDataState.GetCache().RTHOHLCV)
		{
			tickerDataState.GetSelection().GetTickQuotes().Save();

			tickerDataState.GetCache().RTHOHLCV = false;
		}

		if (tickerDataState.GetCache().ETHOHLCV)
		{
			tickerDataState.GetSelection().GetRealtimeQuotes().Save();

			tickerDataState.GetCache().ETHOHLCV = false;
		}

		if (tickerDataState.GetCache().LTHOHLCV)
		{
			tickerDataState.GetSelection().GetEndOfDayQuotes().Save();

			tickerDataState.GetCache().LTHOHLCV = false;
		}

		DataSourceInfo currentFuturesInfoData = tickerDataState.GetSelection().CreateDescriptor().Resolve();
		if (currentFuturesInfoData.Version > tickerDataState.GetCache().FuturesInfoVersion)
		{
			ticker.Update(currentFuturesInfoData.CreateFuturesInfoDataCopy());

			tickerDataState.GetCache().FuturesInfoVersion = currentFuturesInfoData.Version;
		}

		AsyncLoader<IQuoteSnapshot> currentRTHOHLCVTickData = tickerDataState.GetSelection().GetTickQuotes().GetSnapshot();
		if (currentRTHOHLCVTickData.Version > tickerDataState.GetCache().RTHOHLCVVersion)
		{
			TickerFilePaths.SaveRTHOHLCVTickDataToDatabase(this.GetViewContext(), ticker.TickerKey, currentRTHOHLCVTickData.GetQuotes());

			tickerDataState.GetCache().RTHOHLCVVersion = currentRTHOHLCVTickData.Version;
		}

		AsyncLoader<IRealtimeQuote> currentETHOHLCVTickData = tickerDataState.GetSelection().GetRealtimeQuotes().GetSnapshot();
		if (currentETHOHLCVTickData.Version > tickerDataState.GetCache().ETHOHLCVVersion)
		{
			TickerFilePaths.SaveETHOHLCVTickDataToDatabase(this.GetViewContext(), ticker.TickerKey, currentETHOHLCVTickData.GetQuotes());

			tickerDataState.GetCache().ETHOHLCVVersion = currentETHOHLCVTickData.Version;
		}

		AsyncLoader<IEndOfDayQuote> currentLTHOHLCVTickData = tickerDataState.GetSelection().GetEndOfDayQuotes().GetSnapshot();
		if (currentLTHOHLCVTickData.Version > tickerDataState.GetCache().LTHOHLCVVersion)
		{
			TickerFilePaths.SaveLTHOHLCVTickDataToDatabase(this.GetViewContext(), ticker.TickerKey, currentLTHOHLCVTickData.GetQuotes());

			tickerDataState.GetCache().LTHOHLCVVersion = currentLTHOHLCVTickData.Version;
		}

		StockTickerObject stockTicker = ticker as StockTickerObject;
		if (stockTicker != null && tickerDataState.GetSelection() is TickerDividendsModel stockTickerDataState)
		{
			if (tickerDataState.GetCache().HistoricalDividends)
			{
				stockTickerDataState.HistoricalDividends.Save();

				tickerDataState.GetCache().HistoricalDividends = false;
			}

			DividendHistory currentHistoricalDividends = stockTickerDataState.HistoricalDividends.CurrentPage();
			if (currentHistoricalDividends.Version > tickerDataState.GetCache().HistoricalDividendsVersion)
			{
				DividendHistoryService.MergeDividendRecords(stockTicker, currentHistoricalDividends.HistoricalDividends);

				tickerDataState.GetCache().HistoricalDividendsVersion = currentHistoricalDividends.Version;
			}
		}
	}

	public void MarkTickerDirty(TickerKey tickerKey)
	{
		this.ThrowIfDisposed();

		if (this.GetSession().GetTickData().TryGetValue(tickerKey, out PortfolioContext tickerDataState)) { SetTickerDataStateSavingToDatabaseToSaveAllData(tickerDataState); }
	}

	public void MarkAllDirty()
	{
		this.ThrowIfDisposed();

		foreach (PortfolioContext tickerDataState in this.GetSession().GetTickData().Values)
		{
			SetTickerDataStateSavingToDatabaseToSaveAllData(tickerDataState);
		}
	}

	private static void SetTickerDataStateSavingToDatabaseToSaveAllData(PortfolioContext tickerDataState)
	{
		tickerDataState.GetCache().FuturesInfo = true;
		tickerDataState.GetCache().RTHOHLCV = true;
		tickerDataState.GetCache().ETHOHLCV = true;
		tickerDataState.GetCache().LTHOHLCV = true;
	}

	public void SaveTicker(TickerKey tickerKey)
	{
		this.ThrowIfDisposed();

		this.GetSession().DataFeedEngineMessages.InsertFromLegacyText(PortfolioManager.Resources.Resources.DataFeedEngineSavingDataToDatabase);

		UnitOfWork unitOfWork = new UnitOfWork();
		try
		{
			if (this.GetSession().GetTickData().TryGetValue(tickerKey, out PortfolioContext tickerDataState))
			{
				this.SaveDataToDatabase(unitOfWork, tickerKey, tickerDataState);
			}
		}
		finally
		{
			unitOfWork.Dispose();
		}

		this.GetSession().DataFeedEngineMessages.InsertFromLegacyText(PortfolioManager.Resources.Resources.DataFeedEngineFinishedSavingDataToDatabase);
	}

	public void SaveAllTickers()
	{
		this.ThrowIfDisposed();

		this.GetSession().DataFeedEngineMessages.InsertFromLegacyText(PortfolioManager.Resources.Resources.DataFeedEngineSavingDataToDatabase);

		UnitOfWork unitOfWork = new UnitOfWork();
		try
		{
			foreach (KeyValuePair<TickerKey, PortfolioContext> entry in this.GetSession().GetTickData())
			{
				this.SaveDataToDatabase(unitOfWork, entry.Key, entry.Value);
			}
		}
		finally
		{
			unitOfWork.Dispose();
		}

		this.GetSession().DataFeedEngineMessages.InsertFromLegacyText(PortfolioManager.Resources.Resources.DataFeedEngineFinishedSavingDataToDatabase);
	}

	private void SaveDataToDatabase(UnitOfWork unitOfWork, TickerKey tickerKey, PortfolioContext tickerDataState)
	{
		this.WriteDataToUnitOfWork(unitOfWork, tickerKey, tickerDataState);

		try
		{
			unitOfWork.CommitChanges();

			tickerDataState.GetSelection().GetEndOfDayQuotes().TrimHistory();
			tickerDataState.GetSelection().GetRealtimeQuotes().TrimHistory();
			tickerDataState.GetSelection().GetTickQuotes().TrimHistory();
		}
		catch (DevExpress.Xpo.DB.Exceptions.LockingException)
		{
		}
	}

	private void ThrowIfDisposed()
	{
		if (this.disposed)
		{
			throw new ObjectDisposedException(this.GetType().FullName);
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		if (!this.disposed)
		{
			if (disposing)
			{
				this.dataFeedEngineSaveDataToDatabaseTimer.Dispose();
			}

			this.disposed = true;
		}
	}
}

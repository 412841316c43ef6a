using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

public sealed class TickerCollection<T0, T1> : DataSourceBase where T0 : T1 where T1 : TickerBaseObject
{
	private readonly DeferredValue<IObjectCollection<T1>> _Tickers;
	private readonly Func<UnitOfWork, T0>                 _Create;

	public TickerCollection(IDataSession session, bool isReadOnly, Func<UnitOfWork, T0> create) : base(session, isReadOnly)
	{
		_Create = create;
		_Tickers = InitializeTickers(session);

		SubscribeReload(Views.MessageType.ReloadTickers);
	}

	public TickerCollection(IDataSession session, bool isReadOnly, MarketObject marketObject, Func<UnitOfWork, T0> create) : base(session, isReadOnly)
	{
		_Create = create;
		_Tickers = InitializeTickers(session, marketObject);

		SubscribeReload(Views.MessageType.ReloadTickers);
	}

	private DeferredValue<IObjectCollection<T1>> InitializeTickers(IDataSession session)
	{
		return new DeferredValue<IObjectCollection<T1>>(() =>
		{
			var tickers = session.GetCollection<T1>(
				unitOfWork => new XPQuery<T1>(unitOfWork).TransformExpression(x => x.MarkedForDeletionRecord == null && x is T0));
			tickers.RegisterCollection(typeof(T0), new ObjectFactory<T1>((unitOfWork, keys) => _Create(unitOfWork)));
			tickers.AddCreatedHandler(TickerCreated);
			WatchCollection(tickers, new[] { Views.MessageType.ReloadTickers });

			return tickers;
		});
	}

	private DeferredValue<IObjectCollection<T1>> InitializeTickers(IDataSession session, MarketObject marketObject)
	{
		return new DeferredValue<IObjectCollection<T1>>(() =>
		{
			var tickers = session.GetCollection<T1>(
				unitOfWork => new XPQuery<T1>(unitOfWork).TransformExpression(x =>
					x.MarketObject == GetObjectInSession(unitOfWork, marketObject) &&
					x.MarkedForDeletionRecord == null &&
					x is T0));
			tickers.RegisterCollection(typeof(T0), new ObjectFactory<T1>((unitOfWork, keys) =>
			{
				var ticker = _Create(unitOfWork);
				// New tickers inherit the market of this collection, so they match its own filter.
				ticker.MarketObject = GetObjectInSession(unitOfWork, marketObject);
				return ticker;
			}));
			tickers.AddCreatedHandler(TickerCreated);
			WatchCollection(tickers, new[] { Views.MessageType.ReloadTickers });

			return tickers;
		});
	}

	/// <summary>
	/// Runs whenever the collection deletes a ticker (its created list carries deletions), clearing
	/// the ticker's files.
	/// </summary>
	private static void TickerCreated(object sender, ValueEventArgs<T1> e)
	{
		TickerFileCleaner.DeleteTickerFiles(e.GetValue());
	}

	public IObjectCollection<T1> GetTickers() => _Tickers.Value;

	public IObjectSet<T1> GetTickerList()
	{
		return GetDataSession().CreateQuery<T1>(GetTickers());
	}

	public IReadOnlyModelCollection<T1, T1> LookupTicker(T1 ticker)
	{
		return GetDataSession().GetChildCollection<T1, T1>(GetTickers(), ticker);
	}

	public IModelSource<T1, T1> LookupTickers(T1 ticker)
	{
		return GetDataSession().GetChildSource<T1, T1>(GetTickers(), ticker);
	}

	public void MarkForDeletion(IEnumerable<TickerBaseObject> tickers)
	{
		// Uses the ticker's own Oid as the mark, so the non-null value hides it from both queries.
		foreach (var ticker in tickers) { ticker.MarkedForDeletionRecord = ticker.Oid; }
	}

	public override void Refresh()
	{
		// Skips the refresh when the deferred collection was never built, so a refresh alone never
		// triggers loading. Listeners are still notified.
		if (_Tickers.IsValueCreated()) GetTickers().Refresh();

		RaiseRefreshed(this, EventArgs.Empty);
	}
}

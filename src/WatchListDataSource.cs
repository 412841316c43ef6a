/*
 * Gathers unrelated helpers around a WPF app. WatchListDataSource builds its watch-list collection
 * lazily on first access and ties reload messages to it; every query and child-collection call
 * goes through that one shared collection. ResultConverter turns formula results into typed
 * results, and errors pass straight through. ChartUpdateScope holds chart redraws for the span of
 * a using block and then animates a zoom to fit. The remaining types cache OS facts, wrap CNG
 * native calls, convert hex text, throttle calls and host a new-user view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Threading;

using DevExpress.Xpo;

using Microsoft.Win32.SafeHandles;

using SciChart.Charting.Visuals;
using SciChart.Core.Framework;

public sealed class WatchListDataSource : DataSourceBase
{
	/// <summary>
	/// Built only when its Value is first read, so no session query runs until a watch list is
	/// needed.
	/// </summary>
	private readonly DeferredValue<IObjectCollection<PortfolioManager.DatabaseModel.WatchListObject>> watchLists;

	public WatchListDataSource(IDataSession session, bool trackChanges) : base(session, trackChanges)
	{
		this.watchLists = this.CreateDeferredWatchLists(session);
		this.SubscribeReload(Views.MessageType.ReloadWatchLists);
	}

	/// <summary>
	/// Factory registered with the collection; the arguments array is ignored and each call yields
	/// a fresh object bound to the given unit of work.
	/// </summary>
	private static PortfolioManager.DatabaseModel.WatchListObject CreateWatchListObject(DevExpress.Xpo.UnitOfWork unitOfWork, object[] arguments)
	{
		return new PortfolioManager.DatabaseModel.WatchListObject(unitOfWork);
	}

	private DeferredValue<IObjectCollection<PortfolioManager.DatabaseModel.WatchListObject>> CreateDeferredWatchLists(IDataSession session)
	{
		return new DeferredValue<IObjectCollection<PortfolioManager.DatabaseModel.WatchListObject>>(delegate
		{
			IObjectCollection<PortfolioManager.DatabaseModel.WatchListObject> collection = session.GetCollection<PortfolioManager.DatabaseModel.WatchListObject>();
			collection.RegisterCollection(typeof(PortfolioManager.DatabaseModel.WatchListObject), new ObjectFactory<PortfolioManager.DatabaseModel.WatchListObject>(WatchListDataSource.CreateWatchListObject));
			// The first watch reloads the whole collection on ReloadWatchLists.
			this.WatchCollection<PortfolioManager.DatabaseModel.WatchListObject>(collection, new Views.MessageType[]
			{
				Views.MessageType.ReloadWatchLists
			});
			// ReloadWatchListSymbols triggers a partial reload instead: items are matched by the
			// string form of their typed ID, so existing objects are updated in place rather than
			// the list being rebuilt.
			this.WatchCollection<PortfolioManager.DatabaseModel.WatchListObject>(collection, delegate(DataSourceBase.ChangeArgs<PortfolioManager.DatabaseModel.WatchListObject> args)
			{
				args.SetFullReload(false);
				args.SetIdSelector((PortfolioManager.DatabaseModel.WatchListObject watchList) => watchList.TypeSafeWatchListObjectID.ToStrings());
			}, new Views.MessageType[]
			{
				Views.MessageType.ReloadWatchListSymbols
			});
			return collection;
		}
		);
	}

	public IObjectCollection<PortfolioManager.DatabaseModel.WatchListObject> GetWatchLists()
	{
		return this.watchLists.Value;
	}

	/// <summary>
	/// Builds a query over the shared collection, which forces the deferred load if it has not run
	/// yet.
	/// </summary>
	public IObjectSet<PortfolioManager.DatabaseModel.WatchListObject> CreateWatchListSource()
	{
		IDataSession session = this.GetDataSession();
		return session.CreateQuery<PortfolioManager.DatabaseModel.WatchListObject>(this.GetWatchLists());
	}

	/// <summary>
	/// Returns the session's child collection for the given watch list within the shared
	/// collection.
	/// </summary>
	public IReadOnlyModelCollection<PortfolioManager.DatabaseModel.WatchListObject, PortfolioManager.DatabaseModel.WatchListObject> SaveWatchList(PortfolioManager.DatabaseModel.WatchListObject watchList)
	{
		IDataSession session = this.GetDataSession();
		IObjectCollection<PortfolioManager.DatabaseModel.WatchListObject> collection = this.GetWatchLists();
		return session.GetChildCollection<PortfolioManager.DatabaseModel.WatchListObject, PortfolioManager.DatabaseModel.WatchListObject>(collection, watchList);
	}

	/// <summary>
	/// Same lookup as SaveWatchList, but through GetChildSource, which returns a model source
	/// rather than a read-only collection.
	/// </summary>
	public IModelSource<PortfolioManager.DatabaseModel.WatchListObject, PortfolioManager.DatabaseModel.WatchListObject> DeleteWatchList(PortfolioManager.DatabaseModel.WatchListObject watchList)
	{
		IDataSession session = this.GetDataSession();
		IObjectCollection<PortfolioManager.DatabaseModel.WatchListObject> collection = this.GetWatchLists();
		return session.GetChildSource<PortfolioManager.DatabaseModel.WatchListObject, PortfolioManager.DatabaseModel.WatchListObject>(collection, watchList);
	}

	public override void Refresh()
	{
		// Skips refreshing a collection that was never loaded, so a refresh does not trigger the
		// first query; listeners are still notified either way.
		if (this.watchLists.IsValueCreated())
		{
			this.GetWatchLists().Refresh();
		}
		base.RaiseRefreshed(this, EventArgs.Empty);
	}

	public static ModelChangeLogger<PortfolioManager.DatabaseModel.WatchListObject> CreateWatchListForUser(PortfolioManager.DatabaseModel.UserObject user, IObjectEvents<PortfolioManager.DatabaseModel.WatchListObject> events)
	{
		// The logger is bound to the "WatchLists" name, and the true flag is passed to every
		// logger made here.
		return new ModelChangeLogger<PortfolioManager.DatabaseModel.WatchListObject>(user, true, "WatchLists", events);
	}

	public static ModelChangeLogger<PortfolioManager.DatabaseModel.WatchListObject> CreateWatchListForUser(PortfolioManager.DatabaseModel.UserObject user, IObjectEvents<PortfolioManager.DatabaseModel.WatchListObject> events, PortfolioManager.DatabaseModel.WatchListObject watchList, IObjectCollection<PortfolioManager.DatabaseModel.SymbolObject> symbols)
	{
		var logger = WatchListDataSource.CreateWatchListForUser(user, events);
		// Adds tracking of the watch list's "Symbols" association, whose back-reference is
		// "WatchListObject", on top of the base logger.
		logger.AddAssociation<PortfolioManager.DatabaseModel.SymbolObject>(watchList, "Symbols", "WatchListObject", symbols);
		return logger;
	}

	public static IEnumerable<PortfolioManager.DatabaseModel.WatchListObject> QueryWatchListsByName(DevExpress.Xpo.UnitOfWork unitOfWork, bool inTransaction, string name)
	{
		DevExpress.Xpo.XPQuery<PortfolioManager.DatabaseModel.WatchListObject> query = new DevExpress.Xpo.XPQuery<PortfolioManager.DatabaseModel.WatchListObject>(unitOfWork, inTransaction);
		// Deferred LINQ query: it runs when enumerated, and equal names come back oldest first by
		// CreatedAt.
		return query
			.Where(watchList => watchList.Name == name)
			.OrderBy(watchList => watchList.CreatedAt);
	}

	public static bool TryFindWatchList(DevExpress.Xpo.UnitOfWork unitOfWork, bool inTransaction, string name, out PortfolioManager.DatabaseModel.WatchListObject watchList)
	{
		IEnumerable<PortfolioManager.DatabaseModel.WatchListObject> enumerable = WatchListDataSource.QueryWatchListsByName(unitOfWork, inTransaction, name);
		// Because of the ordering, the earliest-created watch list wins when several share the
		// name; no match yields null and false.
		watchList = enumerable.FirstOrDefault<PortfolioManager.DatabaseModel.WatchListObject>();
		return watchList != null;
	}
}

public sealed class ResultConverter
{
	public static Result<string> ExtractString(Result<FormulaValue> result)
	{
		// An error result is passed back unchanged, so the caller sees the original error instead
		// of a type mismatch.
		if (result.ResultType == Views.ResultKind.Error)
		{
			return result.Error;
		}
		FormulaValue value = result.Value;
		if (value.IsString())
		{
			return ValueResult.Wrap<string>(value.GetString());
		}
		return new ErrorResult("json_value_not_string");
	}

	public static Result<decimal> ExtractDecimal(Result<FormulaValue> result)
	{
		if (result.ResultType == Views.ResultKind.Error)
		{
			return result.Error;
		}
		FormulaValue value = result.Value;
		if (value.IsDecimal())
		{
			return ValueResult.Wrap<decimal>(value.GetDecimal());
		}
		if (value.IsNumber())
		{
			// A double is converted through a nullable decimal; if that conversion gives null, the
			// result is 0 and not an error.
			decimal? nullable = DecimalConverter.ToNullableDecimal(value.GetDouble());
			return ValueResult.Wrap<decimal>(nullable.GetValueOrDefault());
		}
		return new ErrorResult("json_value_not_number");
	}
}

public sealed class ChartUpdateScope : IDisposable
{
	private bool disposed;
	private readonly SciChartSurface surface;

	private readonly IUpdateSuspender updateSuspender;

	/// <summary>
	/// Updates are suspended as soon as the scope is created, so create it before changing series
	/// data and dispose it after.
	/// </summary>
	public ChartUpdateScope(SciChartSurface surface)
	{
		this.disposed = false;
		this.surface = surface;
		this.updateSuspender = surface.SuspendUpdates();
	}

	public void Dispose()
	{
		// The flag makes a second Dispose a no-op, so the suspender is released and the zoom
		// scheduled only once.
		if (!this.disposed)
		{
			// Updates resume first so the zoom that follows works on the new data.
			this.updateSuspender.Dispose();
			this.ScheduleZoomExtents();
			this.disposed = true;
		}
	}

	private void ScheduleZoomExtents()
	{
		TimeSpan timeSpan = TimeSpan.FromSeconds(1.0);
		// ContextIdle runs the zoom only after pending render and layout work, so the extents
		// reflect the data just added; the animation lasts one second.
		this.surface.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action<SciChartSurface, TimeSpan>(ChartUpdateScope.ZoomExtents), this.surface, new object[]
		{
			timeSpan
		});
	}

	private static void ZoomExtents(SciChartSurface surface, TimeSpan duration)
	{
		surface.AnimateZoomExtents(duration);
	}
}

internal static class OsVersionChecker
{
	private static readonly bool isVistaOrLater;

	private static readonly bool isInteractiveSession;

	static OsVersionChecker()
	{
		OperatingSystem oSVersion = Environment.OSVersion;
		// Needs both the NT platform and version 6.0 or higher; any other system leaves both flags
		// false.
		OsVersionChecker.isVistaOrLater = (oSVersion.Platform == PlatformID.Win32NT && oSVersion.Version >= new Version(6, 0));
		if (!OsVersionChecker.IsVistaOrLater())
		{
			return;
		}
		// Any exception from the check leaves the interactive flag false instead of failing type
		// initialization.
		try
		{
			bool flag = OsVersionChecker.CheckInteractiveSession(oSVersion);
			OsVersionChecker.isInteractiveSession = flag;
		}
		catch
		{
			OsVersionChecker.isInteractiveSession = false;
		}
	}

	public static bool IsVistaOrLater()
	{
		return OsVersionChecker.isVistaOrLater;
	}

	public static bool IsInteractiveSession()
	{
		return OsVersionChecker.isInteractiveSession;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool CheckInteractiveSession(OperatingSystem operatingSystem)
	{
		if (operatingSystem.Platform != PlatformID.Win32NT)
		{
			return true;
		}
		// Below 6.2.9200 a process counts as interactive only outside session 0; at or above it,
		// and on non-NT platforms, the result is always true.
		if (operatingSystem.Version < new Version(6, 2, 9200))
		{
			return Process.GetCurrentProcess().SessionId != 0;
		}
		return true;
	}
}

internal static class NCryptNative
{
	[DllImport("ncrypt.dll", EntryPoint = "NCryptFreeObject")]
	public static extern uint NCryptFreeObject(IntPtr hObject);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptEncrypt")]
	public static extern uint NCryptEncrypt(NCryptNative.SafeKeyHandle hKey, [MarshalAs(UnmanagedType.LPArray)] byte[] pbInput, int cbInput, IntPtr pPaddingInfo, [MarshalAs(UnmanagedType.LPArray)] byte[] pbOutput, int cbOutput, out int pcbResult, int dwFlags);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptImportKey", CharSet = CharSet.Unicode)]
	public static extern uint NCryptImportKey(NCryptNative.SafeProviderHandle hProvider, IntPtr hImportKey, string pszBlobType, IntPtr pParameterList, out NCryptNative.SafeKeyHandle phKey, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData, int cbData, uint dwFlags);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptOpenStorageProvider", CharSet = CharSet.Unicode)]
	public static extern uint NCryptOpenStorageProvider(out NCryptNative.SafeProviderHandle phProvider, string pszProviderName, uint dwFlags);

	public static void ThrowIfFailed(uint status)
	{
		// Zero is success; any other status throws with the status number in decimal as the
		// message.
		if (status != 0u)
		{
			uint num = status;
			throw new InvalidOperationException(num.ToString());
		}
	}

	[SecurityCritical]
	public sealed class SafeKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeKeyHandle() : base(true)
		{
		}

		/// <summary>
		/// Only a zero handle counts as invalid here, while the base class also rejects -1, so a -1
		/// handle would still be released.
		/// </summary>
		public override bool IsInvalid
		{
			get
			{
				return base.handle == IntPtr.Zero;
			}
		}

		protected override bool ReleaseHandle()
		{
			// Release succeeds only when the free call returns status zero.
			return NCryptNative.NCryptFreeObject(base.handle) == 0u;
		}
	}

	[SecurityCritical]
	public sealed class SafeProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeProviderHandle() : base(true)
		{
		}

		public override bool IsInvalid
		{
			get
			{
				return base.handle == IntPtr.Zero;
			}
		}

		protected override bool ReleaseHandle()
		{
			return NCryptNative.NCryptFreeObject(base.handle) == 0u;
		}
	}

	/// <summary>
	/// Six 32-bit fields that make up the header of a key blob passed to the import call.
	/// </summary>
	public struct KeyBlobHeader
	{
		public uint Size;
	
		public int Magic;
	
		public int Version;
	
		public int Flags;
	
		public int Reserved;
	
		public int Padding;
	}
}

internal sealed class HexConverter
{
	public static string ToHexString(byte[] bytes)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < bytes.Length; i++)
		{
			// A dash goes before every even index after the first, so bytes are grouped in pairs:
			// 01 02 03 gives "0102-03".
			if (i > 0 && i % 2 == 0)
			{
				stringBuilder.Append('-');
			}
			stringBuilder.Append(bytes[i].ToString("x2", CultureInfo.InvariantCulture));
		}
		return stringBuilder.ToString();
	}

	public static byte[] ParseHexString(string hex)
	{
		string text = StringHelper.RemoveChars(hex, "-");
		// The text left after removing dashes must have even length; an odd count throws before
		// any parsing.
		if (text == null || text.Length % 2 != 0)
		{
			throw new FormatException("invalid hex string");
		}
		byte[] array = new byte[text.Length / 2];
		int num = 0;
		int num2 = 0;
		while (num < text.Length)
		{
			string s = text.Substring(num, 2);
			// Each pair of characters becomes one byte in either letter case, so "0a1B" gives 0x0A
			// then 0x1B; a non-hex pair throws a FormatException.
			array[num2] = byte.Parse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			num += 2;
			num2++;
		}
		return array;
	}
}

internal sealed class CounterState
{
	private int count;

	private bool enabled;

	public int GetCount()
	{
		return this.count;
	}

	public void SetCount(int value)
	{
		this.count = value;
	}

	public bool IsEnabled()
	{
		return this.enabled;
	}

	public void SetEnabled(bool value)
	{
		this.enabled = value;
	}
}

public sealed class RateLimiter
{
	/// <summary>
	/// Starts at DateTime.MinValue, so the first TryAcquire always succeeds.
	/// </summary>
	private DateTime lastTick;

	public DateTime GetLastTick()
	{
		return this.lastTick;
	}

	private void SetLastTick(DateTime value)
	{
		this.lastTick = value;
	}

	public bool TryAcquire(int periodSeconds, int maxCalls)
	{
		DateTime utcNow = DateTime.UtcNow;
		// Minimum gap in whole milliseconds between granted calls: 60 seconds with 120 calls gives
		// 500 ms, and 1 second with 3 calls truncates to 333 ms. A maxCalls of zero throws
		// DivideByZeroException.
		int num = periodSeconds * 1000 / maxCalls;
		// A call inside the gap returns false and leaves lastTick unchanged, so refused calls do
		// not push the next slot later.
		if ((utcNow - this.GetLastTick()).TotalMilliseconds < (double)num)
		{
			return false;
		}
		this.SetLastTick(utcNow);
		return true;
	}
}

[ViewName("NewUser")]
public sealed partial class NewUserWindow : Views.IEditUserView, IUserNoteSource, ICurrencyListener, IView
{
	private readonly UserOwnerViewModel viewModel;

	public NewUserWindow(IObjectCollection<PortfolioManager.DatabaseModel.UserObject> users)
	{
		this.InitializeComponent();
		// The view model receives this window as its view together with the user collection, and
		// the same instance then becomes the binding context.
		this.viewModel = new UserOwnerViewModel(this, users);
		base.DataContext = this.GetViewModel();
	}

	public UserOwnerViewModel GetViewModel()
	{
		return this.viewModel;
	}

	System.Windows.Threading.Dispatcher IView.Dispatcher
	{
		get
		{
			return base.Dispatcher;
		}
	}

	/// <summary>
	/// Refreshing this view closes the window.
	/// </summary>
	void IView.Refresh()
	{
		base.Close();
	}
}

/*
 * Holds one user's session state: the user id, the license state, a quote cache, a data-feed
 * session tied to that cache, and a background task queue. Every member is created or assigned in
 * the constructor and exposed read-only afterwards.
 */
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Threading;

public sealed class UserSession
{
	private readonly TypeSafeObjectID<UserObject> _userId;
	private readonly ContentModel _licenseState;

	private readonly DataSource _quoteCache;
	private readonly DataFeedSession _dataFeedSession;
	private readonly BackgroundTaskQueue _backgroundTaskQueue;


	public UserSession(Dispatcher dispatcher, TypeSafeObjectID<UserObject> userId, ContentModel licenseState)
	{
		_userId = userId;
		_licenseState = licenseState;

		_quoteCache = new DataSource();

		// The quote cache must be assigned before this line, because GetQuoteCache() would
		// otherwise return null to the feed session.
		_dataFeedSession = new DataFeedSession(dispatcher, GetQuoteCache(), userId);

		_backgroundTaskQueue = new BackgroundTaskQueue(dispatcher);
	}

	public TypeSafeObjectID<UserObject> GetUserId() => _userId;

	public ContentModel LicenseState => _licenseState;

	public DataSource GetQuoteCache() => _quoteCache;

	public DataFeedSession GetNotifier() => _dataFeedSession;

	public BackgroundTaskQueue BackgroundTaskQueue => _backgroundTaskQueue;
}

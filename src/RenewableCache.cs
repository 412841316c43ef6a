/// <summary>
/// The Yahoo session (cookie and crumb) shared by the dividend feed instances, fetched and renewed
/// through an UpdateChecker: the cookie is the definition's primary text, the crumb its secondary
/// text, and the version counts the successful fetches.
/// </summary>
public sealed class RenewableCache
{
    private readonly UpdateChecker _checker;

    public RenewableCache()
    {
        _checker = new UpdateChecker();
    }

    /// <summary>
    /// Fetches a new session from the address, with up to the given number of attempts; false
    /// keeps the session held so far.
    /// </summary>
    public bool Renew(string uri, int retries)
    {
        return _checker.FetchWithRetries(uri, retries);
    }

    public VersionInfo GetValue()
    {
        VersionedLabel definition = _checker.GetDefinition();
        return new VersionInfo(definition.GetPrimaryText(), definition.GetSecondaryText(), definition.Version);
    }
}

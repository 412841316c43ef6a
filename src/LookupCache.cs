using PortfolioManager.Utility;
using System.Collections.Generic;

/// <summary>
/// Holds a revision number together with cached lookup entries.
/// </summary>
/// <remarks>the class isn't thread-safe</remarks>
public sealed class LookupCache
{
    /// <summary>
    /// Starts at zero; nothing here changes it automatically when entries change, so callers manage
    /// the revision themselves.
    /// </summary>
    private int _revision;
    private readonly Dictionary<string, PropertyLink> _entries;
    private readonly Dictionary<string, EnumerableCache> _auxiliaryEntries;

    #region constructors and destructors

    /// <summary>
    /// Initializes the object.
    /// </summary>
    public LookupCache()
    {
        this.SetRevision(default(int));
        this._entries = new Dictionary<string, PropertyLink>();
        this._auxiliaryEntries = new Dictionary<string, EnumerableCache>();
    }
    #endregion

    #region public methods

    /// <summary>
    /// Gets the revision.
    /// </summary>
    public int GetRevision()
    {
        return this._revision;
    }

    /// <summary>
    /// Sets the revision.
    /// </summary>
    public void SetRevision(int value)
    {
        this._revision = value;
    }

    /// <summary>
    /// Gets the cached entries by key.
    /// </summary>
    public Dictionary<string, PropertyLink> GetEntries()
    {
        // Returns the live dictionary, not a copy, so changes by callers change the cache
        // directly.
        return this._entries;
    }

    /// <summary>
    /// Gets the auxiliary cached entries by key.
    /// </summary>
    public Dictionary<string, EnumerableCache> GetAuxiliaryEntries()
    {
        // Also returns the live dictionary shared with every other caller.
        return this._auxiliaryEntries;
    }
    #endregion
}

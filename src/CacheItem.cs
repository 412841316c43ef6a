/*
 * Immutable holder for two integers and a string, set once in the constructor and exposed through
 * three getters.
 */
#region Sealed, internal and private types

internal sealed class CacheItem
{
    #region Private

    private readonly int _width;
    private readonly int _height;
    private readonly string _content;

    #endregion

    #region Public

    public CacheItem(int width,
                     int height,
                     string content)
    {
        _width = width;
        _height = height;
        _content = content;
    }

    /// <summary>
    /// Returns the value passed as width; GetEndIndex likewise returns height.
    /// </summary>
    public int GetStartIndex()
    {
        return _width;
    }

    public int GetEndIndex()
    {
        return _height;
    }

    public string GetLabel()
    {
        return _content;
    }

    #endregion
}

#endregion

/// <summary>
/// Abstract base that holds a symbol string, set once by the constructor and read-only after that;
/// subclasses supply Resolve, which returns a DataSourceInfo, and two Update overloads taking an
/// ITickerSummary, one also taking a row index.
/// </summary>
public abstract class SymbolBase
{
    #region Field(s)

    private readonly string _symbol;

    #endregion Field(s)

    public abstract DataSourceInfo Resolve();

    public abstract void Update(int rowIndex, ITickerSummary tickerSummary);

    public abstract void Update(ITickerSummary tickerSummary);

    #region Contructor(s)

    protected SymbolBase(string symbol)
    {
        _symbol = symbol;
    }

    #endregion Contructor(s)

    public string Symbol
    {
        get { return _symbol; }
    }
}

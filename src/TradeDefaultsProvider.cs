using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.DateTimeParse;

/// <summary>
/// The TradeDefaultsProvider class holds the values passed to its constructor
/// </summary>
public sealed class TradeDefaultsProvider
{
    /// <summary>
    /// An enum class to indicate the different types of the investiment classes
    /// </summary>
    private readonly InstrumentType instrumentType;

    /// <summary>
    /// An enum to indicate whether the transaction is a long or a short position
    /// </summary>
    private readonly PositionType positionType;

    /// <summary>
    /// The default ordinary market name passed to the constructor
    /// </summary>
    private readonly string yearMonth;

    /// <summary>
    /// The default FX market name passed to the constructor
    /// </summary>
    private readonly string dayOfYear;

    /// <summary>
    /// The date time format to pass to the constructor
    /// </summary>
    private readonly DateTimeFormat dateTimeFormat;

    /// <summary>
    /// The Constructor of the class
    /// </summary>
    /// <param name="instrumentType"></param>
    /// <param name="positionType"></param>
    /// <param name="yearMonth"></param>
    /// <param name="dayOfYear"></param>
    /// <param name="dateTimeFormat"></param>
    public TradeDefaultsProvider(InstrumentType instrumentType, PositionType positionType, string yearMonth, string dayOfYear, DateTimeFormat dateTimeFormat)
    {
        // Values are kept as given; nothing is checked, so null strings pass through to the
        // getters.
        this.instrumentType = instrumentType;
        this.positionType = positionType;
        this.yearMonth = yearMonth;
        this.dayOfYear = dayOfYear;
        this.dateTimeFormat = dateTimeFormat;
    }

    /// <summary>
    /// Return the instrument type
    /// </summary>
    /// <returns></returns>
    public InstrumentType GetInstrumentType()
    {
        return instrumentType;
    }

    /// <summary>
    /// Return the position
    /// </summary>
    /// <returns></returns>
    public PositionType GetPositionType()
    {
        return positionType;
    }

    /// <summary>
    /// Return the default market name of ordinary trades
    /// </summary>
    /// <returns></returns>
    public string GetMarket()
    {
        // The third constructor argument (named yearMonth) holds the default ordinary market.
        return yearMonth;
    }

    /// <summary>
    /// Return the default market name of forex trades
    /// </summary>
    /// <returns></returns>
    public string GetForex()
    {
        // The fourth constructor argument (named dayOfYear) holds the default FX market.
        return dayOfYear;
    }

    /// <summary>
    /// Return dateTimeFormat
    /// </summary>
    /// <returns></returns>
    public DateTimeFormat GetDateTimeFormat()
    {
        // The format is only stored here; no parsing happens in this class.
        return dateTimeFormat;
    }
}

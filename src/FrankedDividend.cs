using System;
using PortfolioManager.Core;

/// <summary>
/// Historical Australian dividend
/// </summary>
/// <seealso cref="DividendRecord" />
public sealed class FrankedDividend : DividendRecord, IFrankedDividend, IDividendInfo, IHistoricalDividend, IReadOnlyFrankedDividend
{
    #region Constructors
    
    /// <summary>
    /// Initializes a new instance of the <see cref="FrankedDividend"/> class.
    /// </summary>
    /// <param name="exDividendDate">Ex Dividend Date.</param>
    /// <param name="dividendPayDate">Dividend Pay Date.</param>
    /// <param name="dividendRatePerUnit">Dividend Rate Per Unit.</param>
    /// <param name="percentFranked">Percent Franked.</param>
    /// <param name="historicalDividendStatus">Historical Dividend Status.</param>
    public FrankedDividend(DateTime exDividendDate, DateTime dividendPayDate, decimal dividendRatePerUnit, decimal percentFranked, HistoricalDividendStatus historicalDividendStatus)
        : base(exDividendDate, dividendPayDate, dividendRatePerUnit, historicalDividendStatus)
    {
        // The value is stored as passed, with no range check, and copies carry it over unchanged.
        PercentFranked = percentFranked;
    }

    #endregion
    #region Default instance

    /// <summary>
    /// Every call to GetEmpty2 returns this same object, so a write to its settable PercentFranked
    /// is seen by every holder of the empty dividend.
    /// </summary>
    private static readonly FrankedDividend DefaultInstance = new FrankedDividend(DateTime.MinValue, DateTime.MinValue, decimal.Zero, decimal.Zero, HistoricalDividendStatus.Empty);

    /// <summary>
    /// Gets the default historical Australian dividend.
    /// </summary>
    /// <returns>A FrankedDividend.</returns>
    public static FrankedDividend GetEmpty2() => DefaultInstance;

    #endregion
    #region Public properties
    
    /// <summary>
    /// Gets or sets the value of the Australian Dividend percent franked.
    /// </summary>
    /// <value>The percent franked.</value>
    public decimal PercentFranked { get; set; }

    #endregion
    #region Public methods
    
    /// <summary>
    /// Creates an exact copy of the current historical dividend.
    /// </summary>
    /// <returns>A copy of the dividend.</returns>
    public override IDividendInfo CreateHistoricalDividendCopy() => CreateHistoricalAustralianDividendCopy();

    /// <summary>
    /// Creates an exact copy of the current historical Australian dividend.
    /// </summary>
    /// <returns>A copy of the franked dividend.</returns>
    public IFrankedDividend CreateHistoricalAustralianDividendCopy() => new FrankedDividend(ExDividendDate, DividendPayDate, DividendRatePerUnit, PercentFranked, HistoricalDividendStatus);

    #endregion
    #region Update methods
    
    /// <summary>
    /// Updates the current object.
    /// </summary>
    /// <param name="dataTransferObject">Data transfer object.</param>
    public override void Update(IHistoricalDividend dataTransferObject) => Update((IReadOnlyFrankedDividend)dataTransferObject);

    /// <summary>
    /// Updates the current object.
    /// </summary>
    /// <param name="dataTransferObject">Data transfer object.</param>
    public void Update(IReadOnlyFrankedDividend dataTransferObject) => CopyFromDividend(this, dataTransferObject);

    /// <summary>
    /// Historical Australian dividends the update.
    /// </summary>
    /// <param name="historicalDividend">The historical dividend.</param>
    /// <param name="dataTransferObject">Data transfer object.</param>
    public static void CopyFromDividend(IFrankedDividend historicalDividend, IReadOnlyFrankedDividend dataTransferObject)
    {
        // The shared dividend fields are copied first, then the franking percentage that only this
        // type carries. Anything derived from both must be read after this second step.
        DividendRecord.CopyDividendFields(historicalDividend, dataTransferObject);            
        // The target is typed as IFrankedDividend, so this static helper can also update other
        // implementations, not just FrankedDividend.
        historicalDividend.PercentFranked = dataTransferObject.PercentFranked;
    }

    #endregion
}

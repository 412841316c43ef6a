using PortfolioManager.Core;
using System;

public class DividendRecord : IDividendInfo, IHistoricalDividend
{
    private HistoricalDividendStatus _HistoricalDividendStatus;
    private DateTime _ExDividendDate;
    private DateTime _DividendPayDate;
    private decimal _DividendRatePerUnit; 

    public DividendRecord(DateTime exDividendDate, DateTime dividendPayDate, decimal dividendRatePerUnit, HistoricalDividendStatus status)
    {
        HistoricalDividendStatus = status;
        ExDividendDate = exDividendDate;
        DividendPayDate = dividendPayDate;
        DividendRatePerUnit = dividendRatePerUnit;            
    }
    /// <summary>
    /// One shared instance with MinValue dates and a zero rate; since the setters are public,
    /// changing it changes what every caller of GetEmpty sees.
    /// </summary>
    static readonly DividendRecord _Empty = new DividendRecord(DateTime.MinValue, DateTime.MinValue, 0, HistoricalDividendStatus.Empty);
    public static DividendRecord
                     GetEmpty() => _Empty;

    public HistoricalDividendStatus
       HistoricalDividendStatus
    {
        get => _HistoricalDividendStatus;
        set => _HistoricalDividendStatus = value;
    }

    public DateTime 
        ExDividendDate 
    {
        get => _ExDividendDate;
        set => _ExDividendDate = value;
    }

    public DateTime 
        DividendPayDate 
    {
        get => _DividendPayDate;
        set => _DividendPayDate = value;
    }

    public Decimal 
        DividendRatePerUnit 
    {
        get => _DividendRatePerUnit;
        set => _DividendRatePerUnit = value;
    }


    /// <summary>
    /// The copy keeps the status, unlike Update, which leaves it untouched.
    /// </summary>
    public virtual IDividendInfo 
        CreateHistoricalDividendCopy() =>
            new DividendRecord(
                     ExDividendDate, 
                     DividendPayDate, 
                     DividendRatePerUnit, 
                     HistoricalDividendStatus);

    public virtual void Update(IHistoricalDividend dr) => CopyDividendFields(this, dr);

    /// <summary>
    /// Copies only the two dates and the rate; the status of the target stays as it was.
    /// </summary>
    public static void CopyDividendFields(IDividendInfo orginal, IHistoricalDividend dr)
    {
        orginal.DividendPayDate = dr.DividendPayDate;
        orginal.ExDividendDate = dr.ExDividendDate;
        orginal.DividendRatePerUnit = dr.DividendRatePerUnit;
    }

}

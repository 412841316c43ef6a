/*
 * Maps a historical Australian dividend into a pending income object for the current user. The
 * quantity is the holding still open at the ex-dividend date. A second method builds a change
 * logger for dividend objects under the "Dividend" label.
 */
using PortfolioManager.DatabaseModel;

public sealed class AustralianDividendMapper : IncomeCollection<AustralianDividendObject, AustralianDividendObject>
{    public AustralianDividendMapper(IDataSession session, bool editMode, UserObject user) : base(session, editMode, user, u => new AustralianDividendObject(u)) { }

    public static ModelChangeLogger<AustralianDividendObject> CreateDividendQuery (
        UserObject userObject, IObjectEvents<AustralianDividendObject> objectEvents)
    {        return new ModelChangeLogger<AustralianDividendObject>(userObject, false, "Dividend", objectEvents);
    }

    public AustralianDividendObject ToDividendObject(PortfolioManager.BusinessModel.HistoricalAustralianDividend dividend) {
        // Takes the income object from the income collection with an empty key array rather than
        // looking up a record by key.
        AustralianDividendObject australianDividendObject = Incomes().GetByKeys<AustralianDividendObject>(System.Array.Empty<object>());
        australianDividendObject.StockTickerObject = dividend.StockTicker.StockTickerObject;
        australianDividendObject.ExIncomeDate = dividend.ExDividendDate;
        australianDividendObject.IncomePaymentDate = dividend.DividendPayDate;
        // Reads the ticker and ex-date set just above, so those assignments must stay before this
        // one. The holding is measured at the ex-dividend date, not the pay date.
        australianDividendObject.Quantity = OpenTradeQueries.CalculateRemainingQuantity(false, GetUser(), australianDividendObject.StockTickerObject, australianDividendObject.ExIncomeDate);
        australianDividendObject.RatePerUnit = dividend.DividendRatePerUnit;
        australianDividendObject.PercentFranked = dividend.PercentFranked;
        australianDividendObject.IsPending = true;
        // Runs last, once the quantity and every other field have been filled in.
        AllocateQuantity(australianDividendObject);
        return australianDividendObject;
    }
}

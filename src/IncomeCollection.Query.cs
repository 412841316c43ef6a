using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;

public partial class IncomeCollection<TDataType, TIncomeType>
{
    /// <summary>
    /// The incomes of the user, of this collection's data type and in the given pending state,
    /// whose ex-income date lies in the period (bounds included). A period without both ends set
    /// limits nothing.
    /// </summary>
    public static IEnumerable<TIncomeType> FindIntersectingObjects(bool isPending, UserObject user, IDateRange period)
    {
        bool limitDates = period != null && period.IsValid(true);
        return new XPQuery<TIncomeType>(user.Session)
            .Where(r => r.UserObject == user && r.IsPending == isPending && r is TDataType)
            .AsEnumerable()
            .Where(r => !limitDates || period.IsDateAllowed(r.ExIncomeDate))
            .ToList();
    }
}

/*
 * Income wizard window for one dividend object. The base gets the view, the user session, and the
 * object set's session and current object, and the window keeps the set and a change logger built
 * from it.
 */
using PortfolioManager.DatabaseModel;

public sealed class AustralianDividendWindow : IncomeWizardBase<AustralianDividendView>
{
    private readonly IPersistentObjectSet<AustralianDividendObject> dividendObjects;
    private readonly ModelChangeLogger<AustralianDividendObject> changeLogger;

    public AustralianDividendWindow(AustralianDividendView view, UserSession userSession, IPersistentObjectSet<AustralianDividendObject> dividendObjects)
        : base(view, userSession, dividendObjects.GetSession(), dividendObjects.Current())
    {
        this.dividendObjects = dividendObjects;
        // The base constructor has already run, so Session is set when its user object is read
        // here.
        changeLogger = AustralianDividendMapper.CreateDividendQuery(Session.UserObject, this.dividendObjects);
    }

    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467478784);
        }
    }
}

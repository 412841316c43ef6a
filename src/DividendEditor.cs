/*
 * Edits dividends by giving the wizard base the model, the user session, the collection's own
 * session and whatever the collection returns for an empty key list; the editor also keeps the
 * collection and a change logger built from the session's user object.
 */
using System;
using PortfolioManager.DatabaseModel;

public sealed class DividendEditor : DividendIncomeWizard<DividendModel>
{
    private readonly IObjectCollection<DividendObject> dividendObjects;
    private readonly ModelChangeLogger<DividendObject> cachedDividendObject;

    public DividendEditor(DividendModel model, UserSession session, IObjectCollection<DividendObject> databaseModelObjects) : base(model, session, databaseModelObjects.GetSession(), GetFirstDatabaseModelObjectIn(databaseModelObjects))
    {
        dividendObjects      = databaseModelObjects;
        cachedDividendObject = DividendMapper.CreateDividendRequest(Session.UserObject, databaseModelObjects);
    }

    public override string Title => ResourceStrings.Lookup(-467479502);

    /// <summary>
    /// What GetByKeys yields for an empty key array is decided by the collection, not here.
    /// </summary>
    private static DividendObject GetFirstDatabaseModelObjectIn(IObjectCollection<DividendObject> databaseModelObjects) => databaseModelObjects.GetByKeys<DividendObject>(Array.Empty<object>());
}

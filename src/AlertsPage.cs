/*
 * Alert editing page over one collection: the base editor gets the collection's session and the
 * alert found by its keys, while the page keeps the collection and a change logger built from it.
 */
using PortfolioManager.DatabaseModel;

public sealed class AlertsPage : AlertEditorBase<PageContext>
{
    private readonly IObjectCollection<AlertObject> alertQuery;
    private readonly ModelChangeLogger<AlertObject> queryCommand;
    public AlertsPage(PageContext schema, UserSession parent, IObjectCollection<AlertObject> q)
   : base(schema, parent, q.GetSession(), GetAlertObject(q))
    {
        this.alertQuery = q;
        this.queryCommand = AlertManager.CreateAlertSource(Session.UserObject, this.alertQuery);

    }

    public override string Title { get { return "Extend Alert"; } }


    /// <summary>
    /// Static so the base-constructor call can use it.
    /// </summary>
    private static AlertObject GetAlertObject(IObjectCollection<AlertObject> a)
    {
        return a.GetByKeys<AlertObject>();
    }
}

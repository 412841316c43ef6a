/*
 * Edits a CSV import template. The base editor gets the view, the user session, and the persistent
 * set's session and current template. The constructor then builds a change logger over that set
 * for the template's editable columns.
 */
using PortfolioManager.DatabaseModel.ImportTransaction;

public sealed class CsvDataTemplateController : CsvDataTemplateEditor<IEditTemplateView>
{
    private readonly IPersistentObjectSet<CsvDataTemplateObject> persistentObjects;
    private readonly ModelChangeLogger<CsvDataTemplateObject> changeLogger;

    public CsvDataTemplateController(IEditTemplateView owner, UserSession userSession, IPersistentObjectSet<CsvDataTemplateObject> persistentObjects) : base(owner, userSession, persistentObjects.GetSession(), persistentObjects.Current())
    {
        this.persistentObjects = persistentObjects;
        changeLogger = CsvDataTemplateCache.CreateImportTemplate(Session.UserObject, this.persistentObjects, CsvDataTemplateObject, GetColumnController().GetEditableColumns());
    }

    public override string Title => "Csv Data Template";
}

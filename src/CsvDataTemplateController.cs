using PortfolioManager.DatabaseModel.ImportTransaction;

public sealed class CsvDataTemplateController : CsvDataTemplateEditor<bn>
{
    private readonly IPersistentObjectSet<CsvDataTemplateObject> persistentObjects;
    private readonly ModelChangeLogger<CsvDataTemplateObject> changeLogger;

    /// <summary>
    /// The base editor is built from the set's current object, so the set must already have a
    /// current item when the controller is created.
    /// </summary>
    public CsvDataTemplateController(bn owner, UserSession userSession, IPersistentObjectSet<CsvDataTemplateObject> persistentObjects) : base(owner, userSession, persistentObjects.__nb9f0c75f487ecdfe15580ad1(), persistentObjects.Current())
    {
        this.persistentObjects = persistentObjects;
        // The logger is created after the field is assigned because it listens to events on that
        // same object set.
        changeLogger = CsvDataTemplateCache.CreateImportTemplate(Session.UserObject, (IObjectEvents<CsvDataTemplateObject>)this.persistentObjects, CsvDataTemplateObject, GetColumnController().uue());
    }

    public override string Title => "Csv Data Template";
}

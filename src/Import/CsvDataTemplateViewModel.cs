using System;
using PortfolioManager.DatabaseModel.ImportTransaction;

/// <summary>
/// Makes a new CSV data template in the templates' working set and edits it with its columns; the
/// changes of both are logged.
/// </summary>
public sealed class CsvDataTemplateViewModel : CsvDataTemplateEditor<ICsvDataTemplateView>
{
    private readonly IObjectCollection<CsvDataTemplateObject> templates;
    private readonly ModelChangeLogger<CsvDataTemplateObject> changeLogger;

    public CsvDataTemplateViewModel(ICsvDataTemplateView view, UserSession session, IObjectCollection<CsvDataTemplateObject> templates)
        : base(view, session, templates.GetSession(), templates.GetByKeys<CsvDataTemplateObject>(Array.Empty<object>()))
    {
        this.templates = templates;
        changeLogger = CsvDataTemplateCache.CreateImportTemplate(Session.UserObject, templates, CsvDataTemplateObject, GetColumnController().GetEditableColumns());
    }

    public override string Title => "New Csv Data Template";
}

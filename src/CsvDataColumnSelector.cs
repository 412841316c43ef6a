/*
 * Builds the CSV data column selection view model by passing the host, the user session and parts
 * of one object collection to the shared column view model base. The collection supplies the
 * session, its underlying model collection and the selected column object, and the field keeps the
 * collection.
 */
using System;
using PortfolioManager.DatabaseModel.ImportTransaction;

public sealed class CsvDataColumnSelector : CsvColumnViewModelBase<IImportPageHost>
{
    private readonly IObjectCollection<CsvDataColumnObject> databaseModelObjectCollection;

    public CsvDataColumnSelector(
        IImportPageHost closable,
        UserSession userSession,
        IObjectCollection<CsvDataColumnObject> databaseModelObjectCollection)
        : base(closable, userSession, databaseModelObjectCollection.GetSession(), databaseModelObjectCollection.DatabaseModelObjectCollection, GetDatabaseModelByIndex(databaseModelObjectCollection))
    {
        this.databaseModelObjectCollection = databaseModelObjectCollection;
    }

    /// <summary>
    /// The title is fetched from the resource table each time the property is read.
    /// </summary>
    public override string Title => ResourceStrings.Lookup(-467476609);

    private static CsvDataColumnObject GetDatabaseModelByIndex(IObjectCollection<CsvDataColumnObject> databaseModelObjectCollection)
    {
        // An empty key array is passed, so the object returned is whatever GetByKeys yields when
        // given no keys.
        return databaseModelObjectCollection.GetByKeys<CsvDataColumnObject>(Array.Empty<object>());
    }
}

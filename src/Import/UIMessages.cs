/// <summary>
/// Titles of the file dialogs the CSV data templates manager opens.
/// </summary>
public static class UIMessages
{
    public const string CsvDataTemplateImport = "Import CSV data template";
    public const string CsvDataTemplateExport = "Export CSV data template";
}

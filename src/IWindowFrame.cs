/// <summary>
/// Window that manages the CSV data templates; the templates presenter uses it as its import
/// handler.
/// </summary>
public interface IWindowFrame : IImportHandler
{
}

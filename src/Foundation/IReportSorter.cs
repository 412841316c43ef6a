/// <summary>
/// A sort order a report definition applies to its rows.
/// </summary>
public interface IReportSorter
{
}

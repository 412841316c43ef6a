/// <summary>
/// An item that can be selected for a report.
/// </summary>
public interface IReportTag
{
}

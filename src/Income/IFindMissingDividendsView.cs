/// <summary>
/// The find-and-add-missing-dividends window; its dialog service reports how many dividends were
/// added.
/// </summary>
public interface IFindMissingDividendsView : IReferenceDataListener
{
}

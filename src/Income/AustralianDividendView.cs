/// <summary>
/// The Australian dividend wizard window as its view model sees it: the wizard checks page one
/// only while the window's record count is zero.
/// </summary>
public interface AustralianDividendView : IRecordCounter
{
}

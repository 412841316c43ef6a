/// <summary>
/// The currency conversion calculator window; it is refreshed when the result changes.
/// </summary>
public interface ICurrencyConversionView : IView
{
}

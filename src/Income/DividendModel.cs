/// <summary>
/// The new-dividend wizard window as its page model sees it: the wizard checks page one only
/// while the window's ordinal is zero.
/// </summary>
public interface DividendModel : IOrdinalProvider
{
}

/// <summary>
/// Host of the user editor, which lists the currencies a user may pick.
/// </summary>
public interface IWindowHost : ICurrencyListener
{
}

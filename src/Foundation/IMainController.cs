namespace PortfolioManager.Helpers
{
    /// <summary>
    /// The window the account transactions editor works in.
    /// </summary>
    public interface IMainController : ILoadable
    {
    }
}

namespace PortfolioManager.Presenter.Formula
{
    /// <summary>
    /// The dialog that lists the functions of the formula language for insertion.
    /// </summary>
    public interface IFunctionsView : IView
    {
    }
}

namespace PortfolioManager.Presenter.Formula.Testing
{
    /// <summary>
    /// The dialog that picks the domain of a new testing data set.
    /// </summary>
    public interface ISelectDomainView : IView
    {
        /// <summary>
        /// Where the dialog shows its messages.
        /// </summary>
        IMessageDialogService GetWindow();
    }
}

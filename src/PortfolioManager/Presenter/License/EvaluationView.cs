namespace PortfolioManager.Presenter.License
{
    /// <summary>
    /// The trial screen EvaluationPresenter runs.
    /// </summary>
    public interface EvaluationView : IView
    {
    }

    /// <summary>
    /// How the trial screen was left. None until the user chooses, so a screen closed any other
    /// way does not count as Continue.
    /// </summary>
    public enum EvaluationViewResult
    {
        None,
        Continue,
        Close
    }
}

namespace PortfolioManager.UI.ViewPanel.Summary
{
    /// <summary>
    /// A summary label shown as a link: its text, and the command run with the value at the
    /// parameter path of the shown data when it is clicked.
    /// </summary>
    public interface IClickableTextLabel : ITextLabel, ILabelClickable
    {
    }
}

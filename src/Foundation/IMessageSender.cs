namespace PortfolioManager.Service.Gui
{
    /// <summary>
    /// The account a crash report is sent from: the mail server's login.
    /// </summary>
    public interface IMessageSender
    {
        string UserName { get; }

        /// <summary>
        /// The password in plain text, as the mail client needs it to log in.
        /// </summary>
        string UnsecurePassword();
    }
}

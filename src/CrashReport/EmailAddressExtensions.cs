using MimeKit;

namespace PortfolioManager.Utility
{
    /// <summary>
    /// Checks a typed e-mail address before a crash report is sent from it.
    /// </summary>
    internal static class EmailAddressExtensions
    {
        /// <summary>
        /// True when the text is one plain address (local part, '@', domain, no display name).
        /// With requireDottedDomain the domain must also hold a dot (user@example.org, not
        /// user@host).
        /// </summary>
        public static bool IsValidEmail(this string text, bool requireDottedDomain)
        {
            if (string.IsNullOrWhiteSpace(text) || !MailboxAddress.TryParse(text.Trim(), out MailboxAddress address))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(address.Name))
            {
                return false;
            }
            int at = address.Address.LastIndexOf('@');
            if (at <= 0 || at == address.Address.Length - 1)
            {
                return false;
            }
            string domain = address.Address.Substring(at + 1);
            return !requireDottedDomain || (domain.Contains('.') && !domain.StartsWith(".") && !domain.EndsWith("."));
        }
    }
}

using MimeKit;

namespace PortfolioManager.Common
{
    public static class EmailAddressExtensions
    {
        /// <summary>
        /// True when the text is one plain address (local part @ domain, no display name or list);
        /// with requireDottedDomain the domain must also have a dot, as "user@example.com" does and
        /// "user@localhost" does not.
        /// </summary>
        public static bool IsValidEmail(this string text, bool requireDottedDomain)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            string trimmed = text.Trim();
            if (!MailboxAddress.TryParse(trimmed, out MailboxAddress mailbox) || mailbox.Address != trimmed)
            {
                return false;
            }

            int at = trimmed.LastIndexOf('@');
            if (at <= 0 || at == trimmed.Length - 1)
            {
                return false;
            }

            string domain = trimmed.Substring(at + 1);
            return !requireDottedDomain || (domain.Contains('.') && !domain.StartsWith(".") && !domain.EndsWith("."));
        }
    }
}

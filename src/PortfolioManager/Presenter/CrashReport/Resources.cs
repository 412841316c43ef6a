namespace PortfolioManager.Presenter.CrashReport
{
    /// <summary>
    /// Texts of the crash report mail. The texts themselves are not in the program, so each gives a
    /// marker made of its name and, for a template, the places of the parts filled into it; the
    /// parts (application, exception details, the user's note) still reach the mail.
    /// </summary>
    internal static class Resources
    {
        public static string EmailBody_UserMessage => nameof(EmailBody_UserMessage) + "({0}, {1}, {2}, {3}, {4})";

        public static string EmailBody_UserNote => nameof(EmailBody_UserNote) + "({0})";

        public static string EmailBody_UserDescription => nameof(EmailBody_UserDescription) + "({0})";

        public static string EmailBody_Footer => nameof(EmailBody_Footer);

        public static string ExceptionMessage_Error => nameof(ExceptionMessage_Error);

        public static string EmailBody_LineBreak => nameof(EmailBody_LineBreak);

        public static string EmailBody_ExceptionDetail_HtmlTableContent => nameof(EmailBody_ExceptionDetail_HtmlTableContent) + "({0}, {1})";

        public static string EmailBody_InnerException => nameof(EmailBody_InnerException) + "({0})";

        public static string EmailBody_ExceptionDetail => nameof(EmailBody_ExceptionDetail) + "({0}, {1})";
    }
}

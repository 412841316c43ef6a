namespace PortfolioManager.Presenter.CrashReport
{
    /// <summary>
    /// HTML templates of the crash report (saved as a file or sent as the e-mail body). The
    /// program's own texts for them are not in its sources and none are made up here: each
    /// template is its name as a marker plus the markup that places the values its callers pass
    /// ({0}, {1}, ... in their order).
    /// </summary>
    internal static class Resources
    {
        /// <summary>Application name, version, OS, framework version, exception.</summary>
        public static string EmailBody_UserMessage => "<html><body><p>" + nameof(EmailBody_UserMessage) + "</p><table><tr><td>{0}</td></tr><tr><td>{1}</td></tr><tr><td>{2}</td></tr><tr><td>{3}</td></tr></table>{4}";

        /// <summary>The log entries.</summary>
        public static string EmailBody_UserNote => "<p>" + nameof(EmailBody_UserNote) + "</p><p>{0}</p>";

        /// <summary>The user's description.</summary>
        public static string EmailBody_UserDescription => "<p>" + nameof(EmailBody_UserDescription) + "</p><p>{0}</p>";

        public static string EmailBody_Footer => "<p>" + nameof(EmailBody_Footer) + "</p></body></html>";

        /// <summary>The name of the exception type's row.</summary>
        public static string ExceptionMessage_Error => nameof(ExceptionMessage_Error);

        public static string EmailBody_LineBreak => "<br/>";

        /// <summary>A name and a value.</summary>
        public static string EmailBody_ExceptionDetail_HtmlTableContent => "<tr><td>{0}</td><td>{1}</td></tr>";

        /// <summary>A name and an HTML-encoded value.</summary>
        public static string EmailBody_ExceptionDetail => "<div><b>{0}</b>: {1}</div>";

        /// <summary>The inner exception, already rendered.</summary>
        public static string EmailBody_InnerException => "<blockquote>" + nameof(EmailBody_InnerException) + "{0}</blockquote>";
    }
}

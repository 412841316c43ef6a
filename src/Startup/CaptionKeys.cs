namespace PortfolioManager.Culture
{
    /// <summary>
    /// Keys of the captions the start-up shows (splash screen stages, backup rollback dialogs,
    /// unexpected errors). Each key is its own name; L.Caption turns a key into its caption.
    /// </summary>
    internal static class CommonStringKeys
    {
        public const string SPLASHSCREEN_LOADINGCREATINGDATABASE = nameof(SPLASHSCREEN_LOADINGCREATINGDATABASE);
        public const string SPLASHSCREEN_LOADINGSETLANGUAGE = nameof(SPLASHSCREEN_LOADINGSETLANGUAGE);
        public const string BACKUPEDITOR_ROLLBACKQUESTION = nameof(BACKUPEDITOR_ROLLBACKQUESTION);
        public const string BACKUPEDITOR_ROLLBACKTITLE = nameof(BACKUPEDITOR_ROLLBACKTITLE);
        public const string BACKUPEDITOR_ROLLBACKNOTAVAIL = nameof(BACKUPEDITOR_ROLLBACKNOTAVAIL);
        public const string BACKUPEDITOR_ROLLBACKERROR = nameof(BACKUPEDITOR_ROLLBACKERROR);
        public const string BACKUPEDITOR_ROLLBACKSUCCESS = nameof(BACKUPEDITOR_ROLLBACKSUCCESS);
        public const string BACKUPEDITOR_ROLLBACKCAPTION = nameof(BACKUPEDITOR_ROLLBACKCAPTION);
        public const string BACKUPEDITOR_ROLLBACKEXCEPTION = nameof(BACKUPEDITOR_ROLLBACKEXCEPTION);
        public const string ERROR_UNEXPECTED = nameof(ERROR_UNEXPECTED);
    }

    /// <summary>
    /// Caption lookup by key. The program's caption table is not part of its sources, and no text
    /// is put in its place: a caption comes back as a marker made from its key alone, so each
    /// caption stays distinct, like the program's other hidden strings.
    /// </summary>
    internal static class L
    {
        public static string Caption(string key)
        {
            return "C:" + key;
        }
    }
}

namespace PortfolioManager.Presenter
{
    /// <summary>
    /// Texts of the account picker dialog. The texts themselves are not in the program, so each
    /// gives a marker made of its name.
    /// </summary>
    internal static class Resources
    {
        public static string SelectAccountObjectPresenterTitle => nameof(SelectAccountObjectPresenterTitle);

        public static string SelectAccountObjectPresenterDescription => nameof(SelectAccountObjectPresenterDescription);

        public static string SelectAccountObjectNothingselectedMessage => nameof(SelectAccountObjectNothingselectedMessage);
    }
}

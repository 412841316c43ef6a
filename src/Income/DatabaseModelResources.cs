// Named texts of the database-model editors. Their texts are not in the program's files, so each
// comes back as a marker made of its key (as ResourceStrings does with its numbers).

namespace PortfolioManager.Resources
{
    internal static class DatabaseModelResources
    {
        public static string NoLabel => nameof(NoLabel);
    }
}

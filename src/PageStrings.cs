/// <summary>
/// Named texts of the chart pages. Their texts are not in the program's files, so each comes back
/// as a marker made of its key (as ResourceStrings does with its numbers).
/// </summary>
internal static class PageStrings
{
    public static string ImpossibleToRemoveSeriesWithTheFollowingName => nameof(ImpossibleToRemoveSeriesWithTheFollowingName);

    public static string TooManyPointsToBeRendered => nameof(TooManyPointsToBeRendered);
}

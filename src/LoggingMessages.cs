/// <summary>
/// Named texts of the log lines: the category and component a log line is filed under. The texts
/// behind the names are not in the program, so each gives its own name as a marker.
/// </summary>
public static class LoggingMessages
{
    public static string DataFeedEngineCategory => nameof(DataFeedEngineCategory);

    public static string DataFeedEngineComponent => nameof(DataFeedEngineComponent);
}

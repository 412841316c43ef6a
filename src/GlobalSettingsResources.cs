/// <summary>
/// Named texts of the global settings (market and other name checks). The texts behind the names
/// are not in the program, so each gives its own name as a marker.
/// </summary>
public static class GlobalSettingsResources
{
    public static string NameMustBeUniqueMessage => nameof(NameMustBeUniqueMessage);
}

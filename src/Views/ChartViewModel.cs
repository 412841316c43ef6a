namespace Views
{
    /// <summary>
    /// The data context the chart window's XAML gives itself. The window binds nothing to it and
    /// no file of the program says what it holds, so it is the plain object, with no members.
    /// </summary>
    public sealed class ChartViewModel
    {
    }
}

namespace Views
{
    /// <summary>
    /// Base of the window that creates a testing data set.
    /// </summary>
    public abstract class TestingDataSetWindowBase : CentralApplicationWindow
    {
    }
}

namespace Views
{
    /// <summary>
    /// Base of a formula parameter editor window; the decoration window supplies the (empty) XAML frame and the reference data dialogs.
    /// </summary>
    public abstract class ParameterWindowBase : BaseDecorationWindow
    {
    }
}

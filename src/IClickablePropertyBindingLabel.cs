/// <summary>
/// A summary label bound to a property path that also runs a command when clicked.
/// </summary>
public interface IClickablePropertyBindingLabel : ILabelClickable, IPropertyBinding
{
}

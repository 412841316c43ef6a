/*
 * Parameter view model for bool parameter objects. Construction is left to the shared base, and
 * the title reads Values.
 */
using PortfolioManager.DatabaseModel.Formula;

public sealed class NewBoolParameterViewModel : ParameterObjectViewModel<BoolParameterObject>
{
    public NewBoolParameterViewModel(IParameterEditor editor, UserSession session, IObjectCollection<ParameterBaseObject> parameters)
        : base(editor, session, parameters)
    {
    }

    public override string Title => "Values";
}

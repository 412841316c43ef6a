/// <summary>
/// Window that lists validation or load errors for the errors view model.
/// </summary>
public interface IErrorsHost : IView
{
}

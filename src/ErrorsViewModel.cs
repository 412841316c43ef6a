/// <summary>
/// Passes the host to ViewHolder and exposes the given errors object unchanged through Errors for
/// binding.
/// </summary>
public sealed class ErrorsViewModel : ViewHolder<IErrorsHost>
{
    private readonly PortfolioManager.Util.Errors errors;

    public ErrorsViewModel(IErrorsHost host, PortfolioManager.Util.Errors errors)
        : base(host)
    {
        this.errors = errors;
    }

    public PortfolioManager.Util.Errors Errors { get { return this.errors; } }
}

using DevExpress.Xpf.Charts;

/// <summary>
/// To ensure the EndInit() method of chart control is called.
/// </summary>
public sealed class ChartInitScope : System.IDisposable
{
    private bool _disposed = false;

    private readonly ChartControl _charControl;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChartInitScope"/> class.
    /// </summary>
    /// <param name="charControl">The chart control.</param>
    public ChartInitScope(ChartControl charControl)
    {
        this._disposed = false;
        this._charControl = charControl;
        charControl.BeginInit();
    }

    /// <summary>
    /// Disposes the instance of this class.
    /// </summary>
    public void Dispose() 
    {
        // The flag makes EndInit run once, even if Dispose is called more than once.
        if (!this._disposed)
        {
            this._charControl.EndInit();

            this._disposed = true;
        }
    }
}

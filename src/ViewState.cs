/// <summary>
/// Holds a view's enabled flag and scale. A new instance starts enabled with scale 0, and the
/// setters store any value without checks.
/// </summary>
public sealed class ViewState
{
    private bool   enabled;
    private double scale;

    public ViewState()
    {
        SetScale(0d);
        SetEnabled(true);
    }

    public bool GetEnabled() => enabled;

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public double GetScale() => scale;

    public void SetScale(double value)
    {
        scale = value;
    }
}

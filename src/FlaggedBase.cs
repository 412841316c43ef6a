/// <summary>
/// Holds a settable boolean flag, which starts as false, alongside a UsageCounter built with false
/// that callers retrieve through GetStateHolder.
/// </summary>
public abstract class FlaggedBase
{
    private bool _isRunning;
    private readonly UsageCounter _dispatcherGuard;

    protected FlaggedBase()
    {
        this.SetFlag(false);
        this._dispatcherGuard = new UsageCounter(false);
    }

    public bool IsFlagSet()
    {
        return this._isRunning;
    }

    public void SetFlag(bool isRunning)
    {
        this._isRunning = isRunning;
    }

    public UsageCounter GetStateHolder()
    {
        return this._dispatcherGuard;
    }
}

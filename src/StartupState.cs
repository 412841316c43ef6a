/// <summary>
/// Static pair of flags, initialized and activated, shared by all callers and read and written
/// through their own accessors; both start false.
/// </summary>
internal sealed class StartupState
{
    private static bool _IsInitialized;
    private static bool _IsActivated;

    public static bool GetIsInitialized()
    {
        return _IsInitialized;
    }
    public static void SetIsInitialized(bool val)
    {
        _IsInitialized = val;
    }

    public static bool GetIsActivated()
    {
        return _IsActivated;
    }

    public static void SetIsActivated(bool val)
    {
        _IsActivated = val;
    }


   


}

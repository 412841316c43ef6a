using System.Globalization;

public sealed class CultureHelper
{
    #region Static members

    /// <summary>
    /// Return a culture for specific key language regardg of possibility of its absence
    /// </summary>
    /// <param name="key">Culture key name</param>
    /// <returns>Culture information by provided key</returns>
    public static CultureInfo GetCultureOrDefault(string key)
    {
        CultureInfo cultureInfo;

        // An unknown culture name falls back to the invariant culture. A null key is not caught
        // here, because GetCultureInfo throws ArgumentNullException for it.
        try
        {
            cultureInfo = CultureInfo.GetCultureInfo(key);
        }
        // in the worst case we will have invariant culture
        catch (CultureNotFoundException)
        {
            cultureInfo = CultureInfo.InvariantCulture;
        }

        return cultureInfo;
    }

    /// <summary>
    /// Sets the provided culture as the current culture for the balance of the thread using invariant culture if provided key is incorrect
    /// </summary>
    /// <param name="key">Culture key name</param>
    public static void ApplyCulture(string key)
    {
        var cultureInfo = GetCultureOrDefault(key);

        // The two defaults cover threads created later, and the last two lines cover the thread
        // that calls this method. Only threads created after this call get the new defaults.
        CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
        CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
        CultureInfo.CurrentCulture = cultureInfo;
        CultureInfo.CurrentUICulture = cultureInfo;
    }

    #endregion // Static members
}

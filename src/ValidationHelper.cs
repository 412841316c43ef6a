/// <summary>
/// Returns false at the first null element; an empty array yields true.
/// </summary>
public static class ValidationHelper
{
    public static bool AreAllNotNull(this object[] parameters)
    {
        foreach (object variable in parameters)
        {
            if (variable == null)
                return false;
        }
        return true;
    }
}

/*
 * Holds an owner, an id array and date data, with a cast helper.
 */
using System.Diagnostics;

public class ComponentBase
{
    public Owner Owner;
    public int[] Ids;
    public DateSpan Data;

    [DebuggerStepThrough]
    public T CastTo<T>() where T : ComponentBase
    {
        return (T) this;
    }
}

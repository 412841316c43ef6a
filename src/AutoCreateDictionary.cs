/*
 * Dictionary that creates and stores a default-constructed value the first time a missing key is
 * requested.
 */
using System.Collections.Generic;


public class AutoCreateDictionary<T0,T1>:Dictionary<T0,T1>  where T1:new()
{
    public T1 GetOrCreate(T0 key)
    {
        T1 result;

        if (!TryGetValue(key, out result))
        {
            result = new T1();
            Add(key, result);
        }

        return result;
    }
}

/// <summary>
/// Reports a count of keys as an int.
/// </summary>
public interface IKeyCounter
{
    int GetKeyCount();
}

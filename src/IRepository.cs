/// <summary>
/// Saves an item of reference type T, or tries to load one and reports success as a bool.
/// </summary>
public interface IRepository<T> where T : class
{
    void Save(T item);
    bool TryLoad(out T item);
}

/// <summary>
/// Tries to resolve an object to a formula value, reporting success as a bool.
/// </summary>
public interface IValueResolver {
    bool TryResolve(object arg, out FormulaValue info);
}

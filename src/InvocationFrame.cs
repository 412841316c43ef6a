/// <summary>
/// Value type pairing a cached method target with its argument values.
/// </summary>
internal struct InvocationFrame {
    public MethodCacheEntry Target;
    public FormulaValue[] Arguments;
}

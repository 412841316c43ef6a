/// <summary>
/// Reports whether it is active, returns an untyped value, and resets.
/// </summary>
internal interface IResettable {
    bool IsActive();
    object GetValue();
    void Reset();
}

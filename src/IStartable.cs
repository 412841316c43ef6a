/// <summary>
/// Task that is started through a single Execute call.
/// </summary>
internal interface IStartable
{
    void Execute();
}

using System;
using System.ComponentModel;

/// <summary>
/// The source of the log file's block transforms, which only the hidden code makes: each call
/// gives a transform; disposing the source ends it.
/// </summary>
internal abstract class SessionHandle : IDisposable
{
    public abstract BlockTransformBase CreateTransform();

    public abstract void Dispose();
}

/// <summary>
/// A licence the licence provider builds from a licence check. Only the hidden licence code makes
/// one.
/// </summary>
public abstract class PayloadLoader : License
{
}

/// <summary>
/// The data session manager's account lookup service, handed out by GetAccountSource. Only the
/// hidden start-up code sets it.
/// </summary>
public sealed class LookupDispatcher
{
}

/// <summary>
/// A persistent model object that the model layer treats as an entity of its own (the currency
/// conversion rate).
/// </summary>
public interface IModelEntity
{
}

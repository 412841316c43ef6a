/// <summary>
/// A window that edits one custom grid column; the column editor refreshes it.
/// </summary>
public interface IEntity : IReferenceDataListener
{
}

/// <summary>
/// The window of the custom grid column editor.
/// </summary>
public interface BusinessModelContext : IEntity
{
}

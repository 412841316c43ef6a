/// <summary>
/// Save states; None is zero and the default, followed by Saved, Updated and Deleted.
/// </summary>
public enum SaveState
{
    None,
    Saved,
    Updated,
    Deleted,
}

/// <summary>
/// Host of the include editor, which lists the names already taken.
/// </summary>
public interface IIncludeWindow : INameList
{
}

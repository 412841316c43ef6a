/// <summary>
/// Host of the account transaction editor.
/// </summary>
public interface IAccountTransactionEditorHost : ILoadable
{
}

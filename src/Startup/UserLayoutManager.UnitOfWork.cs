using DevExpress.Xpo;

public sealed partial class UserLayoutManager
{
    /// <summary>
    /// The unit of work of the manager's session, which holds its categories and layouts; the
    /// layout bar commits through it.
    /// </summary>
    public UnitOfWork GetUnitOfWork()
    {
        return GetDataSession().CreateUnitOfWork();
    }
}

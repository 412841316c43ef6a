using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

/// <summary>
/// The status messages of one user's session. New messages go into the session's unit of work and
/// are saved with its next commit; acknowledging only marks them, clearing deletes and commits.
/// </summary>
public sealed class StatusMessageStore : DataSourceBase
{
    private const int MaxMessageLength = 512;

    private readonly UserObject _userObject;
    private readonly DeferredValue<IObjectCollection<StatusMessageObject>> _messages;

    public StatusMessageStore(IDataSession parent, bool readOnly, UserObject userObject) : base(parent, readOnly)
    {
        _userObject = userObject;
        _messages = new DeferredValue<IObjectCollection<StatusMessageObject>>(delegate
        {
            CriteriaOperator getCriteria(UnitOfWork u)
            {
                var xpQuery = new XPQuery<StatusMessageObject>(u);
                return xpQuery.TransformExpression(m => m.UserObject == DataSourceBase.GetObjectInSession(u, userObject));
            }

            var dataSource = parent.GetCollection<StatusMessageObject>(getCriteria);
            WatchCollection(dataSource, Views.MessageType.ReloadStatusMessages);

            return dataSource;
        });
    }

    public ReadOnlyCustomBindingList<StatusMessageObject> StatusMessageObjects => _messages.Value.DatabaseModelObjectCollection;

    /// <summary>
    /// The full text is kept in Data (shown in the details window); Message holds at most its
    /// first 512 characters.
    /// </summary>
    public void AddStatusMessage(bool isPublic, MessageType messageType, string message)
    {
        var unitOfWork = GetDataSession().CreateUnitOfWork();
        new StatusMessageObject(unitOfWork)
        {
            UserObject = DataSourceBase.GetObjectInSession(unitOfWork, _userObject),
            IsPublic = isPublic,
            MessageType = messageType,
            Message = message != null && message.Length > MaxMessageLength ? message.Substring(0, MaxMessageLength) : message,
            Data = message
        };
    }

    public void ProcessErrorTask(bool isPublic, MessageType messageType, string message) => AddStatusMessage(isPublic, messageType, message);

    public void AcknowledgeAll()
    {
        foreach (var statusMessage in StatusMessageObjects)
            statusMessage.IsMarkedForDeletion = true;
    }

    public void ClearAcknowledged()
    {
        Delete(StatusMessageObjects.Where(m => m.IsMarkedForDeletion).ToList());
    }

    public void ClearAll()
    {
        Delete(StatusMessageObjects.ToList());
    }

    private void Delete(System.Collections.Generic.List<StatusMessageObject> statusMessages)
    {
        var unitOfWork = GetDataSession().CreateUnitOfWork();
        foreach (var statusMessage in statusMessages)
        {
            _messages.Value.Remove(statusMessage);
            DataSourceBase.GetObjectInSession(unitOfWork, statusMessage).Delete();
        }
        unitOfWork.CommitChanges();
    }
}

/*
 * Keeps one user's alert results for a data session as a lazily loaded collection, filtered to
 * that user and sorted newest first. The constructor only builds the loader and subscribes to
 * ReloadAlertResults. The first GetResults call runs the query, registers a factory for new
 * results and watches the collection for that message. Refresh and ProcessAlertResult reuse this
 * cached collection.
 */
using System;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using Views;

public sealed class AlertResultStore : DataSourceBase {
    private readonly DeferredValue<IObjectCollection<AlertResultObject>> results;

    public AlertResultStore(IDataSession a, bool b, UserObject o) : base(a, b) {
        this.results = this.CreateResultsLoader(a, o);
        this.SubscribeReload(Views.MessageType.ReloadAlertResults);
    }

    private static ObjectFactory<AlertResultObject> CreateFactory(UserObject user) {
        return new ObjectFactory<AlertResultObject>((unitOfWork, arguments) => {
            // Creation fails with an ArgumentException unless the validator accepts the arguments
            // against the single AlertObject type, whose first argument becomes the alert.
            if (!ArgumentValidator.Validate(false, arguments, new Type[] { typeof(AlertObject) }))
                throw new ArgumentException(ResourceStrings.GetMessage(-467427430));
            AlertResultObject result = new AlertResultObject(unitOfWork);
            // The captured user is fetched into the creating unit of work so the reference belongs
            // to that session.
            result.UserObject = DataSourceBase.GetObjectInSession<UserObject>(unitOfWork, user);
            result.AlertObject = (AlertObject) arguments[0];
            return result;
        });
    }

    private DeferredValue<IObjectCollection<AlertResultObject>> CreateResultsLoader(IDataSession session, UserObject user) {
        return new DeferredValue<IObjectCollection<AlertResultObject>>(() => {
            IObjectCollection<AlertResultObject> collection = session.GetCollection<AlertResultObject>(unitOfWork =>
                new XPQuery<AlertResultObject>(unitOfWork).TransformExpression(x => x.UserObject == DataSourceBase.GetObjectInSession<UserObject>(unitOfWork, user)));
            collection.RegisterCollection(typeof(AlertResultObject), CreateFactory(user));
            // Comparing second to first sorts descending, so a result created at 10:00 comes
            // before one from 09:00.
            collection.Sort((first, second) => second.CreatedAt.CompareTo(first.CreatedAt));
            this.WatchCollection<AlertResultObject>(collection, new Views.MessageType[] { Views.MessageType.ReloadAlertResults });
            return collection;
        });
    }

    public IObjectCollection<AlertResultObject> GetResults() {
        return this.results.Value;
    }

    public IReadOnlyModelCollection<AlertResultObject, AlertResultObject> ProcessAlertResult(AlertResultObject arg_G) {
        IDataSession session = this.GetDataSession();
        IObjectCollection<AlertResultObject> alertResults = this.GetResults();
        return session.GetChildCollection<AlertResultObject, AlertResultObject>(alertResults, arg_G);
    }

    public override void Refresh() {
        // Only an already loaded collection is refreshed, so Refresh never triggers the first
        // query; listeners are notified either way.
        if (this.results.IsValueCreated()) {
            this.results.Value.Refresh();
        }
        this.RaiseRefreshed(this, EventArgs.Empty);
    }
}

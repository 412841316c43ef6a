using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// The testing data sets of one user, loaded on first use. A new set belongs to that user as the
/// creating unit of work sees it.
/// </summary>
public sealed class TestingDataSetProvider : DataSourceBase
{
    private readonly DeferredValue<IObjectCollection<TestingDataSetObject>> dataSets;

    public TestingDataSetProvider(IDataSession dataSession, bool editMode, UserObject user) : base(dataSession, editMode)
    {
        dataSets = new DeferredValue<IObjectCollection<TestingDataSetObject>>(() =>
        {
            var collection = dataSession.GetCollection<TestingDataSetObject>(unitOfWork => new XPQuery<TestingDataSetObject>(unitOfWork).TransformExpression(d => d.UserObject == GetObjectInSession(unitOfWork, user)));
            collection.RegisterCollection(typeof(TestingDataSetObject), new ObjectFactory<TestingDataSetObject>((unitOfWork, arguments) => new TestingDataSetObject(unitOfWork)
            {
                UserObject = GetObjectInSession(unitOfWork, user)
            }));
            return collection;
        });
    }

    public IObjectCollection<TestingDataSetObject> GetLazyDataSet() => dataSets.Value;

    /// <summary>
    /// The set a "new testing data set" window adds to.
    /// </summary>
    public IObjectSet<TestingDataSetObject> GetDataSetHandle()
    {
        return GetDataSession().CreateQuery<TestingDataSetObject>(GetLazyDataSet());
    }

    public IReadOnlyModelCollection<TestingDataSetObject, TestingDataSetObject> CreateDataSetQuery(IObjectCollection<TestingDataSetObject> dataSetCollection, TestingDataSetObject dataSet)
    {
        return GetDataSession().GetChildCollection<TestingDataSetObject, TestingDataSetObject>(dataSetCollection, dataSet);
    }

    public IReadOnlyModelCollection<TestingDataSetObject, TestingDataSetObject> CreateRelatedDataSet(TestingDataSetObject dataSet)
    {
        return CreateDataSetQuery(GetLazyDataSet(), dataSet);
    }

    /// <summary>
    /// Logs the changes a user makes to testing data sets.
    /// </summary>
    public static ModelChangeLogger<TestingDataSetObject> CreateSearch(UserObject user, IObjectEvents<TestingDataSetObject> events)
    {
        return new ModelChangeLogger<TestingDataSetObject>(user, true, "Testing Data Set", events);
    }

    /// <summary>
    /// Matches on the user and the exact name.
    /// </summary>
    public static IEnumerable<TestingDataSetObject> QueryDataSets(UnitOfWork unitOfWork, bool inTransaction, UserObject user, string name)
    {
        return new XPQuery<TestingDataSetObject>(unitOfWork, inTransaction).Where(d => d.UserObject == user && d.Name == name);
    }

    /// <summary>
    /// A new set in the handle with the sample's name, description, domain and a copy of each of
    /// its values (of the same kind, filled by the value's own MapFrom).
    /// </summary>
    public static TestingDataSetObject SyncDataSetValues(IObjectSet<TestingDataSetObject> dataSetHandle, TestingDataSetObject sample)
    {
        var copy = dataSetHandle.GetByKeys<TestingDataSetObject>(new object[0]);
        copy.Name = sample.Name;
        copy.Description = sample.Description;
        copy.DomainKey = sample.DomainKey;
        foreach (var value in sample.TestingValueBaseObjects)
        {
            var valueCopy = (TestingValueBaseObject)Activator.CreateInstance(value.GetType(), copy.Session);
            valueCopy.MapFrom(value);
            copy.TestingValueBaseObjects.Add(valueCopy);
        }
        return copy;
    }

    public override void Refresh()
    {
        // Refreshing only an already-loaded collection avoids forcing a load; listeners are told
        // either way.
        if (dataSets.IsValueCreated())
        {
            GetLazyDataSet().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}

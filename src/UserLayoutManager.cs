/*
 * Manages one user's layouts for one layout type and identifier. Each collection is built lazily
 * from the data session, filtered to records without a deletion mark, and given a factory so that
 * new objects get the right owner. The constructor resolves the matching category right away, and
 * the layout collection is bound to that category. Other methods mark records for deletion, keep
 * track of the single default layout and expose child collections for binding.
 */
#region Using Directives

using System;
using System.Linq;

using DevExpress.Data.Filtering;
using DevExpress.Xpo;

using PortfolioManager.DatabaseModel;

#endregion

public sealed partial class UserLayoutManager : DataSourceBase
{
    #region Instance Management

    /// <summary>
    /// The order of assignments matters. The factories read LayoutType and Identifier, the category
    /// lookup reads the category collection, and the layout collection needs the category.
    /// </summary>
    public UserLayoutManager(IDataSession dataSession, bool mode, UserObject userObject, LayoutType layout, string identifier) : base(dataSession, mode)
    {
        LayoutType = layout;
        Identifier = identifier;
        LazyLayoutCategoryCollection = GetLazyLayoutCategoryCollection(dataSession, userObject);
        DetailLayoutCategoryObject = GetDetailLayoutCategoryObject(layout, identifier);
        // GetCategory reads the deferred category's Value here, so the category lookup runs during
        // construction rather than on first use.
        LazyDatabaseModelObjectCollection = GetLazyDatabaseModelObjectCollection(dataSession, GetCategory());
    }

    #endregion

    #region Layout

    private IObjectCollection<LayoutCategoryObject> LayoutCategoryCollection => LazyLayoutCategoryCollection.Value;

    /// <summary>
    /// SingleOrDefault throws if more than one category matches. When none matches, it falls back
    /// to GetByKeys with an empty key array.
    /// </summary>
    private DeferredValue<LayoutCategoryObject> GetDetailLayoutCategoryObject(LayoutType layout, string identifier) => new DeferredValue<LayoutCategoryObject>(() => LayoutCategoryCollection.DatabaseModelObjectCollection.SingleOrDefault(category => category.LayoutType == layout && category.Identifier == identifier) ?? LayoutCategoryCollection.GetByKeys<LayoutCategoryObject>(Array.Empty<object>()));

    private LayoutType LayoutType { get; }

    private string Identifier { get; }

    private DeferredValue<LayoutCategoryObject> DetailLayoutCategoryObject { get; }

    #endregion

    #region Layout Category

    private DeferredValue<IObjectCollection<LayoutCategoryObject>> GetLazyLayoutCategoryCollection(IDataSession dataSession, UserObject userObject) => new DeferredValue<IObjectCollection<LayoutCategoryObject>>(() =>
    {
        // The factory ignores its keys argument. It copies the user into the target unit of work
        // with GetObjectInSession and stamps the manager's type and identifier onto the new
        // category.
        ObjectFactory<LayoutCategoryObject> objectFactory = new ObjectFactory<LayoutCategoryObject>((UnitOfWork unitOfWork, object[] keys) => new LayoutCategoryObject(unitOfWork) { UserObject = GetObjectInSession(unitOfWork, userObject), LayoutType = LayoutType, Identifier = Identifier });
        // The criteria are built for each unit of work, so the user is compared as that session's
        // own instance.
        Func<UnitOfWork, CriteriaOperator> criteria = unitOfWork => new XPQuery<LayoutCategoryObject>(unitOfWork).TransformExpression(category => category.UserObject == GetObjectInSession(unitOfWork, userObject) && category.MarkedForDeletionRecord == null);
        IObjectCollection<LayoutCategoryObject> layoutCategoryCollection = dataSession.GetCollection<LayoutCategoryObject>(criteria);
        layoutCategoryCollection.RegisterCollection(typeof(LayoutCategoryObject), objectFactory);

        return layoutCategoryCollection;
    });

    private DeferredValue<IObjectCollection<LayoutCategoryObject>> LazyLayoutCategoryCollection { get; }

    #endregion

    #region Layout Object

    private DeferredValue<IObjectCollection<LayoutObject>> GetLazyDatabaseModelObjectCollection(IDataSession dataSession, LayoutCategoryObject layoutCategoryObject) => new DeferredValue<IObjectCollection<LayoutObject>>(() =>
    {
        // New layouts are attached to the category that was resolved in the constructor, as mapped
        // into the creating unit of work.
        ObjectFactory<LayoutObject> objectFactory = new ObjectFactory<LayoutObject>((UnitOfWork unitOfWork, object[] keys) => new LayoutObject(unitOfWork) { LayoutCategoryObject = GetObjectInSession(unitOfWork, layoutCategoryObject) });
        Func<UnitOfWork, CriteriaOperator> criteria = unitOfWork => new XPQuery<LayoutObject>(unitOfWork).TransformExpression(layout => layout.LayoutCategoryObject == GetObjectInSession(unitOfWork, layoutCategoryObject) && layout.MarkedForDeletionRecord == null);
        IObjectCollection<LayoutObject> layoutObjectCollection = dataSession.GetCollection<LayoutObject>(criteria);
        layoutObjectCollection.RegisterCollection(typeof(LayoutObject), objectFactory);

        return layoutObjectCollection;
    });

    private DeferredValue<IObjectCollection<LayoutObject>> LazyDatabaseModelObjectCollection { get; }

    public bool TryGetDefaultLayout(out LayoutObject layoutObject)
    {
        // SingleOrDefault throws if more than one layout in the collection is marked as default.
        layoutObject = GetLayoutObjects().DatabaseModelObjectCollection.Where(layout => layout.IsDefault).SingleOrDefault();

        return layoutObject != null;
    }

    public bool HasDefaultLayout()
    {
        bool result = TryGetDefaultLayout(out _);

        return result;
    }

    public void MarkCategoryForDeletion()
    {
        // The mark holds the category's own Oid. Any non-null mark hides the category from the
        // collection criteria and selects it for DeleteMarkedRecords.
        GetCategory().MarkedForDeletionRecord = GetCategory().Oid;
    }

    public void MarkLayoutForDeletion(LayoutObject layoutObject)
    {
        layoutObject.MarkedForDeletionRecord = layoutObject.Oid;
        // Clearing IsDefault keeps a layout that is waiting for deletion from still counting as
        // the default.
        layoutObject.IsDefault = false;
    }

    public void SetDefaultLayout(LayoutObject layoutObject)
    {
        // The loop clears only the first default it finds and then stops, so it relies on there
        // being at most one default. If the given layout is already the default, it is cleared
        // here and set again below.
        foreach (LayoutObject layout in GetLayoutObjects().DatabaseModelObjectCollection)
        {
            if (layout.IsDefault)
            {
                layout.IsDefault = false;
                break;
            }
        }

        layoutObject.IsDefault = true;
    }

    public IObjectCollection<LayoutObject> GetLayoutObjects() => LazyDatabaseModelObjectCollection.Value;

    public LayoutCategoryObject GetCategory() => DetailLayoutCategoryObject.Value;

    #endregion

    #region Base

    private IReadOnlyModelCollection<LayoutCategoryObject, LayoutCategoryObject> CreateCategoryAssociation(LayoutCategoryObject layoutCategoryObject)
    {
        // The child collection comes from the category collection, with the given category as its
        // parent.
        return GetDataSession().GetChildCollection<LayoutCategoryObject, LayoutCategoryObject>(LayoutCategoryCollection, layoutCategoryObject);
    }

    public IReadOnlyModelCollection<LayoutCategoryObject, LayoutCategoryObject> GetCategoryAssociation()
    {
        return CreateCategoryAssociation(GetCategory());
    }

    public IObjectSet<LayoutObject> GetLayoutObjectsView()
    {
        // The query view is built over the same lazily created layout collection, so calling this
        // loads that collection.
        return GetDataSession().CreateQuery<LayoutObject>(GetLayoutObjects());
    }

    public IReadOnlyModelCollection<LayoutObject, LayoutObject> CreateLayoutAssociation(LayoutObject layoutObject)
    {
        return GetDataSession().GetChildCollection<LayoutObject, LayoutObject>(GetLayoutObjects(), layoutObject);
    }

    public IReadOnlyModelCollection<LayoutObject, LayoutObject> CreateLayoutBinding(LayoutObject layoutObject)
    {
        // The child source is returned as a read-only model collection, and callers see it only
        // through that interface.
        IModelSource<LayoutObject, LayoutObject> modelSource = GetDataSession().GetChildSource<LayoutObject, LayoutObject>(GetLayoutObjects(), layoutObject);

        return modelSource;
    }

    #endregion
}

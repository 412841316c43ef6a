/*
 * Looks up, lists and permanently removes saved layouts and layout categories. Lookups filter a
 * layout by its category, its name and a null deletion mark, so layouts that are marked but not
 * yet removed are skipped. DeleteMarkedRecords later removes every category and layout whose mark
 * is set, in a single unit of work. CreateLayoutCollection builds a change logger for layouts that
 * belong to one user.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;

using DevExpress.Xpo;

using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

#endregion

public sealed partial class UserLayoutManager
{
    public static ModelChangeLogger<LayoutObject> CreateLayoutCollection(UserObject userObject, IObjectEvents<LayoutObject> objectEvents)
    {
        // The logger gets the user, false as its second argument, a resource message and the
        // caller's event sink.
        return new ModelChangeLogger<LayoutObject>(userObject, false, ResourceStrings.GetMessage(-467429720), objectEvents);
    }

    /// <summary>
    /// The query is deferred and only runs when it is enumerated. Name must equal the given string
    /// exactly, and the category is matched by Oid rather than by object reference.
    /// </summary>
    public static IEnumerable<LayoutObject> QueryLayouts(UnitOfWork unitOfWork, bool useDeferredDeletion, TypeSafeObjectID<LayoutCategoryObject> typeSafeID, string layoutframeworkConstantsIdentifierString)
    {
        // useDeferredDeletion is passed straight to the XPQuery constructor and is not read
        // anywhere else.
        return new XPQuery<LayoutObject>(unitOfWork, useDeferredDeletion).Where(layoutObject => layoutObject.LayoutCategoryObject.Oid == typeSafeID.Oid && layoutObject.Name == layoutframeworkConstantsIdentifierString && layoutObject.MarkedForDeletionRecord == null);
    }

    public static bool TryGetLayout(UnitOfWork unitOfWork, bool useDeferredDeletion, TypeSafeObjectID<LayoutCategoryObject> typeSafeID, string layoutframeworkConstantsIdentifierString, out LayoutObject layoutObject)
    {
        IEnumerable<LayoutObject> layoutObjectCollection = QueryLayouts(unitOfWork, useDeferredDeletion, typeSafeID, layoutframeworkConstantsIdentifierString);

        // FirstOrDefault takes the first match, so if two live layouts share a category and name,
        // either one may be returned.
        layoutObject = layoutObjectCollection.FirstOrDefault();

        return layoutObject != null;
    }

    /// <summary>
    /// Categories and layouts are deleted inside the same unit of work, so nothing reaches the
    /// database until the commit.
    /// </summary>
    public static void DeleteMarkedRecords()
    {
        using (UnitOfWork unitOfWork = new UnitOfWork())
        {
            DeleteMarkedCategories(unitOfWork);
            DeleteMarkedLayouts(unitOfWork);
            // If either delete step throws, the using block disposes the unit of work without
            // committing, and neither kind of deletion is saved.
            unitOfWork.CommitChanges();
        }
    }

    private static void DeleteMarkedCategories(UnitOfWork unitOfWork)
    {
        IQueryable<LayoutCategoryObject> layoutCategoryCollection = from layoutCategory in new XPQuery<LayoutCategoryObject>(unitOfWork)
                                                                    where layoutCategory.MarkedForDeletionRecord != null
                                                                    select layoutCategory;
        // ToList runs the query before Delete is called, so Delete gets a fixed list of objects
        // rather than a live query.
        unitOfWork.Delete(layoutCategoryCollection.ToList());
    }

    private static void DeleteMarkedLayouts(UnitOfWork unitOfWork)
    {
        IQueryable<LayoutObject> layoutCollection = from layout in new XPQuery<LayoutObject>(unitOfWork)
                                                    where layout.MarkedForDeletionRecord != null
                                                    select layout;
        unitOfWork.Delete(layoutCollection.ToList());
    }
}

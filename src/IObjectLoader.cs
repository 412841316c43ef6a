/*
 * Loads model objects of type T from a unit of work, using the given XPO class info.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PortfolioManager.DatabaseModel;

public interface IObjectLoader<T> where T : ModelObjectBase
{
    IEnumerable<T> LoadObjects(UnitOfWork unitOfWork, XPClassInfo classInfo);
}

/*
 * Object collection that can also return an inner collection through GetCollection.
 */
using PortfolioManager.DatabaseModel;

public interface IObjectCollectionHolder<T> : IObjectCollection<T>, IObjectEvents<T> where T : ModelObjectBase
{
    IObjectCollection<T> GetCollection();
}

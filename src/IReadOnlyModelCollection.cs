/*
 * Persistent set of T1 with object events; GetModels returns a ReadOnlyCollection typed to the
 * base T0, which T1 derives from.
 */
using System.Collections.ObjectModel;
using PortfolioManager.DatabaseModel;

public interface IReadOnlyModelCollection<T0, T1> : IPersistentObjectSet<T1>, IObjectEvents<T1> where T0 : ModelObjectBase where T1 : T0 {
    ReadOnlyCollection<T0> GetModels();
}

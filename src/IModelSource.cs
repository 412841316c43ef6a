/*
 * Read-only model collection that also returns the nested session it comes from.
 */
using PortfolioManager.DatabaseModel;

public interface IModelSource<T0, T1> : IReadOnlyModelCollection<T0, T1> where T0 : ModelObjectBase where T1 : T0 {
    INestedSession GetSource();
}

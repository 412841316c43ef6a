/// <summary>
/// Exposes a view model typed to the trade-account listener parameter.
/// </summary>
public interface IEditorHost<T0> where T0 : ITradeAccountListener {
    PortfolioViewModelBase<T0> This { get; }
}

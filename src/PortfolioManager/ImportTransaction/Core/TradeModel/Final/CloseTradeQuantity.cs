/*
 * Bindable record that links an open position to the import close trade that closes it, together
 * with the quantity closed; every property is set through SetProperty.
 */
using PortfolioManager.Util.Binding;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final
{
  public class CloseTradeQuantity : SimpleBindableObject
  {
    private IOpenTrade _openTrade;
    private ImportCloseTradeBase _importCloseTradeBase;
    private decimal _quantity;

    /// <summary>
    ///   position to close
    /// </summary>
    public IOpenTrade OpenTrade
    {
      get { return this._openTrade; }
      set { this.SetProperty(ref this._openTrade, value, nameof(OpenTrade)); }
    }

    /// <summary>
    ///   position is closed by this import trade
    /// </summary>
    public ImportCloseTradeBase ImportCloseTradeBase
    {
      get { return this._importCloseTradeBase; }
      set { this.SetProperty(ref this._importCloseTradeBase, value, nameof(this.ImportCloseTradeBase)); }
    }

    /// <summary>
    /// Amount of the open position closed by the import trade, stored as given.
    /// </summary>
    public decimal Quantity
    {
      get { return this._quantity; }
      set { this.SetProperty(ref this._quantity, value, nameof(Quantity)); }
    }
  }
}

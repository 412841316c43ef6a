/*
 * Creates one trade UI state and one trade expense UI state in its constructor and exposes them
 * through read-only properties, so every caller of a given holder sees the same two instances.
 */
using PortfolioManager.UI.Window.Trade.Entry.Common.CurrencyConversion;

public sealed class TradeStateHolder {
   private readonly TradeUserInterfaceState m_TradeUserInterfaceState;
   private readonly TradeExpenseUserInterfaceState m_TradeExpenseUserInterfaceState;

   public TradeStateHolder() {
      m_TradeUserInterfaceState = new TradeUserInterfaceState();
      m_TradeExpenseUserInterfaceState = new TradeExpenseUserInterfaceState();
   }

   public TradeUserInterfaceState TradeUserInterfaceState {
      get {
         return m_TradeUserInterfaceState;
      }
   }

   public TradeExpenseUserInterfaceState TradeExpenseUserInterfaceState {
      get {
         return m_TradeExpenseUserInterfaceState;
      }
   }
}

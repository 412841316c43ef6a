/// <summary>
/// Immutable generic wrapper around the selected trade expense object. It gives that object value
/// equality, so two holders for the same object compare equal and share a hash, and adds a text
/// form from a resource format string.
/// </summary>
internal sealed class TradeExpenseHolder<T0> {
   
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private readonly T0 selectedTradeExpenseObject;
   
   [System.Diagnostics.DebuggerHidden()]
   public TradeExpenseHolder(T0 selectedTradeExpenseObject) {
      this.selectedTradeExpenseObject = selectedTradeExpenseObject;
   }
   
   public T0 SelectedTradeExpenseObject {
      get {
         return this.selectedTradeExpenseObject;
      }
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override bool Equals(object obj) {
      TradeExpenseHolder<T0> other = obj as TradeExpenseHolder<T0>;
      if (other == null) {
         return false;
      }
      // EqualityComparer<T0>.Default uses T0's own Equals, which means reference identity unless
      // T0 overrides it.
      return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.selectedTradeExpenseObject, other.selectedTradeExpenseObject);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override int GetHashCode() {
      // The hash is the constant plus the value's hash, which keeps it consistent with Equals; a
      // null value adds 0.
      return 1777453284 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.selectedTradeExpenseObject);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override string ToString() {
      T0 value = this.selectedTradeExpenseObject;
      object[] values = new object[] {
         value != null ? value.ToString() : null
      };
      return System.String.Format(null, ResourceStrings.Lookup(-467454624), values);
   }
}

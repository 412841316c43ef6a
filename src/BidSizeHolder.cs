/// <summary>
/// Immutable generic wrapper around one bid size value. It has value equality, a hash built from
/// that value and a text form made by putting the value into a resource format string.
/// </summary>
internal sealed class BidSizeHolder<T0> {
   
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private readonly T0 bidSize;
   
   [System.Diagnostics.DebuggerHidden()]
   public BidSizeHolder(T0 bidSize) {
      this.bidSize = bidSize;
   }
   
   public T0 BidSize {
      get {
         return this.bidSize;
      }
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override bool Equals(object obj) {
      // The as cast yields null for a null argument or any other type, including a holder with a
      // different T0, so all of those compare unequal.
      BidSizeHolder<T0> other = obj as BidSizeHolder<T0>;
      if (other == null) {
         return false;
      }
      return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.bidSize, other.bidSize);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override int GetHashCode() {
      // The default comparer hashes a null value to 0, so a null bid size gives just the constant.
      return -649196080 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.bidSize);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override string ToString() {
      T0 value = this.bidSize;
      object[] values = new object[] {
         value != null ? value.ToString() : null
      };
      return System.String.Format(null, ResourceStrings.Lookup(-467460659), values);
   }
}

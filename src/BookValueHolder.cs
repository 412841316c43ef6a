/// <summary>
/// Immutable generic wrapper for one book value per share. Two holders are equal when their values
/// are equal under the default comparer of T0, and the hash and the text form both come from that
/// same value.
/// </summary>
internal sealed class BookValueHolder<T0> {
   
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private readonly T0 bookValuePerShare;
   
   [System.Diagnostics.DebuggerHidden()]
   public BookValueHolder(T0 bookValuePerShare) {
      this.bookValuePerShare = bookValuePerShare;
   }
   
   public T0 BookValuePerShare {
      get {
         return this.bookValuePerShare;
      }
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override bool Equals(object obj) {
      BookValueHolder<T0> other = obj as BookValueHolder<T0>;
      if (other == null) {
         return false;
      }
      // Null values are allowed: two holders with null values are equal, and null never equals a
      // non-null value.
      return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.bookValuePerShare, other.bookValuePerShare);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override int GetHashCode() {
      return -1904883358 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.bookValuePerShare);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override string ToString() {
      T0 value = this.bookValuePerShare;
      // A null value goes into the format as null, which String.Format renders as empty text.
      object[] values = new object[] {
         value != null ? value.ToString() : null
      };
      return System.String.Format(null, ResourceStrings.Lookup(-467457847), values);
   }
}

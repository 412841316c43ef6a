/// <summary>
/// Immutable generic pair with structural equality: two pairs are equal only when both first and
/// second values match under their default comparers. The hash mixes both values in order, and
/// ToString puts both into one resource format string.
/// </summary>
internal sealed class Pair2<T0, T1> {
   
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private readonly T0 first;
   
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private readonly T1 second;
   
   [System.Diagnostics.DebuggerHidden()]
   public Pair2(T0 first, T1 second) {
      this.first = first;
      this.second = second;
   }
   
   public T0 First {
      get {
         return this.first;
      }
   }
   
   public T1 Second {
      get {
         return this.second;
      }
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override bool Equals(object obj) {
      Pair2<T0, T1> other = obj as Pair2<T0, T1>;
      if (other == null) {
         return false;
      }
      // Because of &&, the second comparer runs only when the first values already match.
      return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.first, other.first)
         && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(this.second, other.second);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override int GetHashCode() {
      // The first hash is offset and multiplied before the second is added, so swapping the values
      // generally changes the hash: (x, y) and (y, x) usually differ.
      return (-2093915828 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.first)) * -1521134295
         + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(this.second);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override string ToString() {
      T0 firstValue = this.first;
      T1 secondValue = this.second;
      object[] values = new object[] {
         firstValue != null ? firstValue.ToString() : null,
         secondValue != null ? secondValue.ToString() : null
      };
      return System.String.Format(null, ResourceStrings.Lookup(-467453209), values);
   }
}

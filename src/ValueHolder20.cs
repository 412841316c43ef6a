/// <summary>
/// Immutable generic wrapper for one value, with Equals and GetHashCode based on that value so
/// holders compare by content, for example as dictionary keys. ToString puts the value into a
/// resource format string.
/// </summary>
internal sealed class ValueHolder20<T0> {
   
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private readonly T0 value;
   
   [System.Diagnostics.DebuggerHidden()]
   public ValueHolder20(T0 value) {
      this.value = value;
   }
   
   public T0 Value {
      get {
         return this.value;
      }
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override bool Equals(object obj) {
      ValueHolder20<T0> other = obj as ValueHolder20<T0>;
      if (other == null) {
         return false;
      }
      return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.value, other.value);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override int GetHashCode() {
      return 1748487987 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.value);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override string ToString() {
      // The null check skips the ToString call on a null value, which for a reference type would
      // otherwise throw NullReferenceException.
      T0 current = this.value;
      object[] values = new object[] {
         current != null ? current.ToString() : null
      };
      return System.String.Format(null, ResourceStrings.Lookup(-467463567), values);
   }
}

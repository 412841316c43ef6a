/// <summary>
/// Immutable generic wrapper for one loading message value, compared, hashed and printed by that
/// value alone. Equal messages therefore give equal holders with equal hashes.
/// </summary>
internal sealed class LoadingMessageHolder<T0> {
   
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private readonly T0 loadingMessage;
   
   [System.Diagnostics.DebuggerHidden()]
   public LoadingMessageHolder(T0 loadingMessage) {
      this.loadingMessage = loadingMessage;
   }
   
   public T0 LoadingMessage {
      get {
         return this.loadingMessage;
      }
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override bool Equals(object obj) {
      // The types must match exactly: a LoadingMessageHolder<object> never equals a
      // LoadingMessageHolder<string> that holds the same text.
      LoadingMessageHolder<T0> other = obj as LoadingMessageHolder<T0>;
      if (other == null) {
         return false;
      }
      return System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.loadingMessage, other.loadingMessage);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override int GetHashCode() {
      return -1564542579 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.loadingMessage);
   }
   
   [System.Diagnostics.DebuggerHidden()]
   public override string ToString() {
      T0 value = this.loadingMessage;
      object[] values = new object[] {
         value != null ? value.ToString() : null
      };
      // With a null format provider the current culture applies, and a null message becomes empty
      // text in the result.
      return System.String.Format(null, ResourceStrings.Lookup(-467454017), values);
   }
}

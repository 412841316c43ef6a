using System.Diagnostics;

internal sealed class SingleValueTuple<T>
{
   [DebuggerBrowsable(DebuggerBrowsableState.Never)]
   private readonly T value;

   [DebuggerHidden]
   public SingleValueTuple(T t)
   {
      value = t;
   }

   public T Value => value;

   [DebuggerHidden]
   public override bool Equals(object obj)
   {
      if (obj is SingleValueTuple<T> o)
      {
         // Only an instance of exactly SingleValueTuple<T> can be equal; two null values compare
         // equal.
         return System.Collections.Generic.EqualityComparer<T>.Default.Equals(value, o.value);
      }

      return false;
   }

   [DebuggerHidden]
   public override int GetHashCode()
   {
      // A null value hashes to the constant alone, consistent with Equals.
      return 1636114564 + System.Collections.Generic.EqualityComparer<T>.Default.GetHashCode(this.value);
   }

   [DebuggerHidden]
   public override string ToString()
   {
      return string.Format("DebuggerBrowsable.DebuggerDisplayAttribute ToString Format {0}", value?.ToString());
   }
}

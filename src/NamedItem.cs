/// <summary>
/// Returns the public displayName field as its INamedSource name, or null if that field was never
/// set.
/// </summary>
public sealed class NamedItem : FieldExpression, INamedSource {
   
   public string displayName;
   
   public string GetSourceName() {
      return this.displayName;
   }
}

/// <summary>
/// Immutable holder for a program name given at construction and read back through ProgramName.
/// </summary>
public sealed class ProgramInfo {
   
   private readonly string programName;
   
   public ProgramInfo(string programName) {
      this.programName = programName;
   }
   
   public string ProgramName {
      get {
         return this.programName;
      }
   }
}

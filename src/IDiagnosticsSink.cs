/// <summary>
/// Output sink with one method for ordinary lines and another for error lines.
/// </summary>
public interface IDiagnosticsSink
{
    void WriteLine(string message);
    void WriteError(string message);
}

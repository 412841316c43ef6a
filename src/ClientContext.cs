using System;

/// <summary>
/// Holds one required primary, a required diagnostics sink, and an edge that may be null.
/// </summary>
internal sealed class ClientContext<T0>
{
    private readonly T0 primary;
    private readonly IDiagnosticsSink secondary;
    private readonly GraphEdge optional;

    public ClientContext(T0 primary, IDiagnosticsSink secondary, GraphEdge optional)
    {
        if (primary == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467648392));
        }

        if (secondary == null)
        {
            throw new ArgumentNullException(ResourceStrings.Lookup(-467648393));
        }

        this.primary = primary;
        this.secondary = secondary;
        // Only the edge is stored without a null check.
        this.optional = optional;
    }

    public T0 GetPrimary() => primary;

    public IDiagnosticsSink GetSecondary() => secondary;

    public GraphEdge GetOptional() => optional;
}

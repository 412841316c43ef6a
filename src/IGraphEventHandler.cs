/*
 * Diagnostics sink for node and link add, remove and failure events; node events carry two
 * component versions, link events one plus an edge, and failures also an exception.
 */
using System;
using PortfolioManager.Core;

internal interface IGraphEventHandler : IDiagnosticsSink {
    void OnNodeAdded(ComponentVersion other0, ComponentVersion other1);
    void OnNodeRemoved(ComponentVersion other0, ComponentVersion other1);
    void OnNodeFailed(Exception e, ComponentVersion other0, ComponentVersion other1);
    void OnLinkCreated(ComponentVersion other, GraphEdge data);
    void OnLinkRemoved(ComponentVersion other, GraphEdge data);
    void OnLinkFailed(Exception e, ComponentVersion other, GraphEdge data);
}

// Namespaces that NewDialogue.xaml.cs (and two other windows) name in its using lines but that hold none of the types it
// uses. Each needs one type to exist; NamespaceDoc (the usual holder of a namespace's documentation)
// is that type, as in Foundation/Namespaces.cs.

namespace PortfolioManager.DatabaseModel.Objects.CorporateActions.Dividends
{
    /// <summary>
    /// Named by the using lines of DividendDistributions.xaml.cs, NewDialogue.xaml.cs, NewTestingDataSet.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Objects.CorporateActions.Economic
{
    /// <summary>
    /// Named by the using lines of NewDialogue.xaml.cs, NewTestingDataSet.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

namespace PortfolioManager.DatabaseModel.Objects.CorporateActions.TrustDistributions
{
    /// <summary>
    /// Named by the using lines of NewDialogue.xaml.cs, NewTestingDataSet.xaml.cs.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}

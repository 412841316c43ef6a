/*
 * Kinds of license: evaluation, subscription or perpetual.
 */
namespace PortfolioManager.License.CustomGenerator
{
    public enum LicenseType
    {
        Evaluation,
        Subscription,
        Perpetual,
    }
}

/*
 * License editions: Standard or Professional.
 */
namespace PortfolioManager.License.CustomGenerator
{
    public enum LicenseEditionType
    {
        Standard,
        Professional
    }
}

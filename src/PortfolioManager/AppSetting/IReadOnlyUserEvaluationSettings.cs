/*
 * Read-only evaluation settings that expose a license-edition serializer. Copy yields an editable
 * UserEvaluationSettings.
 */
using PortfolioManager.License.CustomGenerator;

namespace PortfolioManager.AppSetting
{
    public interface IReadOnlyUserEvaluationSettings
    {
        UserEvaluationSettings Copy();

        LicenseEditionTypeXmlSerializer LicenseEditionTypeXmlSerializer { get; }
    }
}

/*
 * Outcomes of checking a license: valid, invalid, or a specific reason such as missing data,
 * expiry, clock tampering or a build limit.
 */
namespace PortfolioManager.License
{
    public enum AuthenticatedLicenseStatusType
    {
        None,
        Valid,
        InValid,
        ClockTamperingDetected,
        AuthenticationDataMissing,
        EvaluationExpiryDateMissing,
        EvaluationExpired,
        SubscriptionExpiryDateMissing,
        SubscriptionExpired,
        MaxBuildReached
    }
}

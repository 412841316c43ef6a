/*
 * Outcomes of a license authentication attempt; Succeeded is the zero and default value.
 */
namespace Infralution.Licensing.Core
{
    internal enum AuthenticationResult
    {
        Succeeded,
        InvalidKey,
        AuthenticationRevoked,
        ClonedComputerDetected,
        MaxAuthenticationsExceeded,
        LicenseExpired,
    }
}

/*
 * License states that run from unvalidated through valid to specific failure reasons; Unvalidated
 * is the zero member, so a default value reads as Unvalidated.
 */
namespace Infralution.Licensing.Core
{
    internal enum AuthenticatedLicenseStatus
    {
        Unvalidated,
        Unauthenticated,
        Valid,
        Expired,
        InvalidComputer,
        TerminalServicesNotAllowed,
        InvalidProduct,
        InvalidKey,
        InvalidSignature,
    }
}

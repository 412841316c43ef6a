using System;
using PortfolioManager.Presenter.License;

/// <summary>
/// The authenticated licence as the licence window handles it. Licences are made, checked and
/// installed only by the hidden licence code and the licence server; neither is here (the server's
/// stand-in always refuses), so a key is verified by asking the server, and nothing is ever
/// installed: every check stays refused. No key is made here.
/// </summary>
public partial class LicenseProxy
{
    /// <summary>
    /// The provider of the program's own product.
    /// </summary>
    public LicenseProxy()
        : this(new ProductContext(Views.ProductInfo.Name), string.Empty, false)
    {
    }

    /// <summary>
    /// The installed licence; none is ever installed here.
    /// </summary>
    public DisposableConnection GetAuthenticatedLicense()
    {
        return null;
    }

    /// <summary>
    /// Asks the licence server for the licence behind the authentication key and whether it holds
    /// for this computer. Null, with the reason in error, when the server refuses or cannot be asked.
    /// </summary>
    public ILicenseKey VerifyLicenseKey(string authenticationKey, out string error)
    {
        error = null;
        try
        {
            var client = new AuthenticationClient();
            string licenseKey = client.GetLicenseKey(GetLicensedComponent(), authenticationKey);
            bool valid = client.CheckLicenseValid(GetLicensedComponent(), licenseKey, GetIdentifier());
            return new VerifiedLicenseKey(valid, client.GetProductName(GetLicensedComponent(), licenseKey));
        }
        catch (Exception ex)
        {
            error = ex.Message;
            return null;
        }
    }

    /// <summary>
    /// Installing is the hidden licence code's work: nothing is installed, and error says why.
    /// </summary>
    public DisposableConnection InstallAuthenticatedLicense(string authenticationKey, out string error)
    {
        error = NotInstalledReason(authenticationKey);
        return null;
    }

    /// <summary>
    /// A key that verified but is meant for another computer would come back here; with nothing
    /// verifiable here there is none.
    /// </summary>
    public DisposableConnection IsAuthenticationKeyValid(string authenticationKey, out string error)
    {
        error = NotInstalledReason(authenticationKey);
        return null;
    }

    /// <summary>
    /// The record of the installed licence; none is installed.
    /// </summary>
    public LicenseRecord GetLicenseRecord()
    {
        return null;
    }

    /// <summary>
    /// With no licence installed there is nothing to remove.
    /// </summary>
    public void UninstallAuthenticatedLicense()
    {
    }

    private static string NotInstalledReason(string authenticationKey)
    {
        return string.IsNullOrWhiteSpace(authenticationKey)
            ? nameof(authenticationKey)
            : nameof(LicenseProxy) + ": " + nameof(InstallAuthenticatedLicense);
    }

    private sealed class VerifiedLicenseKey : ILicenseKey
    {
        public VerifiedLicenseKey(bool validLicense, string licensePurchasedTo)
        {
            ValidLicense = validLicense;
            LicensePurchasedTo = licensePurchasedTo;
        }

        public bool ValidLicense { get; }

        public string LicensePurchasedTo { get; }
    }
}

/*
 * Adds an application-wide certificate validation callback to ServicePointManager for the object's
 * lifetime and removes it on Dispose. The callback accepts a certificate only when there are no
 * SSL policy errors. This holds both for requests to the stored host, compared ignoring case, and
 * for all other senders.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

public sealed class HostCertificateValidator : IDisposable
{
    private bool _disposed;

    private readonly string _host;

    public HostCertificateValidator(string host)
    {
        _host = host;
        ServicePointManager.ServerCertificateValidationCallback += ValidateCertificate;
    }

    private bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        var request = sender as HttpWebRequest;
        if (request != null && string.Compare(request.Address.Host, _host, true) == 0)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        return sslPolicyErrors == SslPolicyErrors.None;
    }

    public void Dispose()
    {
        // The flag ensures that repeated Dispose calls remove the handler only once.
        if (!_disposed)
        {
            ServicePointManager.ServerCertificateValidationCallback -= ValidateCertificate;
            _disposed = true;
        }
    }
}

/*
 * Sends WebClient requests with a user agent, a timeout and an optional proxy. The user agent and
 * timeout setters only store values. Those values take effect in GetWebRequest, which the base
 * class calls for each request, so a change applies to requests started afterwards. The proxy,
 * unlike them, is set on the client as soon as SetProxySettings runs.
 */
using System;
using System.Net;

/// <summary> A web client with a user agent, a timeout and optional proxy settings. </summary>
internal sealed class ProxyWebClient : WebClient
{
    private ProxySettings _proxySettings;
    private string _userAgent = ResourceStrings.Lookup(-467616445);
    /// <summary>
    /// Milliseconds, as HttpWebRequest.Timeout expects; ten seconds unless SetTimeout changes it.
    /// </summary>
    private int _timeout = 10000;

    public ProxyWebClient()
    {
    }

    public string GetUserAgent() => _userAgent;

    public void SetUserAgent(string userAgent)
    {
        _userAgent = userAgent;
    }

    public ProxySettings GetProxySettings() => _proxySettings;

    public void SetProxySettings(ProxySettings proxySettings)
    {
        _proxySettings = proxySettings;
        if (proxySettings != null)
        {
            Proxy = new WebProxy(proxySettings.GetHost(), proxySettings.GetPort());
            if (!string.IsNullOrWhiteSpace(proxySettings.GetUserName()))
            {
                Proxy.Credentials = new NetworkCredential(proxySettings.GetUserName(), proxySettings.GetPassword());
            }
        }
        else
        {
            Proxy = null;
        }
    }

    public int GetTimeout() => _timeout;

    public void SetTimeout(int timeout)
    {
        _timeout = timeout;
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        var request = (HttpWebRequest)base.GetWebRequest(address);
        request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
        request.UserAgent = GetUserAgent();
        request.Timeout = GetTimeout();
        return request;
    }
}

/// <summary>
/// The proxy a ProxyWebClient sends its requests through; a blank user name means an anonymous
/// proxy.
/// </summary>
internal sealed class ProxySettings
{
    private readonly string _host;
    private readonly int _port;
    private readonly string _userName;
    private readonly string _password;

    public ProxySettings(string host, int port, string userName, string password)
    {
        _host = host;
        _port = port;
        _userName = userName;
        _password = password;
    }

    public ProxySettings(string host, int port)
        : this(host, port, null, null)
    {
    }

    public string GetHost() => _host;

    public int GetPort() => _port;

    public string GetUserName() => _userName;

    public string GetPassword() => _password;
}

/// <summary>
/// Resolves, formats and applies a parameter using a license proxy and a connection.
/// </summary>
public interface IParameterResolver {
    AesKeyHolder ResolveParameter(LicenseProxy proxy, DisposableConnection connection);
    string FormatParameter(LicenseProxy proxy, DisposableConnection connection);
    void ApplyParameter(LicenseProxy proxy, DisposableConnection connection);
    // The licence window shows "installed"/"uninstalled, please restart" through it.
    void ShowWaitIndicator(string caption, string text, object owner);
}

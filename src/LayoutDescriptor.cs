/// <summary>
/// Holds two view flags and an array of TrialLicenseBase entries.
/// </summary>
internal sealed class LayoutDescriptor : TrialLicenseBase
{
    private bool _normalView;
    private bool _minimalView;
    private TrialLicenseBase[] _tabbedLayout;
}

/*
 * Bindable holder for trial-length settings. The constructor fills it by passing itself to an
 * action invoked on the resource provider's stream.
 */
using System;
using PortfolioManager.Util.Binding;

public sealed class TrialSettings : SimpleBindableObject
{
    private int _trialDays;
    private int _extendedTrialDays;
    private TimeSpan _extendedTrialDelay;

    public TrialSettings()
    {
        // Load runs inside the constructor, so the values are set before any caller can read them.
        // The setters only store values and raise no change notifications.
        Load();
    }

    public int TrialDays
    {
        get { return _trialDays; }
        set { _trialDays = value; }
    }

    public int ExtendedTrialDays
    {
        get { return _extendedTrialDays; }
        set { _extendedTrialDays = value; }
    }

    public TimeSpan ExtendedTrialDelay
    {
        get { return _extendedTrialDelay; }
        set { _extendedTrialDelay = value; }
    }

    private void Load()
    {
        ResourceProvider.GetFactory().InvokeAction(ResourceProvider.GetResourceStream(), "e'QRleJm+F", new object[] { this });
    }
}

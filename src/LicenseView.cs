using System;
using System.ComponentModel;

/// <summary>
/// The window that installs an authenticated licence, as InstallAuthenticatedLicensePresenter
/// sees it: it says when it has loaded and when it closes, and shows the computer's identifier.
/// </summary>
public interface LicenseView
{
    event Action LoadedEvent;

    event Action<CancelEventArgs> ClosingEvent;

    void DisplayComputerID(string computerId);
}

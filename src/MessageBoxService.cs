using System;
using System.Windows;
using DevExpress.Xpf.Core;

/// <summary>
/// Shows messages and errors to the user.
/// </summary>
public sealed class MessageBoxService : IMessageDialogService
{
    private readonly Window _owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="MessageBoxService"/> class.
    /// </summary>
    /// <param name="owner">The owner window.</param>
    public MessageBoxService(Window owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// This is an explicit interface implementation, so it can only be called through
    /// IMessageDialogService.
    /// </summary>
    MessageBoxResult IMessageDialogService.ShowMessage(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
    {
        // With an owner, the box opens over that window. Without one, it is shown with no owner.
        if (_owner != null)
        {
            return DXMessageBox.Show(_owner, messageText, caption, button, icon, defaultResult);
        }
        return DXMessageBox.Show(messageText, caption, button, icon, defaultResult);
    }

    /// <summary>
    /// Shows the error.
    /// </summary>
    /// <param name="exception">The exception.</param>
    public void ShowError(Exception exception)
    {
        // The owner is passed even when null. ShowDialog blocks until the exception window is
        // closed.
        Views.ExceptionViewer window = new Views.ExceptionViewer(exception.Message, exception, _owner);
        window.ShowDialog();
    }
}

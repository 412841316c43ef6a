/*
 * Dialog service that shows a message box and returns the MessageBoxResult chosen, and that shows
 * an exception as an error. The attributes hide both members from property grids and IntelliSense.
 */
using System;
using System.ComponentModel;
using System.Windows;

public interface IMessageDialogService
{
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    MessageBoxResult ShowMessage(string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult);

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    void ShowError(Exception exception);
}

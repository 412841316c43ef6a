using System.Windows;

/// <summary>
/// Short form of IMessageDialogService.ShowMessage for boxes with no preferred default result.
/// </summary>
public static class MessageBoxExtensions
{
	public static MessageBoxResult ShowMessageBox(this IMessageDialogService service, string message, string caption, MessageBoxButton button, MessageBoxImage icon = MessageBoxImage.None)
	{
		return service.ShowMessage(message, caption, button, icon, MessageBoxResult.None);
	}
}

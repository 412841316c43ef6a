/*
 * Base window that runs RunContent after the window has closed and, if it throws, logs the
 * exception and shows it in a modal ExceptionViewer so it does not escape the Closed handler.
 */
using System.Windows;

namespace Views
{
    public abstract class ErrorGuardWindow : ObservableWindowBase
    {
        protected ErrorGuardWindow()
        {
            Closed +=
                delegate
                {
                    try
                    {
                        // Subclasses override RunContent; the default body is empty, so nothing
                        // runs.
                        RunContent();
                    }
                    catch (System.Exception ex)
                    {
                        GetLogger().LogError(ResourceStrings.Lookup(-467549810), ex, ResourceStrings.Lookup(-467548467), ResourceStrings.Lookup(-467589189), 21);
                        var exceptionMessageBox = new ExceptionViewer(ResourceStrings.Lookup(-467549921), ex, null);

                        exceptionMessageBox.ShowDialog();
                        return;
                    }
                };
        }

        protected virtual void RunContent()
        {

        }
    }
}

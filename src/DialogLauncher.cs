/*
 * Opens WPF windows built by a factory delegate, sets an owner when one is given, and shows them
 * modally or modelessly. Any exception is logged and then shown in an error dialog. The Try
 * variants also return the created window and report whether showing it succeeded.
 */
using System;
using System.Windows;
using Views;

public sealed class DialogLauncher {
    public static void ShowDialogSafely(Func<Window> a, Window b) {
        try {
            Window window = a();
            if (b != null)
                window.Owner = b;
            window.ShowDialog();
        } catch (Exception ex) {
            DialogLauncher.ShowError(ex, b);
        }
    }

    public static void ShowWindowSafely(Func<Window> a, Window b) {
        try {
            Window window = a();
            if (b != null)
                window.Owner = b;
            window.Show();
        } catch (Exception ex) {
            DialogLauncher.ShowError(ex, b);
        }
    }

    public static bool TryShowDialog<T>(Func<T> a, out T b, Window o) where T : Window {
        try {
            b = a();
            if (o != null)
                b.Owner = o;
            b.ShowDialog();
            // Returns only after the dialog has closed, because ShowDialog blocks until then.
            return true;
        } catch (Exception ex) {
            DialogLauncher.ShowError(ex, o);
        }
        // On failure the out value is reset to null, even if the window had already been created.
        b = default(T);
        return false;
    }

    public static bool TryShowWindow<T>(Func<T> a, out T b, Window o) where T : Window {
        try {
            b = a();
            if (o != null)
                b.Owner = o;
            b.Show();
            return true;
        } catch (Exception ex) {
            DialogLauncher.ShowError(ex, o);
        }
        b = default(T);
        return false;
    }

    /// <summary>
    /// Logs the exception first, then shows it in a modal ExceptionViewer owned by the same window,
    /// which may be null.
    /// </summary>
    private static void ShowError(Exception a, Window b) {
        LogFileNameFormatter logger = new LogFileNameFormatter();
        string header = ResourceStrings.GetMessage(-467659041);
        Exception exception = a;
        logger.LogError(header, exception, ResourceStrings.GetMessage(-467659013), ResourceStrings.GetMessage(-467659200), 111);
        string title = ResourceStrings.GetMessage(-467659158);
        Exception exception1 = a;
        Window owner = b;
        ExceptionViewer dialogBox = new ExceptionViewer(title, exception1, owner);
        dialogBox.ShowDialog();
    }
}

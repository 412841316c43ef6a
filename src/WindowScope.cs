/*
 * Closes the wrapped window on Dispose, so a using block bounds how long the window stays open.
 */
using System;
using System.Windows;

public sealed class WindowScope : IDisposable
{
    private readonly Window _window;

    public WindowScope(Window window)
    {
        _window = window;
    }

    public void Dispose()
    {
        _window.Close();
    }
}

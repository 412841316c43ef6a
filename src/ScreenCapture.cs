/*
 * Copies the pixels of a window, or of the desktop, into a managed Image through GDI. It takes the
 * window's device context and sizes a compatible memory bitmap to the window rectangle. It then
 * blits the window into that bitmap and wraps the result as a Bitmap. The save helpers run a
 * capture, write the image in the requested format and dispose it. Each native handle is freed by
 * its matching call, and the bitmap's selection is undone before its memory context is deleted.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
public sealed class ScreenCapture
{
    /// <summary>
    /// Raster operation for a plain source copy, so BitBlt writes the window pixels unchanged.
    /// </summary>
    private const int SrcCopy = 0x00CC0020;

    private static class GdiNative
    {
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest,
                                         int xDest,
                                         int yDest,
                                         int width,
                                         int height,
                                         IntPtr hdcSrc,
                                         int xSrc,
                                         int ySrc,
                                         int rop);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc,
                                                           int nWidth,
                                                           int nHeight);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObjectPlease);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc,
                                                 IntPtr hgdiobj);
    }

    private static class UserNative
    {
        // ReSharper disable once InconsistentNaming
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        // ReSharper disable once InconsistentNaming
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        //This function frees a device context (DC) by returning it to the system
        [DllImport("user32.dll")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd,
                                              IntPtr hDC);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowRect(IntPtr hWnd,
                                                  ref RECT rect);

        /// <summary>
        /// Field order must match the Win32 RECT layout because GetWindowRect fills it by
        /// reference; the readonly fields are written only by that native call.
        /// </summary>
        public struct RECT
        {
            public readonly int Left;

            public readonly int Top;

            public readonly int Right;

            public readonly int Bottom;
        }
    }

    public static Image CaptureDesktop()
    {
        // Reuses CaptureWindow with the desktop window's handle.
        return CaptureWindow(UserNative.GetDesktopWindow());
    }

    [SuppressMessage("Microsoft.Interoperability", "CA1406:AvoidInt64ArgumentsForPInvokeMethods", Justification = "External code is allowed to break this rule.")]
    public static Image CaptureWindow(IntPtr windowHandle)
    {
        // get te hDC of the target window
        var hdcSrc = UserNative.GetWindowDC(windowHandle);

        // get the size
        UserNative.RECT windowRect; // left, top, right, bottom;
        windowRect = new UserNative.RECT();
        UserNative.GetWindowRect(windowHandle,
                                 ref windowRect);
        // The rectangle is in screen coordinates, so the size is the difference. Left 100, Right
        // 900, Top 50 and Bottom 650 give an 800 by 600 bitmap, blitted from the source origin at
        // 0,0.
        int width = windowRect.Right - windowRect.Left;
        int height = windowRect.Bottom - windowRect.Top;

        // create a device context we can copy to
        var hdcDest = GdiNative.CreateCompatibleDC(hdcSrc);

        // create a bitmap we can copy it to
        var hBitmap = GdiNative.CreateCompatibleBitmap(hdcSrc,
                                                       width,
                                                       height);

        // select the bitmap object
        var hOld = GdiNative.SelectObject(hdcDest,
                                          hBitmap);

        // bitblt over
        GdiNative.BitBlt(hdcDest,
                         0,
                         0,
                         width,
                         height,
                         hdcSrc,
                         0,
                         0,
                         SrcCopy);

        // restore selection
        GdiNative.SelectObject(hdcDest,
                               hOld);

        // clean up
        GdiNative.DeleteDC(hdcDest);
        // ReleaseDC pairs with GetWindowDC, and DeleteDC pairs with CreateCompatibleDC. The memory
        // DC is deleted only after its original object was selected back, leaving hBitmap free to
        // convert and delete.
        UserNative.ReleaseDC(windowHandle,
                             hdcSrc);

        // get a .NET image object for it
        System.Drawing.Bitmap img = Bitmap.FromHbitmap(hBitmap);

        // free up the Bitmap object
        GdiNative.DeleteObject(hBitmap);
        // The GDI bitmap handle is already released above; the caller owns the returned image and
        // must dispose it.
        return img;
    }

    public static void SaveWindowToFile(IntPtr windowHandle,
                                        string fileName,
                                        ImageFormat format)
    {
        var image = CaptureWindow(windowHandle);
        image.Save(fileName,
                   format);
        // Disposal releases the managed bitmap from CaptureWindow once it has been written.
        image.Dispose();
    }

    public static void SaveDesktopToFile(string fileName,
                                         ImageFormat format)
    {
        var image = CaptureDesktop();
        image.Save(fileName,
                   format);
        image.Dispose();
    }
}

/*
 * View service that sets a bitmap image, looks up an image path by directory and file name, and
 * begins a disposable image-load scope.
 */
using System;
using System.Windows.Media.Imaging;

public interface IFileImageService : IView
{
    void SetImage(BitmapImage image);
    bool TryGetImagePath(string directory, string fileName, out string path);
    IDisposable BeginImageLoad();
}

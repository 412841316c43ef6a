using System;
using System.IO;

/// <summary>
/// Defines the <see cref="PathUtil" />.
/// </summary>
internal static class PathUtil
{
    #region Public Members

    /// <summary>
    /// Copies all files from <paramref name="sourcePath"/> to the <paramref name="destinationPath"/>.
    /// </summary>
    /// <param name="sourcePath">Directory of the files to copy.</param>
    /// <param name="destinationPath">Directory for copied data to be located.</param>
    /// <exception cref="ArgumentException"/>
    public static void CopyDirectoryFiles(string sourcePath, string destinationPath)
    {
        // A missing source directory is a silent no-op; no exception is thrown and no destination
        // is created.
        if (Directory.Exists(sourcePath))
        {
            var sourceFiles = Directory.GetFiles(sourcePath);

            // The destination is only validated and created when there is at least one file, so an
            // empty source leaves the destination untouched.
            if (CollectionHelpers.HasElements(sourceFiles))
            {
                EnsureDirectory(destinationPath);
            }

            // Only top-level files are copied, not subdirectories. Existing files of the same name
            // in the destination are overwritten.
            foreach (var file in sourceFiles)
            {
                var fileName = Path.GetFileName(file);
                var copiedFile = Path.Combine(destinationPath, fileName);

                File.Copy(file, copiedFile, true);
            }
        }
    }

    /// <summary>
    /// Gets the directory from file.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <returns>
    /// The <see cref="string"/>.
    /// </returns>
    public static string GetDirectoryPath(string filePath)
    {
        // A path ending in a separator, or with no extension, is taken as a directory already. For
        // example "C:\data\out" is returned unchanged, while "C:\data\out.txt" gives "C:\data".
        if (filePath.EndsWith($"{Path.DirectorySeparatorChar}") || !Path.HasExtension(filePath))
        {
            return filePath;
        }

        return Path.GetDirectoryName(filePath);
    }

    /// <summary>
    /// Returns a value indicating whether the specified file or directory path is validated for writing.
    /// </summary>
    /// <param name="path">The path to validate.</param>
    /// <returns>
    /// <c>true</c> if the specified file or directory path is validated for writing; otherwise, <c>false</c>.
    /// </returns>
    public static bool CanWriteToDirectory(string path)
    {
        // A random file name keeps the probe from clashing with an existing file; the probe file
        // is created and then deleted.
        var validatePath = Path.Combine(GetDirectoryPath(path), Path.GetRandomFileName());

        try
        {
            File.Create(validatePath).Close();
            File.Delete(validatePath);
        }
        catch (UnauthorizedAccessException)
        {
            // Only access and I/O failures mean not writable. Other exceptions, such as an invalid
            // path format, propagate to the caller.
            return false;
        }
        catch (IOException)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Validates the path and creates its directory when neither the file nor the directory exists.
    /// </summary>
    /// <param name="filePath">File or directory path.</param>
    /// <exception cref="ArgumentException"/>
    public static void EnsureDirectory(string filePath)
    {
        var validation = ValidatePath(filePath);

        // A present value means validation failed. Each error kind maps to its own exception, and
        // any other kind is reported as an invalid enum.
        if (validation.HasValue())
        {
            if (validation.Value.ErrorType == Views.ErrorReportKind.ErrorMessage)
            {
                throw new ArgumentException(validation.Value.ErrorMessage, nameof(filePath));
            }

            if (validation.Value.ErrorType == Views.ErrorReportKind.Exception)
            {
                throw new ArgumentException("Invalid path.", nameof(filePath), validation.Value.Exception);
            }

            throw new InvalidEnumException(validation.Value.ErrorType, "Validation failed with no exception.");
        }

        // If the path already exists as a file or a directory, nothing is created. Otherwise the
        // directory part is created, or the whole path when it looks like a directory.
        if (Directory.Exists(filePath) == false && File.Exists(filePath) == false)
        {
            var fileFolder = GetDirectoryPath(filePath);
            Directory.CreateDirectory(fileFolder);
        }
    }

    /// <summary>
    /// Validates the path.
    /// </summary>
    /// <param name="filePath">File path.</param>
    /// <returns>The <see cref="ErrorResult"/> describing the error if any.</returns>
    public static Optional<ErrorResult> ValidatePath(string filePath)
    {
        if (string.IsNullOrWhiteSpace(filePath))
        {
            return new ErrorResult("File path cannot be null or empty.");
        }

        // The limit counts characters of the string as given, not of the resolved full path.
        if (filePath.Length > MaxPathLength)
        {
            return new ErrorResult("File path cannot be longer than " + MaxPathLength + ".");
        }

        if (IsDirectoryPathInvalid(filePath))
        {
            return new ErrorResult("Directory path contains invalid characters.");
        }

        if (filePath == @"\\")
        {
            return new ErrorResult("File path cannot be root.");
        }

        // The string is non-empty here because blank input has already been rejected, so indexing
        // the first character cannot fail.
        if (filePath[0] == ':')
        {
            return new ErrorResult("File path cannot begin with illegal character ':'.");
        }

        // A doubled separator is rejected unless a drive colon is at index 1. For example "C:\\a"
        // passes while "a\\b" fails.
        if (filePath.Contains(@"\\") && filePath.IndexOf(':') != 1)
        {
            return new ErrorResult("File path cannot end with multiple delimiters.");
        }

        // An empty optional means the path is valid.
        return OptionFactory.GetSharedInstance();
    }

    #endregion // Public Members

    #region Private Members

    private const int MaxPathLength = 260;

    /// <summary>
    /// Determines whether the path contains invalid path characters.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>
    ///   <c>true</c> if [contains invalid path characters] [the specified path]; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="ArgumentNullException"/>
    private static bool IsDirectoryPathInvalid(string path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(nameof(path));
        }

        for (var i = 0; i < path.Length; i++)
        {
            var character = path[i];
            // Only characters invalid in paths are checked; characters that are only invalid in
            // file names, such as '*' or '?', pass.
            foreach (var invalidFileNameChar in Path.GetInvalidPathChars())
            {
                if (invalidFileNameChar == character)
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion // Private Members
}

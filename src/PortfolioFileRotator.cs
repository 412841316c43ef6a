using System.IO;
using System.Linq;

/// <summary>
/// Klasse PortfolioFileRotator
/// </summary>
public sealed class PortfolioFileRotator
{

    /// <summary>
    /// File path
    /// </summary>
    readonly string _filePath;

    /// <summary>
    /// Directory to backup
    /// </summary>
    readonly string _backupDirectory;

    /// <summary>
    /// Maximum amount of files
    /// </summary>
    readonly int _maxAmountOfFiles;

    /// <summary>
    /// File Names
    /// </summary>
    readonly string[] _fileNames;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="backupDirectory"></param>
    /// <param name="maxAmountOfFiles"></param>
    public PortfolioFileRotator(string filePath, string backupDirectory, int maxAmountOfFiles)
    {
        // The source file must exist when the rotator is created.
        if (!File.Exists(filePath))
        {
            throw new FileNotFoundException(ResourceStrings.Lookup(-467660437), filePath);
        }

        // Fields are assigned before BuildBackupPaths because it reads the backup directory and
        // count from them.
        _filePath = filePath;
        _backupDirectory = backupDirectory;
        _maxAmountOfFiles = maxAmountOfFiles;
        _fileNames = BuildBackupPaths(filePath, maxAmountOfFiles);
    }

    /// <summary>
    /// Get the max file count
    /// </summary>
    public int GetBackupCount()
    {
        return _maxAmountOfFiles;
    }

    /// <summary>
    /// Get the file names
    /// </summary>        
    public string [] GetBackupPaths()
    {
        return _fileNames;
    }

    /// <summary>
    /// Get File Names
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="maximumAmount"></param>
    /// <returns></returns>
    private string[] BuildBackupPaths(string fileName, int maximumAmount)
    {
        // A negative count throws here; each name joins the base name, index 0 to n-1 and the
        // original extension using a looked-up format.
        var fileNames = new string[maximumAmount];
        var fileName1 = Path.GetFileNameWithoutExtension(fileName);
        var extension = Path.GetExtension(fileName);
        for (var i = 0; i < _maxAmountOfFiles; i++)
        {
            var name = string.Format(ResourceStrings.Lookup(-467660541), fileName1, i, extension);
            fileNames[i] = Path.Combine(_backupDirectory, name);
        }

        return fileNames;
    }

    /// <summary>
    /// Copy the files
    /// </summary>
    public void RotateBackups()
    {
        // Delete last file and save the files currently in backupdirectory
        var lastFile = _fileNames.Last();
        PathUtil.EnsureDirectory(lastFile);
        if (File.Exists(lastFile))
        {
            File.Delete(lastFile);
        }

        // The loop goes from the end backwards so each move targets a free slot. With 3 slots,
        // slot 2 is deleted, 1 moves to 2, then 0 moves to 1.
        for (var i = _maxAmountOfFiles - 2; i >= 0; i--)
        {
            var currentItem = _fileNames[i];
            var item2 = _fileNames[i + 1];
            if (File.Exists(currentItem))
            {
                // The existing backup files will be moved to the end of the list
                File.Move(currentItem, item2);
            }
        }

        // Copy current file to backup dir
        File.Copy(_filePath, _fileNames.First(), false);
    }

    /// <summary>
    /// Restore file from backup directory
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool RestoreBackup(int index)
    {
        // An index outside 0 to count-1 throws; an existing backup overwrites the live file.
        var fileName = _fileNames[index];

        // Restore the selected file
        if (File.Exists(fileName))
        {
            File.Copy(fileName, _filePath, true);
            return true;
        }

        return false;
    }
}

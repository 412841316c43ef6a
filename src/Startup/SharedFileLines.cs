using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The lines of a text file, read lazily from the start, while another writer (the log's file
/// appender) may keep the file open: the file is opened for reading and shared for reading and
/// writing.
/// </summary>
internal sealed class SharedFileLines : IEnumerable<string>
{
    private readonly string path;

    public SharedFileLines(string path)
    {
        this.path = path;
    }

    public IEnumerator<string> GetEnumerator()
    {
        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
        using (StreamReader reader = new StreamReader(stream))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                yield return line;
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

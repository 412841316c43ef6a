/*
 * Keeps trial licence dates in a TripleDES-encrypted file in isolated storage and shows trial
 * messages in a message box. One EnsureStorage overload decrypts an existing file and reads a
 * version number, followed for version 0 by created and modified tick counts. The other overload
 * writes the same layout, but only when the file does not yet exist. Both overloads use the static
 * key and IV bytes rather than those of the provider passed in.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Text;

internal sealed class SecureIsolatedStore : TrialLicenseBase
{
    static SecureIsolatedStore()
    {
        // The ASCII bytes of these literals become the key and IV; TripleDES needs a 16- or
        // 24-byte key and an 8-byte IV.
        _bKey = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_24_BYTES");
        _bIv = Encoding.ASCII.GetBytes("IV_PLHDR");
    }

    /// <summary>
    /// The trial of the named product; its state comes from the trial base's checks.
    /// </summary>
    public SecureIsolatedStore(string productName, bool trial) : base(productName, trial)
    {
    }

    /// <summary>
    /// The trial's messages go to the user in a message box.
    /// </summary>
    protected override void ShowMessage(string message)
    {
        DevExpress.Xpf.Core.DXMessageBox.Show(message);
    }

    private TripleDESCryptoServiceProvider _key;
    private IsolatedStorageFile _storage;
    private static byte[] _bIv;
    private static byte[] _bKey;

    private static void EnsureStorage(TripleDESCryptoServiceProvider key, IsolatedStorageFile storage, string filename, ref DateTime created, ref DateTime modified, ref int ver)
    {
        // A missing file leaves created, modified and ver as the caller passed them; an unknown
        // version sets ver but leaves both dates untouched.
        if (storage.FileExists(filename))
        using (var inputRaw = new IsolatedStorageFileStream(filename, FileMode.Open, storage))
        using (var cStream = new CryptoStream(inputRaw, key.CreateDecryptor(_bKey, _bIv),
            CryptoStreamMode.Read))
        using (var bufferStream = new MemoryStream())
        using (var reader = new BinaryReader(bufferStream))
        {
            // The whole file is decrypted into memory before any field is read.
            cStream.CopyTo(bufferStream);
            bufferStream.Seek(0, SeekOrigin.Begin);

            // version
            ver = reader.ReadInt32();
            switch (ver)
            {
                // version 0 - date created, ticks
                case 0:
                {
                    created = new DateTime(reader.ReadInt64());
                    modified = new DateTime(reader.ReadInt64());
                }
                break;
            }
        }
    }

    private static void EnsureStorage(TripleDESCryptoServiceProvider key, IsolatedStorageFile storage, string filename, DateTime created, DateTime modified, int ver)
    {
        // Does nothing when the file already exists, so this overload never rewrites stored dates.
        if (!storage.FileExists(filename))
        using (var outputRaw = new IsolatedStorageFileStream(filename, FileMode.OpenOrCreate, FileAccess.Write, storage))
        using (var cStream = new CryptoStream(outputRaw, key.CreateEncryptor(_bKey, _bIv),
            CryptoStreamMode.Write))
        using (var bufferStream = new MemoryStream())
        using (var wr = new BinaryWriter(bufferStream))
        {
            // version
            wr.Write(ver);
            switch (ver)
            {
                // version 0 - date created, ticks
                case 0:
                    {
                        wr.Write(created.Ticks);
                        wr.Write(modified.Ticks);
                    }
                    break;
            }

            // Version 0 gives 20 plain bytes: a 4-byte version and two 8-byte tick counts. They
            // are rewound and copied into the CryptoStream, whose disposal flushes the final
            // encrypted block.
            bufferStream.Seek(0, SeekOrigin.Begin);
            bufferStream.CopyTo(cStream);
        }
    }

    private bool _enabled;

    protected override void OnDisposing(bool disposing)
    {
        // The storage is released only when _enabled is set.
        if (!_enabled) return;

        _storage.Dispose();
    }
}

/*
 * Disposable key holder that resets state, creates decrypting and encrypting crypto transforms,
 * encodes and stores keys through an IRsaCipher, serializes a Hashtable to bytes and back, and
 * converts between strings and bytes.
 */
using System;
using System.Collections;
using System.Security;
using System.Security.Cryptography;

internal interface IKeyVault : IDisposable {
    void ResetState();
    ICryptoTransform CreateDecryptor();
    ICryptoTransform CreateEncryptor();
    string EncodeKey(IRsaCipher cipher);
    void StoreKey(IRsaCipher cipher, string p);
    byte[] SerializeTable(Hashtable p);
    Hashtable DeserializeTable(byte[] data);
    byte[] GetKeyBytes(string p_string);
    string GetString(byte[] d_data);
}

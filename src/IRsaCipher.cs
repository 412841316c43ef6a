/*
 * Disposable RSA cipher that imports or exports key parameters, encrypts, decrypts and signs byte
 * arrays, and verifies signatures.
 */
using System;
using System.Security.Cryptography;

public interface IRsaCipher : IDisposable
{
    void ImportKey(RSAParameters parameters);
    RSAParameters ExportKey(bool includePrivateParameters);
    byte[] Encrypt(byte[] data);
    byte[] Decrypt(byte[] data);
    byte[] Sign(byte[] data);
    bool VerifySignature(byte[] data, byte[] signature);
}

/*
 * Implements raw RSA on BouncyCastle big-integer arithmetic behind the .NET RSA base class.
 * Encryption uses PKCS#1 v1.5 type 2 padding, and signatures use type 1 padding with a fixed
 * prefix and a 32-byte digest. Key material lives in BigInteger fields. ImportParameters fills
 * them, or GenerateKey fills them lazily the first time ExportParameters, PadAndEncrypt or
 * SignDigest finds no modulus. PublicTransform and PrivateTransform require and return blocks of
 * exactly keySizeBytes. Public members check the disposed flag first, and Dispose drops the key
 * references.
 */
using System.Security.Cryptography;
using System.Security;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Prng;
using System;

/// <summary>
/// Key size is fixed by the constructor and the KeySize setter always throws, so another size needs
/// a new instance.
/// </summary>
[SecuritySafeCritical]
internal sealed class BouncyCastleRsa : RSA
{
	/// <summary>
	/// Set by Dispose; ThrowIfDisposed checks it at the start of each public member.
	/// </summary>
	private bool disposed;

	/// <summary>
	/// Becomes false only when ImportParameters gets no P; ExportParameters then omits every
	/// private value even when they are requested. GenerateKey leaves it unchanged.
	/// </summary>
	private bool hasCrtParameters = true;

	/// <summary>
	/// Bytes written between the zero separator and the digest in a signature block; its length
	/// also decides where the 0xFF run ends.
	/// </summary>
	private static readonly byte[] digestInfoPrefix;

	/// <summary>
	/// Length of every padded block, ciphertext and signature; 256 for a 2048-bit key.
	/// </summary>
	private readonly int keySizeBytes;

	/// <summary>
	/// Null until a key is imported or generated; a null modulus is how the class tells that no key
	/// exists yet.
	/// </summary>
	private BigInteger modulus;

	private BigInteger publicExponent;

	private BigInteger p;

	private BigInteger q;

	private BigInteger dp;

	private BigInteger dq;

	private BigInteger inverseQ;

	/// <summary>
	/// Stays null after a public-only import, which makes PrivateTransform, and so decryption and
	/// signing, throw.
	/// </summary>
	private BigInteger privateExponent;

	/// <summary>
	/// Only stores the size and makes no key. A size not divisible by 8, such as 1020, throws
	/// because 127 * 8 gives back 1016.
	/// </summary>
	public BouncyCastleRsa(int keySize)
	{
		disposed = false;
		keySizeBytes = keySize / 8;
		if (keySizeBytes * 8 != keySize)
		{
			throw new ArgumentException(ResourceStrings.Lookup(-467616848));
		}
	}

	/// <summary>
	/// Every field is read as unsigned big-endian, so a leading 0x00 does not change a value.
	/// Absent private fields become null, which replaces any earlier key.
	/// </summary>
	[SecuritySafeCritical]
	public override void ImportParameters(RSAParameters parameters)
	{
		ThrowIfDisposed();
		modulus = new BigInteger(1, parameters.Modulus);
		publicExponent = new BigInteger(1, parameters.Exponent);
		hasCrtParameters = parameters.P != null;
		p = ((parameters.P != null) ? new BigInteger(1, parameters.P) : null);
		q = ((parameters.Q != null) ? new BigInteger(1, parameters.Q) : null);
		dp = ((parameters.DP != null) ? new BigInteger(1, parameters.DP) : null);
		dq = ((parameters.DQ != null) ? new BigInteger(1, parameters.DQ) : null);
		inverseQ = ((parameters.InverseQ != null) ? new BigInteger(1, parameters.InverseQ) : null);
		privateExponent = ((parameters.D != null) ? new BigInteger(1, parameters.D) : null);
	}

	/// <summary>
	/// On a fresh instance this generates a key first. Modulus and Exponent come out without
	/// leading zeros. D is left-padded to the modulus length, DP and DQ to the lengths of P and Q,
	/// and InverseQ to the length of Q. ToFixedLength throws if a value is longer than its target.
	/// </summary>
	public override RSAParameters ExportParameters(bool includePrivateParameters)
	{
		ThrowIfDisposed();
		if (modulus == null)
		{
			GenerateKey();
		}
		RSAParameters result = default(RSAParameters);
		result.Modulus = modulus.ToByteArrayUnsigned();
		result.Exponent = publicExponent.ToByteArrayUnsigned();
		if (includePrivateParameters && hasCrtParameters)
		{
			result.P = p.ToByteArrayUnsigned();
			result.Q = q.ToByteArrayUnsigned();
			result.D = ToFixedLength(privateExponent, result.Modulus.Length);
			result.DP = ToFixedLength(dp, result.P.Length);
			result.DQ = ToFixedLength(dq, result.Q.Length);
			result.InverseQ = ToFixedLength(inverseQ, result.Q.Length);
		}
		return result;
	}

	/// <summary>
	/// Sends the base-class raw call through PKCS#1 v1.5 padding, so rgb is a message and not a
	/// ready block.
	/// </summary>
	public override byte[] EncryptValue(byte[] rgb)
	{
		ThrowIfDisposed();
		return PadAndEncrypt(rgb, fOAEP: false);
	}

	/// <summary>
	/// Only PKCS#1 v1.5 is supported; passing true for OAEP throws before any key work.
	/// </summary>
	public byte[] PadAndEncrypt(byte[] data, bool fOAEP)
	{
		ThrowIfDisposed();
		if (fOAEP)
		{
			throw new ArgumentException(ResourceStrings.Lookup(-467616920), ResourceStrings.Lookup(-467617015));
		}
		if (modulus == null)
		{
			GenerateKey();
		}
		// num is the count of random padding bytes. For a 256-byte key and 32 bytes of data it is
		// 221, giving 00 02, 221 random bytes, 00, then the data. At least 11 are required, so
		// data can be at most keySizeBytes minus 14 bytes.
		int num = keySizeBytes - data.Length - 3;
		if (num < 11)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617020));
		}
		byte[] array = new byte[keySizeBytes];
		array[0] = 0;
		array[1] = 2;
		byte[] array2 = RandomBytesGenerator.GenerateRandomBytes(num);
		// A zero would end the padding early on decryption, so each zero becomes a position-based
		// value from 1 to 254. Index 0 becomes 1, and index 260 becomes 260 % 254 + 1 = 7.
		for (int i = 0; i < num; i++)
		{
			if (array2[i] == 0)
			{
				int num2 = i % 254;
				array2[i] = (byte)(num2 + 1);
			}
		}
		Array.Copy(array2, 0, array, 2, num);
		array[num + 2] = 0;
		// Data is right-aligned, so it starts at num + 3, just after the separator at num + 2.
		Array.Copy(data, 0, array, keySizeBytes - data.Length, data.Length);
		return PublicTransform(array);
	}

	public override byte[] DecryptValue(byte[] rgb)
	{
		ThrowIfDisposed();
		return DecryptAndUnpad(rgb, fOAEP: false);
	}

	/// <summary>
	/// No key is generated here; without a private exponent PrivateTransform throws.
	/// </summary>
	public byte[] DecryptAndUnpad(byte[] data, bool fOAEP)
	{
		ThrowIfDisposed();
		if (fOAEP)
		{
			throw new ArgumentException(ResourceStrings.Lookup(-467616920));
		}
		byte[] array = PrivateTransform(data);
		// The decrypted block must start 00 02; anything else throws instead of returning data.
		if (array[0] != 0 || array[1] != 2)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467616990));
		}
		// Scans from index 2 for the first zero and returns everything after it. The final byte is
		// never tested, so a result has at least one byte. In a 256-byte block whose first zero is
		// at index 223, this returns 32 bytes.
		int i = 2;
		while (i < array.Length - 1)
		{
			if (array[i] == 0)
			{
				int num = i + 1;
				int num2 = array.Length - num;
				byte[] array2 = new byte[num2];
				Array.Copy(array, num, array2, 0, num2);
				return array2;
			}
			int num3 = i + 1;
			i = num3;
		}
		// Reached when no zero appears before the last byte.
		throw new CryptographicException(ResourceStrings.Lookup(-467617591));
	}

	/// <summary>
	/// Hashes data itself, so callers pass the message and not a hash. Only SHA256 instances pass,
	/// which yields the 32 bytes SignDigest needs.
	/// </summary>
	public byte[] SignHash(byte[] data, HashAlgorithm hashAlgorithm)
	{
		ThrowIfDisposed();
		EnsureSha256(hashAlgorithm);
		byte[] digest = hashAlgorithm.ComputeHash(data);
		return SignDigest(digest);
	}

	public bool VerifyHash(byte[] data, HashAlgorithm hashAlgorithm, byte[] signature)
	{
		ThrowIfDisposed();
		EnsureSha256(hashAlgorithm);
		byte[] digest = hashAlgorithm.ComputeHash(data);
		return VerifyDigest(digest, signature);
	}

	/// <summary>
	/// Here hash must already be a 32-byte digest. A null or blank OID is accepted without
	/// comparison.
	/// </summary>
	public byte[] SignHashByName(byte[] hash, string hashAlgorithmOid)
	{
		ThrowIfDisposed();
		EnsureSha256(hashAlgorithmOid);
		return SignDigest(hash);
	}

	public bool VerifyHashByName(byte[] hash, string hashAlgorithmOid, byte[] signature)
	{
		ThrowIfDisposed();
		EnsureSha256(hashAlgorithmOid);
		return VerifyDigest(hash, signature);
	}

	public override string KeyExchangeAlgorithm
	{
		get
		{
			ThrowIfDisposed();
			return ResourceStrings.Lookup(-467617581);
		}
	}

	public override string SignatureAlgorithm
	{
		get
		{
			ThrowIfDisposed();
			return ResourceStrings.Lookup(-467617563);
		}
	}

	/// <summary>
	/// Computed from the byte count, so it always equals the constructor's value.
	/// </summary>
	public override int KeySize
	{
		get
		{
			ThrowIfDisposed();
			return keySizeBytes * 8;
		}
		set
		{
			ThrowIfDisposed();
			throw new InvalidOperationException(ResourceStrings.Lookup(-467617630));
		}
	}

	/// <summary>
	/// Fills every key field from a new BouncyCastle CRT key, then round-trips a test block through
	/// PublicTransform and PrivateTransform. The block is keySizeBytes - 1 random bytes with a zero
	/// added on the left, so it stays below the modulus. A mismatch throws, but by then the fields
	/// already hold the new key.
	/// </summary>
	private void GenerateKey()
	{
		RsaPrivateCrtKeyParameters rsaPrivateCrtKeyParameters = GenerateKeyParameters(KeySize);
		modulus = ((RsaKeyParameters)rsaPrivateCrtKeyParameters).Modulus;
		publicExponent = rsaPrivateCrtKeyParameters.PublicExponent;
		p = rsaPrivateCrtKeyParameters.P;
		q = rsaPrivateCrtKeyParameters.Q;
		privateExponent = ((RsaKeyParameters)rsaPrivateCrtKeyParameters).Exponent;
		dp = rsaPrivateCrtKeyParameters.DP;
		dq = rsaPrivateCrtKeyParameters.DQ;
		inverseQ = rsaPrivateCrtKeyParameters.QInv;
		byte[] array = RandomBytesGenerator.GenerateRandomBytes(keySizeBytes - 1);
		array = PadLeft(array, keySizeBytes);
		byte[] encrypted = PublicTransform(array);
		byte[] array2 = PrivateTransform(encrypted);
		if (!BytesEqual(array, 0, array2, 0, keySizeBytes))
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617701));
		}
	}

	/// <summary>
	/// Repeats the multiple-of-8 check. Randomness comes from SecureRandom wrapped around
	/// BouncyCastle's CryptoApiRandomGenerator.
	/// </summary>
	private static RsaPrivateCrtKeyParameters GenerateKeyParameters(int keySize)
	{
		if (keySize % 8 != 0)
		{
			throw new ArgumentException(ResourceStrings.Lookup(-467617689));
		}
		RsaKeyPairGenerator rsaKeyPairGenerator = new RsaKeyPairGenerator();
		KeyGenerationParameters keyGenerationParameters = new KeyGenerationParameters(new SecureRandom(new CryptoApiRandomGenerator()), keySize);
		rsaKeyPairGenerator.Init(keyGenerationParameters);
		return (RsaPrivateCrtKeyParameters)rsaKeyPairGenerator.GenerateKeyPair().Private;
	}

	/// <summary>
	/// Left-pads with zeros to exactly length bytes. A shorter value occurs when its top bytes are
	/// zero; for example, a 255-byte D for a 256-byte modulus gains one 0x00. A longer value
	/// throws.
	/// </summary>
	private static byte[] ToFixedLength(BigInteger value, int length)
	{
		byte[] array = value.ToByteArrayUnsigned();
		if (array.Length == length)
		{
			return array;
		}
		if (array.Length > length)
		{
			throw new ArgumentException(ResourceStrings.Lookup(-467617773), ResourceStrings.Lookup(-467617742));
		}
		byte[] array2 = new byte[length];
		Array.Copy(array, 0, array2, length - array.Length, array.Length);
		return array2;
	}

	/// <summary>
	/// Computes data^e mod n. Input must be exactly keySizeBytes long and, read as unsigned, below
	/// the modulus. The result is left-padded back to keySizeBytes because ToByteArrayUnsigned
	/// drops leading zeros.
	/// </summary>
	private byte[] PublicTransform(byte[] data)
	{
		if (modulus == null)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617335));
		}
		if (data.Length != keySizeBytes)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617321));
		}
		BigInteger bigInteger = new BigInteger(1, data);
		if (bigInteger.CompareTo(modulus) >= 0)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617396));
		}
		return PadLeft(bigInteger.ModPow(publicExponent, modulus).ToByteArrayUnsigned(), keySizeBytes);
	}

	/// <summary>
	/// Same as PublicTransform but with the private exponent in one ModPow; the CRT values are used
	/// only for export.
	/// </summary>
	private byte[] PrivateTransform(byte[] data)
	{
		if (privateExponent == null)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617387));
		}
		if (data.Length != keySizeBytes)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617461));
		}
		BigInteger bigInteger = new BigInteger(1, data);
		if (bigInteger.CompareTo(modulus) >= 0)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617396));
		}
		return PadLeft(bigInteger.ModPow(privateExponent, modulus).ToByteArrayUnsigned(), keySizeBytes);
	}

	/// <summary>
	/// Builds 00 01, a run of 0xFF, 00, the prefix and then the 32-byte digest, and signs the block
	/// with the private transform.
	/// </summary>
	private byte[] SignDigest(byte[] digest)
	{
		if (modulus == null)
		{
			GenerateKey();
		}
		if (digest.Length != 32)
		{
			throw new CryptographicException(ResourceStrings.Lookup(-467617440));
		}
		byte[] array = new byte[keySizeBytes];
		array[0] = 0;
		array[1] = 1;
		// num is the index of the zero separator. For a 256-byte key it is 223 minus the prefix
		// length, so the prefix ends just before the digest at index 224.
		int num = keySizeBytes - digest.Length - BouncyCastleRsa.digestInfoPrefix.Length - 1;
		for (int i = 2; i < num; i++)
		{
			array[i] = byte.MaxValue;
		}
		array[num] = 0;
		Array.Copy(BouncyCastleRsa.digestInfoPrefix, 0, array, num + 1, BouncyCastleRsa.digestInfoPrefix.Length);
		Array.Copy(digest, 0, array, keySizeBytes - digest.Length, digest.Length);
		return PrivateTransform(array);
	}

	/// <summary>
	/// Rebuilds the expected layout and checks it byte by byte after the public transform. Any
	/// CryptographicException, such as an out-of-range signature or a missing key, returns false
	/// instead of throwing; digest or signature length mismatches are also rejected.
	/// </summary>
	private bool VerifyDigest(byte[] digest, byte[] signature)
	{
		byte[] padded;
		if (digest.Length != 32)
		{
			return false;
		}
		if (signature.Length != keySizeBytes)
		{
			return false;
		}
		try
		{
			padded = PublicTransform(signature);
		}
		catch (CryptographicException)
		{
			return false;
		}
		if (padded[0] != 0 || padded[1] != 1)
		{
			return false;
		}
		int num = keySizeBytes - digest.Length - BouncyCastleRsa.digestInfoPrefix.Length - 1;
		for (int i = 2; i < num; i++)
		{
			if (padded[i] != byte.MaxValue)
			{
				return false;
			}
		}
		if (padded[num] != 0)
		{
			return false;
		}
		if (!BytesEqual(padded, num + 1, digestInfoPrefix, 0, BouncyCastleRsa.digestInfoPrefix.Length))
		{
			return false;
		}
		return BytesEqual(padded, keySizeBytes - digest.Length, digest, 0, digest.Length);
	}

	/// <summary>
	/// Compares count bytes from each offset and stops at the first difference; a count of zero
	/// returns true. Callers must keep both ranges inside their arrays.
	/// </summary>
	private static bool BytesEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
	{
		int num = firstOffset + count;
		int num2 = firstOffset;
		int num3 = secondOffset;
		while (num2 < num)
		{
			if (first[num2] != second[num3])
			{
				return false;
			}
			num2++;
			num3++;
		}
		return true;
	}

	/// <summary>
	/// Returns the same array when it is already length bytes or longer. Otherwise it copies the
	/// array right-aligned into a zero-filled array of that length.
	/// </summary>
	private static byte[] PadLeft(byte[] data, int length)
	{
		if (data.Length >= length)
		{
			return data;
		}
		byte[] array = new byte[length];
		int num = length - data.Length;
		for (int i = 0; i < num; i++)
		{
			array[i] = 0;
		}
		Array.Copy(data, 0, array, num, data.Length);
		return array;
	}

	/// <summary>
	/// Checks by type, so SHA256 and any subclass of it pass.
	/// </summary>
	private static void EnsureSha256(HashAlgorithm hashAlgorithm)
	{
		if (!(hashAlgorithm is SHA256))
		{
			throw new ArgumentException(ResourceStrings.Lookup(-467617535));
		}
	}

	/// <summary>
	/// A null or whitespace OID passes. Otherwise it must equal, ignoring case, the OID that
	/// CryptoConfig maps from a name held in resources.
	/// </summary>
	private static void EnsureSha256(string hashAlgorithmOid)
	{
		if (!string.IsNullOrWhiteSpace(hashAlgorithmOid) && string.Compare(hashAlgorithmOid, CryptoConfig.MapNameToOID(ResourceStrings.Lookup(-467617481)), ignoreCase: true) != 0)
		{
			throw new ArgumentException(ResourceStrings.Lookup(-467617535));
		}
	}

	private void ThrowIfDisposed()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(ResourceStrings.Lookup(-467616064));
		}
	}

	/// <summary>
	/// Clears the key references only when disposing is true. The flag is set either way, and later
	/// calls do nothing.
	/// </summary>
	[SecuritySafeCritical]
	protected override void Dispose(bool disposing)
	{
		if (!disposed)
		{
			if (disposing)
			{
				modulus = null;
				publicExponent = null;
				p = null;
				q = null;
				dp = null;
				dq = null;
				inverseQ = null;
				privateExponent = null;
			}
			disposed = true;
		}
	}
}

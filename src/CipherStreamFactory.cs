/*
 * Wraps a stream so that reading it passes through a block transform keyed by the caller's key and
 * Base64 IV. The transform parameters are built fresh on each call, while the fixed exponent and
 * the cache are static and shared by every returned stream.
 */
using System;
using System.IO;

internal static class CipherStreamFactory
{
	private static readonly BlockResult s_exponent = BlockResult.FromValue(65537UL);
	private static readonly ThreadSafeCache s_cache = new ThreadSafeCache();

	public static Stream WrapWithCipher(Stream stream, byte[] key, string iv)
	{
		byte[] ivBytes = Convert.FromBase64String(iv);
		// Key bytes come first, then the decoded IV bytes. For a 16-byte key and a 16-byte IV this
		// gives a 32-byte array.
		byte[] keyWithSalt = new byte[key.Length + ivBytes.Length];
		Buffer.BlockCopy(key, 0, keyWithSalt, 0, key.Length);
		Buffer.BlockCopy(ivBytes, 0, keyWithSalt, key.Length, ivBytes.Length);

		BlockResult modulus = new BlockResult(1, keyWithSalt);
		ProcessingOptions parameters = new ProcessingOptions(false, modulus, s_exponent);
		ChunkReader cipher = new ChunkReader(new FallbackTransform(false, parameters, false));

		ViewSettings settings = new ViewSettings();
		// Sizes the view settings to the transform's output block size, so the buffered stream
		// works in whole output blocks.
		settings.SetOpacity(cipher.GetOutputBlockSize());

		return new BufferedCipherStream(new BlockCipherSource(stream, cipher), settings, s_cache, false);
	}
}

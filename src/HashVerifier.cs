/*
 * Checks an object against expected bytes. Verify turns away null input and builds a shared
 * FallbackTransform from fixed key parameters on first use. It then runs the object and salt
 * through CipherHelper.EncryptObject with that transform and compares the result with the expected
 * bytes.
 */
using System;
using System.Threading;

internal static class HashVerifier {
	private static FallbackTransform transform;
	private static Boolean initialized;
	private static readonly BlockResult publicExponent = BlockResult.ValueOf(UInt64.Parse("65537"));
	static readonly Byte[] modulusBytes = GetModulusBytes();
	private static readonly Object syncRoot = new Object();
	/// <summary>
	/// The first test skips the lock once set up, and the second test under the lock stops two
	/// racing threads from both building the transform.
	/// </summary>
	private static void EnsureInitialized() {
		if (initialized) {
			return;
		}
		Object lockObject = syncRoot;
		Monitor.Enter(lockObject);
		try {
			if (initialized) {
				return;
			}
			BlockResult modulus = new BlockResult(1, modulusBytes);
			ProcessingOptions keyParameters = new ProcessingOptions(false, modulus, publicExponent);
			transform = new FallbackTransform(true, keyParameters, false);
			initialized = true;
			return;
		} finally {
			Monitor.Exit(lockObject);
		}
	}
	private static Byte[] GetModulusBytes() {
		return null;
	}
	public static Boolean Verify(Object value, Byte[] expected, UInt64 salt) {
		if (expected == null) {
			return false;
		}
		if (value == null) {
			return false;
		}
		EnsureInitialized();
		Byte[] hashBytes = CipherHelper.EncryptObject(value, salt, transform);
		return AreEqual(expected, hashBytes);
	}
	/// <summary>
	/// Arrays of different lengths never match, and the loop returns at the first byte that
	/// differs.
	/// </summary>
	private static Boolean AreEqual(Byte[] expected, Byte[] actual) {
		if (expected.Length != actual.Length) {
			return false;
		}
		for (Int32 i = 0; i < expected.Length; i++) {
			if (expected[i] != actual[i]) {
				return false;
			}
		}
		return true;
	}
}

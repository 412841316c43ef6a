public static class HashCodeHelper {
	/// <summary>
	/// Starts from 527 and multiplies by 31 between terms; unchecked overflow wraps. For a=1, b=2:
	/// (527+1)*31+2 = 16370.
	/// </summary>
	public static int CombineHash(int a, int b) {
		int hashCode = 527;

		// Add in the hashcode
		hashCode = (hashCode + a) * 31;

		// Add in the hashcode
		hashCode = hashCode + b;

		return hashCode;
	}


	/// <summary>
	/// Argument order matters: swapping arguments generally gives a different hash.
	/// </summary>
	public static int CombineHash(int a, int b, int c) {
		int hashCode = 527;

		// Add in the hashcode
		hashCode = (hashCode + a) * 31;

		// Add in the hashcode
		hashCode = (hashCode + b) * 31;

		// Add in the hashcode
		hashCode = hashCode + c;

		return hashCode;
	}


	public static int CombineHash(int a, int b, int c, int d) {
		int hashCode = 527;

		// Add in the hashcode
		hashCode = (hashCode + a) * 31;

		// Add in the hashcode
		hashCode = (hashCode + b) * 31;

		// Add in the hashcode
		hashCode = (hashCode + c) * 31;

		// Add in the hashcode
		hashCode = hashCode + d;

		return hashCode;
	}
}

using System;
using System.Collections;

public static class BitArrayExtensions {
	/// <summary>
	/// This wert uses 32 bits only!
	/// </summary>
	/// <param name="bitArray"></param>
	/// <returns></returns>
	public static Int32 ToInt(this BitArray bitArray) {
		Int32 result = 0;

		// Bits past index 31 are ignored. Bit 0 is least significant, so bits 0 and 2 set give 5.
		for (Int32 i = 0; i < Math.Min(bitArray.Count, 32); i++) {
			if (bitArray[i]) {
				Double power = Math.Pow(2, i);
				// Bit 31 wraps to Int32.MinValue through the unchecked cast.
				result += unchecked((Int32) Convert.ToInt64(power));
			}
		}
		return result;
	}
}

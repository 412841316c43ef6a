using System;

public static class NumericHelpers
{
   /// <summary>
   /// The seed is the starting maximum; with an empty array it is returned unchanged.
   /// </summary>
   public static double Max(double minValue, double[] otherValues)
   {
      double maxValue = minValue;
      foreach (var t in otherValues)
      {
         // A NaN element never wins the comparison, so NaN is skipped unless it is the seed.
         maxValue = maxValue < t ? t : maxValue;
      }

      return maxValue;
   }

   public static int Sign(object value)
   {
      if (value is sbyte)
      {
         return Math.Sign((sbyte)value);
      }

      if (value is byte)
      {
         // Unsigned types can only be 0 or positive, so no Math.Sign call is needed.
         return (byte)value == 0 ? 0 : 1;
      }

      if (value is short)
      {
         return Math.Sign((short)value);
      }

      if (value is ushort)
      {
         return (ushort)value == 0 ? 0 : 1;
      }

      if (value is int)
      {
         return Math.Sign((int)value);
      }

      if (value is uint)
      {
         return (uint)value == 0 ? 0 : 1;
      }

      if (value is long)
      {
         return Math.Sign((long)value);
      }

      if (value is ulong)
      {
         return (ulong)value == 0 ? 0 : 1;
      }

      if (value is float)
      {
         // Math.Sign throws ArithmeticException for a NaN float or double.
         return Math.Sign((float)value);
      }

      if (value is double)
      {
         return Math.Sign((double)value);
      }

      if (value is decimal)
      {
         return Math.Sign((decimal)value);
      }

      // Anything else, including null or a boxed enum, throws.
      throw new Exception("no sign function for class ");
   }
}

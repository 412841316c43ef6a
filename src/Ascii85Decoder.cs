using System;
using System.IO;

internal static class Ascii85Decoder
{
   // Ascii85 table values
   private static readonly uint[] powersOf85 = { 52200625, 614125, 7225, 85, 1 };

   public static byte[] Decode(string value)
   {
      int tupleIndex;
      uint tuple;

      if (value == null)
      {
         throw new Exception();
      }

      // The capacity is only an estimate of four bytes per five characters.
      using (var dest = new MemoryStream(value.Length * 4 / 5))
      {
         // Reset the tuple index and value
         tupleIndex = 0;
         tuple = 0;

         foreach (char c in value)
         {
            // Check for an 'all zero ascii85' 4-byte group
            if (c == 'z' && tupleIndex == 0)
            {
               WriteTuple(dest, 0, 0);
            }
            // Check if the character is out of range
            else if (c < '!' || c > 'u')
            {
               throw new Exception();
            }
            else
            {
               // Add the Ascii85 character value
               // to the 'tuple' value
               tuple = checked(tuple + (uint)(powersOf85[tupleIndex] * (c - 33)));

               // Increment the tuple index
               tupleIndex++;

               // Check if the tuple index has been reached
               if (tupleIndex == 5)
               {
                  // write the raw bytes
                  WriteTuple(dest, tuple, 0);

                  // Reset the indexes and tuple values
                  tupleIndex = 0;
                  tuple = 0;
               }
            }
         }

         // check if there are ascii85 values left to decode
         if (tupleIndex == 1)
         {
            throw new Exception();
         }
         else if (tupleIndex > 1)
         {
            // Missing positions are padded with the highest digit ('u' = 84) so the kept bytes
            // round correctly; e.g. 3 characters pad 2 positions and yield 2 bytes.
            for (int i = tupleIndex; i < 5; i++)
            {
               tuple = checked(tuple + 84 * powersOf85[i]);
            }

            WriteTuple(dest, tuple, 5 - tupleIndex);
         }

         return dest.ToArray();
      }
   }

   /// <summary>
   /// bytes is how many low-order bytes to drop: 0 writes all four, 3 writes only the top byte.
   /// </summary>
   private static void WriteTuple(Stream output, uint sum, int bytes)
   {
      output.WriteByte((byte)(sum >> 24));

      if (bytes == 3)
      {
         return;
      }

      output.WriteByte((byte)(sum >> 16));
      if (bytes == 2)
      {
         return;
      }

      output.WriteByte((byte)(sum >> 8));
      if (bytes == 1)
      {
         return;
      }

      output.WriteByte((byte)sum);
   }
}

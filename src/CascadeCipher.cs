using System.Linq;
using System.Security.Cryptography;

/// <summary>
/// Base class that chains several symmetric encryption algorithms.
/// </summary>
internal abstract class CascadeCipher
{
   private readonly SymmetricAlgorithm[] cascade;

   /// <summary>
   /// Initializes a new instance of the <see cref="CascadeCipher"/> class.
   /// </summary>
   /// <param name="key"></param>
   /// <param name="iv"></param>
   public CascadeCipher(byte[] key, byte[] iv)
   {
      FallbackDeriveBytes rfc = new FallbackDeriveBytes(key, iv, 1);
      SymmetricAlgorithm[] algorithms = new SymmetricAlgorithm[5];
      for (int num = 0; num < 5; num++)
      {
         RijndaelManagedStrongName rijndaelManagedStrongName = new RijndaelManagedStrongName(new SymmetricAlgorithm[1] { new CustomBlockCipher() });
         rijndaelManagedStrongName.Key = rfc.GetBytes(rijndaelManagedStrongName.KeySize / 8);
         rijndaelManagedStrongName.IV = rfc.GetBytes(rijndaelManagedStrongName.GetBlockSize() / 8);
         algorithms[num] = rijndaelManagedStrongName;
      }
      cascade = algorithms;
   }

   /// <summary>
   /// Rounds up the size to the next multiple of 4.
   /// </summary>
   protected static int RoundUpToBlock(int size) => (size + 3) / 4 * 4;

   /// <summary>
   /// Returns the number of bytes needed to encrypt an item of a given size, when padding the data to the next
   /// multiple of 4.
   /// </summary>
   public static int GetPaddedLength(int size) => RoundUpToBlock(size + 4);

   /// <summary>Converts the given value into an array of 8 bytes.</summary>
   protected static byte[] LongToBytes(long value)
   {
      byte[] array = new byte[8];
      WriteLong(value, array, 0);
      return array;
   }

   /// <summary>Writes the given value into the array given beginning at start.</summary>
   protected static void WriteLong(long value, byte[] buffer, int start)
   {
      buffer[start] = (byte)value;
      buffer[start + 1] = (byte)(value >> 8);
      buffer[start + 2] = (byte)(value >> 16);
      buffer[start + 3] = (byte)(value >> 24);
      buffer[start + 4] = (byte)(value >> 32);
      buffer[start + 5] = (byte)(value >> 40);
      buffer[start + 6] = (byte)(value >> 48);
      buffer[start + 7] = (byte)(value >> 56);
   }

   /// <summary>Reads a 32-bit value from the array given beginning at start.</summary>
   protected static int ReadInt(byte[] buffer, int start)
   {
      return buffer[start] | (buffer[start + 1] << 8) | (buffer[start + 2] << 16) | (buffer[start + 3] << 24);
   }

   /// <summary>Writes the given value into the array given beginning at start.</summary>
   protected static void WriteInt(int value, byte[] buffer, int start)
   {
      buffer[start] = (byte)value;
      buffer[start + 1] = (byte)(value >> 8);
      buffer[start + 2] = (byte)(value >> 16);
      buffer[start + 3] = (byte)(value >> 24);
   }

   protected byte[] Transform(byte[] input, bool encrypt)
   {
      if (encrypt)
      {
         SymmetricAlgorithm[] array = cascade;
         foreach (SymmetricAlgorithm obj in array)
         {
            if (encrypt)
            {
               using (ICryptoTransform cryptoTransform = obj.CreateEncryptor())
                  input = cryptoTransform.TransformFinalBlock(input, 0, input.Length);
            }
            else
            {
               using (ICryptoTransform cryptoTransform = obj.CreateDecryptor())
                  input = cryptoTransform.TransformFinalBlock(input, 0, input.Length);
            }
            encrypt = !encrypt;
         }
      }
      else
      {
         for (int index = 4; index >= 0; --index)
         {
            SymmetricAlgorithm symmetricAlgorithm = cascade[index];
            if (encrypt)
            {
               using (ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateEncryptor())
                  input = cryptoTransform.TransformFinalBlock(input, 0, input.Length);
            }
            else
            {
               using (ICryptoTransform cryptoTransform = symmetricAlgorithm.CreateDecryptor())
                  input = cryptoTransform.TransformFinalBlock(input, 0, input.Length);
            }
            encrypt = !encrypt;
         }
      }
      return input;
   }
}

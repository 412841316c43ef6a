using System;
using System.Runtime.InteropServices;

internal sealed partial class NativeCipherTransform : IBlockCipher, IDisposable
{
   protected NCryptNative.SafeProviderHandle KeyHandle;

   protected NCryptNative.SafeKeyHandle CipherHandle;

   protected int BlockSize;

   private int inputBlockSize;

   private int outputBlockSize;
   private byte[] inputBuffer;
   private byte[] outputBuffer;
   private bool buffersAllocated;

   protected NativeCipherTransform(bool compressed, ProcessingOptions key)
   {
      if (ReferenceEquals(null, key))
      {
         throw new ArgumentNullException("key");
      }

      // The key length is in bits; all block sizes below derive from it.
      int kln = key.iae().hyw();

      BlockSize = GetByteLength(kln);
      // For a 2048-bit key: plain input block 256 bytes, output 255; compressed reverses these to
      // 255 in and 256 out.
      SetInputBlockSize(ComputeInputBlockSize(kln, compressed));
      SetOutputBlockSize(ComputeOutputBlockSize(kln, compressed));

      NCryptNative.ThrowIfFailed(NCryptNative.NCryptOpenStorageProvider(out KeyHandle, "gcm(aes)", 0U));
      string salt;
      byte[] data = CreateKeyBlob(key, out salt);
      NCryptNative.ThrowIfFailed(NCryptNative.NCryptImportKey(KeyHandle, IntPtr.Zero, salt, IntPtr.Zero, out CipherHandle, data, data.Length, 0x0040));
   }

   /// <summary>
   /// Shared across instances: once one creation fails or the session is not interactive, every
   /// later TryCreate returns null without retrying.
   /// </summary>
   private static bool isAvailable = true;

   public static NativeCipherTransform TryCreate(bool compressed, ProcessingOptions key)
   {
      if (!isAvailable)
      {
         return null;
      }

      if (!OsVersionChecker.IsInteractiveSession())
      {
         isAvailable = false;
         return null;
      }

      NativeCipherTransform result = null;

      try
      {
         result = new NativeCipherTransform(compressed, key);
      }
      catch
      {
         // result is still null when the constructor throws, so handles opened before the failure
         // are not disposed here.
         result?.Dispose();
         isAvailable = false;
         return null;
      }

      return result;
   }

   public int GetInputBlockSize()
   {
      return inputBlockSize;
   }

   private void SetInputBlockSize(int blockLength)
   {
      inputBlockSize = blockLength;
   }

   public int GetOutputBlockSize()
   {
      return outputBlockSize;
   }

   private void SetOutputBlockSize(int blockLength)
   {
      outputBlockSize = blockLength;
   }

   private static int ComputeInputBlockSize(int keyLength, bool compressed)
   {
      if (compressed)
      {
         return (keyLength - 1) / 8;
      }
      else
      {
         return (keyLength + 7) / 8;
      }
   }

   private static int ComputeOutputBlockSize(int keyLength, bool compressed)
   {
      if (compressed)
      {
         return (keyLength + 7) / 8;
      }
      else
      {
         return (keyLength - 1) / 8;
      }
   }

   private static int GetByteLength(int keyLength)
   {
      return (keyLength + 7) / 8;
   }

   private void EnsureBuffers()
   {
      if (!buffersAllocated)
      {
         // Both buffers are BlockSize bytes and reused on every call, so one instance must not run
         // TransformBlock concurrently.
         inputBuffer = new byte[BlockSize];
         outputBuffer = new byte[BlockSize];

         buffersAllocated = true;
      }
   }

   public int TransformBlock(byte[] input, int startIndex, int length, byte[] output, int offset)
   {
      EnsureBuffers();

      byte[] pad = inputBuffer;

      // Input shorter than a block is right-aligned and left-padded with zeros; input longer than
      // BlockSize makes n negative and the copy fails.
      int n = pad.Length - length;
      if (n > 0)
      {
         Array.Clear(pad, 0, n);
      }

      Buffer.BlockCopy(input, startIndex, pad, n, length);

      NCryptNative.ThrowIfFailed(NCryptNative.NCryptEncrypt(CipherHandle, pad, pad.Length, IntPtr.Zero, outputBuffer, BlockSize, out int last, 1));

      int cbl = GetOutputBlockSize();
      // Only the last cbl bytes of the native output are kept; e.g. 256 bytes written with a
      // 255-byte output block skips the first byte.
      int cbo = last - cbl;

      Buffer.BlockCopy(outputBuffer, cbo, output, offset, cbl);

      return cbl;
   }

   protected byte[] CreateKeyBlob(ProcessingOptions pubkey, out string salt)
   {
      salt = "secp256r1";

      return BuildKeyBlob(pubkey);
   }

   protected static byte[] BuildKeyBlob(ProcessingOptions key)
   {
      int recordSize = Marshal.SizeOf(typeof(NCryptNative.KeyBlobHeader));

      // Blob layout is the header followed by the iaf value then the iae value; sizes here must
      // match what hzu writes.
      byte[] value = new byte[recordSize + key.iaf().hzt() + key.iae().hzt()];

      var record = new NCryptNative.KeyBlobHeader()
      {
         Size = 826364754,
         Magic = key.iae().hyw(),
         Version = key.iaf().hzt(),
         Flags = key.iae().hzt()
      };

      zrv(record, value, 0);

      // write the key values
      int index = recordSize;
      // hzu returns the bytes it wrote, which advances the write position.
      index += key.iaf().hzu(value, index);
      index += key.iae().hzu(value, index);

      return value;
   }

   /// <summary>
   /// Safe to call twice; fields are nulled after disposal.
   /// </summary>
   public void Dispose()
   {
      if (KeyHandle != null)
      {
         KeyHandle.Dispose();
         KeyHandle = null;
      }

      if (CipherHandle != null)
      {
         CipherHandle.Dispose();
         CipherHandle = null;
      }
   }
}

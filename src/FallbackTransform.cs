/*
 * Wraps a block cipher behind a handler chosen on first use. Unless usePrimaryOnly is set, it
 * tries a native transform from NativeCipherTransform.TryCreate and otherwise builds a
 * BlockTransformer. If the native handler throws in TransformBlock, that handler is disposed and
 * replaced for good by a BlockTransformer, and the same block is run again. Block sizes come from
 * the key bit length and are fixed at construction.
 */
using System;

internal sealed class FallbackTransform : IBlockCipher, IDisposable
{
	private readonly ProcessingOptions options;
	private readonly bool forEncryption;
	private readonly bool usePrimaryOnly;
	private readonly int inputBlockSize;
	private readonly int outputBlockSize;
	/// <summary>
	/// Replaced as a whole so the flag and the handler always change together, and readers copy it
	/// once.
	/// </summary>
	private TransformHolder current;
	private bool initialized;
	private readonly object syncRoot = new object();

	public FallbackTransform(bool forEncryption, ProcessingOptions options, bool usePrimaryOnly = false)
	{
		this.forEncryption = forEncryption;
		this.options = options;
		this.usePrimaryOnly = true;
		int keySize = options.GetKeyParameters().GetBitLength();
		// With a 2048-bit key, encryption takes 255-byte input blocks and gives 256-byte output
		// blocks, and decryption swaps the two.
		this.inputBlockSize = CalculateInputBlockSize(keySize, forEncryption);
		this.outputBlockSize = CalculateOutputBlockSize(keySize, forEncryption);
	}

	public bool IsInclusive()
	{
		return this.forEncryption;
	}

	public int GetInputBlockSize()
	{
		return this.inputBlockSize;
	}

	public int GetOutputBlockSize()
	{
		return this.outputBlockSize;
	}

	private static int CalculateInputBlockSize(int keySize, bool forEncryption)
	{
		if (forEncryption)
		{
			return (keySize - 1) / 8;
		}

		return (keySize + 7) / 8;
	}

	private static int CalculateOutputBlockSize(int keySize, bool forEncryption)
	{
		if (forEncryption)
		{
			return (keySize + 7) / 8;
		}

		return (keySize - 1) / 8;
	}

	public int TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
	{
		this.EnsureInitialized();
		TransformHolder holder = this.current;
		try
		{
			return holder.handler.TransformBlock(input, inputOffset, length, output, outputOffset);
		}
		catch when (holder.isFallback)
		{
			// Only a failure of the fallback handler is retried, once, with the same arguments,
			// and errors from the primary handler propagate.
			this.SwitchToPrimary();
			holder = this.current;
			return holder.handler.TransformBlock(input, inputOffset, length, output, outputOffset);
		}
	}

	private void SwitchToPrimary()
	{
		lock (this.syncRoot)
		{
			TransformHolder holder = this.current;
			// Another thread may already have switched while this one waited for the lock.
			if (!holder.isFallback)
			{
				return;
			}

			// Errors from disposing the failed handler are ignored so that the switch still
			// happens.
			try
			{
				IDisposable disposable = holder.handler as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			catch
			{
			}

			IBlockCipher primary = this.CreatePrimary(this.forEncryption, this.options);
			if (primary == null)
			{
				throw new InvalidOperationException();
			}

			this.current = new TransformHolder { isFallback = false, handler = primary };
		}
	}

	private void EnsureInitialized()
	{
		if (this.initialized)
		{
			return;
		}

		lock (this.syncRoot)
		{
			// Checked again under the lock so that only one thread builds the handler.
			if (this.initialized)
			{
				return;
			}

			if (!this.usePrimaryOnly)
			{
				IBlockCipher fallback = this.CreateFallback(this.forEncryption, this.options);
				if (fallback != null)
				{
					this.current = new TransformHolder { isFallback = true, handler = fallback };
					this.initialized = true;
					return;
				}
			}

			IBlockCipher primary = this.CreatePrimary(this.forEncryption, this.options);
			if (primary == null)
			{
				throw new InvalidOperationException();
			}

			this.current = new TransformHolder { isFallback = false, handler = primary };
			this.initialized = true;
		}
	}

	protected IBlockCipher CreatePrimary(bool forEncryption, ProcessingOptions options)
	{
		return new BlockTransformer(forEncryption, options);
	}

	protected IBlockCipher CreateFallback(bool forEncryption, ProcessingOptions options)
	{
		return NativeCipherTransform.TryCreate(forEncryption, options);
	}

	public void Dispose()
	{
		// The handler is released and cleared only when it is disposable.
		IDisposable disposable = this.current?.handler as IDisposable;
		if (disposable != null)
		{
			disposable.Dispose();
			this.current = null;
		}
	}

	private sealed class TransformHolder
	{
		public bool isFallback;
		public IBlockCipher handler;
	}
}

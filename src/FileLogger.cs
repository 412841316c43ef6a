/*
 * Reads named binary entries and holds trial-license state, handing most work to a
 * ResourceProvider invoker that runs a keyed call against ResourceProvider's stream.
 * ResourceLoader turns an entry name into an offset, then reads either a caller-sized run of bytes
 * or a length-prefixed block from there. It also builds a block transform once and caches that
 * transform's input block size. TrialLicenseBase runs Initialize from its constructor and runs
 * Validate before every getter returns its field.
 */
using System;
using System.IO;

sealed internal class ResourceLoader
{
    /// <summary>
    /// Set on each thread by WriteEntry and ReadEntry before they look up an entry, so every thread
    /// holds its own.
    /// </summary>
    [ThreadStatic]
    private static Stream dataStream;
    [ThreadStatic]
    static SessionHandle transformSource;
    /// <summary>
    /// A reusable transform cached for this thread and returned by every later GetTransform call on
    /// it; its source is disposed once it is cached here.
    /// </summary>
    [ThreadStatic]
    static BlockTransformBase sharedTransform;
    /// <summary>
    /// Not thread-static, unlike the fields above, so the first block size computed is shared by
    /// all threads.
    /// </summary>
    static int? blockSize;
    private static Stream OpenDataStream()
    {
        return (Stream)ResourceProvider.GetInvoker().Invoke(ResourceProvider.GetStream(), "dEp@je^rCk", null);
    }
    private static int GetEntryCount()
    {
        return (int)ResourceProvider.GetInvoker().Invoke(ResourceProvider.GetStream(), "dEp@je^2om", null);
    }
    private static byte[] GetHeaderBytes()
    {
        return (byte[])ResourceProvider.GetInvoker().Invoke(ResourceProvider.GetStream(), "dEp@je^<!U", null);
    }
    private static byte[] GetTrailerBytes()
    {
        return (byte[])ResourceProvider.GetInvoker().Invoke(ResourceProvider.GetStream(), "dEp@je^;uq", null);
    }
    /// <summary>
    /// Copies count bytes from the start of the named entry into buffer at offset; no length prefix
    /// is read, so the caller decides how many bytes to take.
    /// </summary>
    public static void WriteEntry(string name, byte[] buffer, int offset, int count)
    {
        if (dataStream == null)
        {
            dataStream = OpenDataStream();
        }
        ReadBlock(FindOffset(name), buffer, offset, count);
    }
    public static byte[] ReadEntry(string name)
    {
        if (dataStream == null)
        {
            dataStream = OpenDataStream();
        }
        // An entry is a 4-byte length followed by that many bytes, and BitConverter reads the
        // length in the machine's byte order: on a little-endian machine the prefix 10 00 00 00
        // gives 16, so 16 bytes are read starting at entryOffset + 4.
        long entryOffset = FindOffset(name);
        byte[] b = new byte[4];
        long pos = entryOffset;
        byte[] buffer = b;
        ReadBlock(pos, buffer, 0, 4);
        int length = BitConverter.ToInt32(b, 0);
        Array.Clear(b, 0, b.Length);
        // A zero length gives an empty array; a negative one makes this allocation throw
        // OverflowException.
        byte[] destinationArray = new byte[length];
        ReadBlock(entryOffset + 4L, destinationArray, 0, length);
        return destinationArray;
    }
    /// <summary>
    /// Sets shared to say whether the result is the cached transform. A cached reusable transform
    /// is shared. When a source is kept, each call gets a fresh, non-shared transform. On first use
    /// the new transform is cached if IsReusable says so, and otherwise its source is kept. Callers
    /// dispose only non-shared transforms.
    /// </summary>
    private static BlockTransformBase GetTransform(out bool shared)
    {
        shared = true;
        if (sharedTransform != null)
        {
            return sharedTransform;
        }
        if (transformSource != null)
        {
            shared = false;
            return transformSource.CreateTransform();
        }
        SessionHandle source = CreateTransformSource();
        BlockTransformBase transform = source.CreateTransform();
        if (transform.IsReusable())
        {
            sharedTransform = transform;
            source.Dispose();
            return transform;
        }
        transformSource = source;
        shared = false;
        return transform;
    }
    /// <summary>
    /// Asks a transform for its input block size once, then disposes that transform if it is not
    /// the shared one.
    /// </summary>
    private static int GetBlockSize()
    {
        if (blockSize.HasValue)
        {
            return blockSize.Value;
        }
        bool shared;
        BlockTransformBase transform = GetTransform(out shared);
        blockSize = new int?(transform.GetInputBlockSize());
        if (!shared)
        {
            transform.Dispose();
        }
        return blockSize.Value;
    }
    private static SessionHandle CreateTransformSource()
    {
        return (SessionHandle)ResourceProvider.GetInvoker().Invoke(ResourceProvider.GetStream(), "dEp@je_Jb#", null);
    }
    private static void ReadBlock(long position, byte[] buffer, int offset, int count)
    {
       DelegateFactory invoker = ResourceProvider.GetInvoker();
       object[] args = new object[4];
       args[0] = position;
       args[1] = buffer;
       args[2] = offset;
       args[3] = count;
       Stream stream = ResourceProvider.GetStream();
       invoker.Execute(stream, "dEp@je_&Kl", args);
    }
    private static void WriteBlock(long position, byte[] buffer)
    {
        DelegateFactory invoker = ResourceProvider.GetInvoker();
        object[] args = new object[2];
        args[0] = position;
        args[1] = buffer;
        Stream stream = ResourceProvider.GetStream();
        invoker.Execute(stream, "dEp@je]$.!", args);
    }
    /// <summary>
    /// The invoked result is unboxed to long, so anything other than a boxed long throws
    /// InvalidCastException.
    /// </summary>
    private static long FindOffset(string name)
    {
        DelegateFactory invoker = ResourceProvider.GetInvoker();
        object[] args = new object[1];
        args[0] = name;
        Stream stream = ResourceProvider.GetStream();
        long offset = (long)invoker.Invoke(stream, "dEp@je\\]qH", args);

        return offset;
    }
}

public abstract class TrialLicenseBase : IDisposable
{   
    private bool disposed;
    private string name;
    private bool isValid;
    private int trialDays;
    private DateTime startDate;
    private DateTime expiryDate;
    private bool isTrial;

    protected abstract void ShowMessage(string message);

    /// <summary>
    /// Initialize runs here, before any derived constructor body has run.
    /// </summary>
    public TrialLicenseBase(string productName, bool trial)
    {
        Initialize(productName, trial);
    }

    /// <summary>
    /// Every getter calls Validate first, so an override of Validate runs on each read and can
    /// change a field before it is returned.
    /// </summary>
    public bool IsValid()
    {
        Validate();
        return isValid;
    }

    public int GetTrialDays()
    {
        Validate();
        return trialDays;
    }

    public DateTime GetStartDate()
    {
        Validate();
        return startDate;
    }

    public DateTime GetExpiryDate()
    {
        Validate();
        return expiryDate;
    }

    public int GetElapsedDays()
    {
        Validate();
        // Counts the start day as day one. A startDate 36 hours before now gives Days 1, so this
        // returns 2. Subtract ignores DateTimeKind, so startDate is taken as UTC, and a startDate
        // a whole day or more ahead gives zero or less.
        return DateTime.UtcNow.Subtract(startDate).Days + 1;
    }

    public bool IsTrial()
    {
        Validate();
        return isTrial;
    }

    public void ReportState(bool state)
    {
       DelegateFactory invoker = ResourceProvider.GetInvoker();
       object[] args = new object[2];
        args[0] = this;
        args[1] = state;
        Stream stream = ResourceProvider.GetStream();
        invoker.Execute(stream, "dEp@jea_7E", args);
    }

    protected bool CheckPeriod(System.DateTime start, System.DateTime end, int days)
    {
        DelegateFactory invoker = ResourceProvider.GetInvoker();
        object[] args = new object[4];
        args[0] = this;
        args[1] = start;
        args[2] = end;
        args[3] = days;
        Stream stream = ResourceProvider.GetStream();
        bool result = (bool)invoker.Invoke(stream, "dEp@jeaqB6", args);

        return result;
    }

    protected virtual void Validate()
    {
        DelegateFactory invoker = ResourceProvider.GetInvoker();
        object[] args = new object[1];
        args[0] = this;
        Stream stream = ResourceProvider.GetStream();
        invoker.Execute(stream, "dEp@jec\"*d", args);
    }

    public void Dispose()
    {
        DelegateFactory invoker = ResourceProvider.GetInvoker();
        object[] args = new object[1];
        args[0] = this;
        Stream stream = ResourceProvider.GetStream();
        invoker.Execute(stream, "dEp@jec+/1", args);
    }

    protected virtual void OnDisposing(bool disposing)
    {
        DelegateFactory invoker = ResourceProvider.GetInvoker();
        object[] args = new object[2];
        args[0] = this;
        args[1] = disposing;
        Stream stream = ResourceProvider.GetStream();
        invoker.Execute(stream, "dEp@jeah=K", args);
    }

    private void Initialize(string productName, bool trial)
    {
        DelegateFactory invoker = ResourceProvider.GetInvoker();
        object[] args = new object[3];
        args[0] = this;
        args[1] = productName;
        args[2] = trial;
        Stream stream = ResourceProvider.GetStream();
        invoker.Execute(stream, "dEp@jeaV2\\", args);
    }
}

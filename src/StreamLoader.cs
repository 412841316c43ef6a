using System.IO;

internal sealed class StreamLoader
{
    public static void LoadFromStream()
    {
        DelegateFactory factory = ResourceProvider.GetFactory();
        Stream stream = ResourceProvider.GetResourceStream();
        // The third argument is passed as null.
        factory.Load(stream, "PASSWORD_PLACEHOLDER", null);
    }
}

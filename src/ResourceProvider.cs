using System.IO;

// Stands in for the obfuscator runtime. The program reaches its hidden code through these members:
// each hands out the one DelegateFactory and a code stream. There is no hidden code here, so every
// stream is empty and decodes to nothing; a call of hidden code through the factory fails and says
// that the code is hidden (see DelegateFactory.Hidden.cs).
internal static class ResourceProvider
{
    private static readonly DelegateFactory factory = new DelegateFactory();

    public static DelegateFactory GetDelegateFactory()
    {
        return factory;
    }

    public static DelegateFactory GetFactory()
    {
        return factory;
    }

    public static DelegateFactory GetInvoker()
    {
        return factory;
    }

    public static DelegateFactory GetInstance()
    {
        return factory;
    }

    public static DelegateFactory GetProvider()
    {
        return factory;
    }

    public static DelegateFactory qhi()
    {
        return factory;
    }

    public static Stream GetResourceStream()
    {
        return Stream.Null;
    }

    public static Stream GetCodeStream()
    {
        return Stream.Null;
    }

    public static Stream GetStream()
    {
        return Stream.Null;
    }

    public static Stream GetContext()
    {
        return Stream.Null;
    }

    public static Stream GetTarget()
    {
        return Stream.Null;
    }

    public static Stream qhk()
    {
        return Stream.Null;
    }
}

/// <summary>Holds the shared service registry.</summary>
public sealed class ServiceRegistry
{
 /// <summary>The shared registry.</summary>
 public static readonly Optional<IServiceLocator> Registry = (Optional<IServiceLocator>)OptionFactory.GetSharedInstance();
}

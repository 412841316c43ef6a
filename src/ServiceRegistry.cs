/// <summary>Holds the shared service registry.</summary>
public sealed class ServiceRegistry
{
 /// <summary>The shared registry.</summary>
 public static readonly Optional<PortfolioManager.Service.Gui.IMessageSender> Registry = (Optional<PortfolioManager.Service.Gui.IMessageSender>)OptionFactory.GetSharedInstance();
}

/*
 * Routes two calls through the delegate factory from ResourceProvider. Each call packs its
 * arguments into an object array and invokes a named entry against the resource stream, and the
 * first call returns a ContentModel.
 */
using System.Windows;

public sealed class ApplicationServices
{
  public static ContentModel ResolveService(Application value)
  {
    object[] arguments = new object[1];
    arguments[0] = value;
    return (ContentModel) ResourceProvider.GetDelegateFactory().Invoke(ResourceProvider.GetResourceStream(), "e'QRleb7T[", arguments);
  }

  private static void ApplyLicense(Application app, LicenseData license)
  {
    object[] objArray = new object[2];
    objArray[0] = app;
    objArray[1] = license;
    ResourceProvider.GetDelegateFactory().Execute(ResourceProvider.GetResourceStream(), "e'QRle_o')", objArray);
  }
}

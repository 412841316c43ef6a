using System.Reflection;

namespace Views
{
    /// <summary>
    /// The program's name and version as its assembly carries them, e.g. "PortfolioManager 1.8.0.0".
    /// </summary>
    public static class ProductInfo
    {
        public static string Name
        {
            get
            {
                AssemblyName assemblyName = typeof(ProductInfo).Assembly.GetName();
                return assemblyName.Name + " " + assemblyName.Version;
            }
        }
    }
}

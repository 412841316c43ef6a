using System.Reflection;

namespace Views
{
    /// <summary>
    /// The program's product name, as its assembly states it (its product attribute, else the
    /// assembly's own name). Crash reports and their file names carry it.
    /// </summary>
    public static class ProductInfo
    {
        public static string Name
        {
            get
            {
                Assembly assembly = typeof(ProductInfo).Assembly;
                AssemblyProductAttribute product = assembly.GetCustomAttribute<AssemblyProductAttribute>();
                return string.IsNullOrWhiteSpace(product?.Product) ? assembly.GetName().Name : product.Product;
            }
        }
    }
}

namespace PortfolioManager.Common
{
    /// <summary>
    /// The application as the crash report's log entries name it: the product name.
    /// </summary>
    internal static class App
    {
        public static string Name => Views.ProductInfo.Name;
    }
}

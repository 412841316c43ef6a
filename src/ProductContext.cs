/// <summary>
/// The licensed product as the licence provider (LicenseProxy) and the licence web service
/// (AuthenticationClient) know it.
/// </summary>
public sealed class ProductContext
{
    private readonly string productName;

    public ProductContext(string productName)
    {
        this.productName = productName;
    }

    /// <summary>
    /// The product's name; the licence key file is named after it.
    /// </summary>
    public string ProductName => productName;
}

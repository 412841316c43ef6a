/*
 * Content templates for the first import page: empty, loading or data.
 */
namespace PortfolioManager.UI.Window.ImportTransaction
{
    public enum Page1ContentControlTemplateType
    {
        Empty,
        Loading,
        Data,
    }
}

/*
 * Which content template to show: a loading view or the data view.
 */
namespace PortfolioManager.Presenter.Income
{
    public enum ContentControlTemplateType
    {
        Loading,
        Data
    }
}

/*
 * View states, loading or viewing; Loading is zero and the default.
 */
namespace Views
{
    public enum ViewState
    {
        Loading,
        View,
    }
}

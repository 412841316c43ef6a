using System.Windows.Controls;
using System.Windows.Data;

namespace Views
{
    /// <summary>
    /// The main window's count of pending records (open and closed trades, incomes, ... not yet
    /// settled): it shows the Count of the PendingItemStats it is given as data context.
    /// </summary>
    public sealed class PendingItemsControl : TextBlock
    {
        public PendingItemsControl()
        {
            SetBinding(TextProperty, new Binding("Count"));
        }
    }
}

/*
 * Confirmation window view whose constructor only loads its markup-defined content.
 */
namespace Views;

public sealed partial class ConfirmationWindow : ObservableViewBase
{
    public ConfirmationWindow() => this.InitializeComponent();
}

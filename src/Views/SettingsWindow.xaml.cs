/*
 * Settings window view whose constructor only loads its markup-defined content.
 */
namespace Views;

public sealed partial class SettingsWindow : ObservableViewBase
{
    public SettingsWindow() => this.InitializeComponent();
}

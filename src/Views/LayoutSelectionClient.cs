using System.Windows;
using System.Windows.Controls;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// The dialog of the grid layout bar's "set default" button (LayoutModule): it lists the
    /// grid's saved layouts, and the one chosen becomes the default and is loaded. No XAML of the
    /// program lays it out.
    /// </summary>
    [ViewName("LayoutSelection")]
    public sealed class LayoutSelectionClient : LoggedDxWindow
    {
        private readonly UserLayoutManager layouts;
        private readonly ListBox layoutList;

        public LayoutSelectionClient(UserSession session, UserLayoutManager layouts)
        {
            this.layouts = layouts;
            layoutList = new ListBox
            {
                DisplayMemberPath = nameof(LayoutObject.Name),
                ItemsSource = layouts.GetLayoutObjects().DatabaseModelObjectCollection,
            };
            Button okButton = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
            okButton.Click += OnOkClick;
            Button cancelButton = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);
            DockPanel content = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            content.Children.Add(buttons);
            content.Children.Add(layoutList);
            Content = content;
            Width = 320;
            Height = 360;
        }

        /// <summary>
        /// True once the user has chosen a layout with OK.
        /// </summary>
        public bool Open { get; private set; }

        public LayoutObject SelectedLayoutObject { get; private set; }

        /// <summary>
        /// The chosen layout is made the default and saved; with nothing chosen the dialog stays.
        /// </summary>
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            if (!(layoutList.SelectedItem is LayoutObject chosen))
            {
                return;
            }
            layouts.SetDefaultLayout(chosen);
            layouts.GetUnitOfWork().CommitChanges();
            SelectedLayoutObject = chosen;
            Open = true;
            DialogResult = true;
        }
    }
}

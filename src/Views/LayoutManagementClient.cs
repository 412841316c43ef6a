using System;
using System.Windows;
using System.Windows.Controls;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// The dialog of the grid layout bar's "manage layouts" button (LayoutModule): it lists the
    /// grid's saved layouts, saves the grid's present layout as a new one under a name, and marks
    /// a layout for deletion (removed at the next start). The layout bar commits the changes when
    /// the dialog closes. No XAML of the program lays it out.
    /// </summary>
    [ViewName("LayoutManagement")]
    public sealed class LayoutManagementClient : LoggedDxWindow
    {
        private readonly IObjectSet<LayoutObject> layouts;
        private readonly Func<byte[]> saveLayout;
        private readonly ListBox layoutList;
        private readonly TextBox nameBox;

        public LayoutManagementClient(UserSession session, IObjectSet<LayoutObject> layouts, Func<byte[]> saveLayout)
        {
            this.layouts = layouts;
            this.saveLayout = saveLayout;
            layoutList = new ListBox { DisplayMemberPath = nameof(LayoutObject.Name) };
            nameBox = new TextBox { MinWidth = 150, Margin = new Thickness(4) };
            Button saveButton = new Button { Content = "Save as", MinWidth = 75, Margin = new Thickness(4) };
            saveButton.Click += OnSaveAsClick;
            Button deleteButton = new Button { Content = "Delete", MinWidth = 75, Margin = new Thickness(4) };
            deleteButton.Click += OnDeleteClick;
            Button closeButton = new Button { Content = "Close", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(nameBox);
            buttons.Children.Add(saveButton);
            buttons.Children.Add(deleteButton);
            buttons.Children.Add(closeButton);
            DockPanel content = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            content.Children.Add(buttons);
            content.Children.Add(layoutList);
            Content = content;
            Width = 480;
            Height = 360;
            ShowLayouts();
        }

        /// <summary>
        /// Lists the layouts not marked for deletion.
        /// </summary>
        private void ShowLayouts()
        {
            layoutList.Items.Clear();
            foreach (LayoutObject layout in layouts.DatabaseModelObjectCollection)
            {
                if (layout.MarkedForDeletionRecord == null)
                {
                    layoutList.Items.Add(layout);
                }
            }
        }

        /// <summary>
        /// A new layout of the grid's present state under the typed name; nothing without a name.
        /// </summary>
        private void OnSaveAsClick(object sender, RoutedEventArgs e)
        {
            string name = nameBox.Text?.Trim();
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            LayoutObject layout = layouts.GetByKeys<LayoutObject>(Array.Empty<object>());
            layout.Name = name;
            layout.LayoutData = saveLayout();
            nameBox.Text = string.Empty;
            ShowLayouts();
        }

        /// <summary>
        /// Marks the chosen layout for deletion, as the layout manager does: its own Oid is the
        /// marker, and a marked layout is no longer the default.
        /// </summary>
        private void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            if (!(layoutList.SelectedItem is LayoutObject layout))
            {
                return;
            }
            layout.MarkedForDeletionRecord = layout.Oid;
            layout.IsDefault = false;
            ShowLayouts();
        }
    }
}

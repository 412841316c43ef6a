/*
 * Holds the bindable inputs for a help view over formula objects: the list to show, a selected
 * item and an optional button with its command and visibility. Clicks on the button go through
 * OnButtonClick, which disables the whole control while the Click subscribers run and enables it
 * again afterwards.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PortfolioManager.DatabaseModel.Formula;

namespace Views
{
    /// <summary>
    /// Interaction logic for FormulaObjectHelpContentControl.xaml
    /// </summary>
    public sealed partial class FormulaObjectHelpContentControl : ObservableViewBase
    {
        public static readonly DependencyProperty FormulaObjectsProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467588476), typeof(IEnumerable<FormulaObject>), typeof(FormulaObjectHelpContentControl));
        /// <summary>
        /// Two-way by default, so a selection made inside the control flows back to the bound
        /// source without setting Mode in XAML.
        /// </summary>
        public static readonly DependencyProperty SelectedFormulaObjectProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467588439), typeof(FormulaObject), typeof(FormulaObjectHelpContentControl),
                                        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to false, so the button stays hidden unless a caller turns it on.
        /// </summary>
        public static readonly DependencyProperty IsButtonVisibleProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467585596), typeof(bool), typeof(FormulaObjectHelpContentControl), new PropertyMetadata(false));

        public static readonly DependencyProperty ButtonCommandProperty =
            DependencyProperty.Register(ResourceStrings.GetMessage(-467585554), typeof(ICommand), typeof(FormulaObjectHelpContentControl));

        public IEnumerable<FormulaObject> FormulaObjects { get => (IEnumerable<FormulaObject>)GetValue(FormulaObjectsProperty); set => SetValue(FormulaObjectsProperty, value); }
        public FormulaObject SelectedFormulaObject { get => (FormulaObject)GetValue(SelectedFormulaObjectProperty); set => SetValue(SelectedFormulaObjectProperty, value); }
        public bool IsButtonVisible { get => (bool)GetValue(IsButtonVisibleProperty); set => SetValue(IsButtonVisibleProperty, value); }
        public ICommand ButtonCommand { get => (ICommand)GetValue(ButtonCommandProperty); set => SetValue(ButtonCommandProperty, value); }


        /// <summary>
        /// Events
        /// </summary>
        public event RoutedEventHandler Click;
        protected void OnButtonClick(object sender, RoutedEventArgs e)
        {
            // Copying Click to a local keeps a subscriber that unsubscribes between the check and
            // the call from leaving a null delegate.
            var handler = Click;
            // With no subscribers nothing runs, and IsEnabled is left as it was.
            if (handler != null)
            {
                OnButtonPreClick(sender, e);
                // Handlers run synchronously between the disable step and the re-enable step.
                handler(sender, e);
                OnButtonPostClick(sender, e);
            }
        }

        protected void OnButtonPreClick(object sender, RoutedEventArgs e) => IsEnabled = false;

        protected void OnButtonPostClick(object sender, RoutedEventArgs e) => IsEnabled = true;

        public FormulaObjectHelpContentControl() => InitializeComponent();
    }
}

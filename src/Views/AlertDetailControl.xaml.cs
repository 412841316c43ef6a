namespace Views
{
    /// <summary>
    /// Interaction logic for AlertDetailControl.xaml
    /// </summary>
    public sealed partial class AlertDetailControl : ObservableViewBase
    {
        /// <summary>
        /// Has no logic of its own; the layout is set only in XAML.
        /// </summary>
        public AlertDetailControl()
        {
            InitializeComponent();
        }
    }
}

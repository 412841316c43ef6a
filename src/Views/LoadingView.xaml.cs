/*
 * Window that binds to itself and shows a changeable loading message and a stop button whose
 * visibility and click handlers are set from outside.
 */
namespace Views
{
    public sealed partial class LoadingView : NotifyingWindow
    {
        private string loadingMessage = ResourceStrings.Lookup(-467544589);
        /// <summary>
        /// Defaults to Visible, so the stop button shows until a caller hides it.
        /// </summary>
        private System.Windows.Visibility stopButtonVisibility;

        public LoadingView()
        {
            InitializeComponent();

            // Bindings resolve against this window only once it has loaded.
            Loaded += (sender, e) => DataContext = this;
        }

        public string LoadingMessage
        {
            get => this.loadingMessage;
            set => SetProperty(ref this.loadingMessage, value, () => LoadingMessage);
        }

        public System.Windows.Visibility StopButtonVisibility
        {
            get => this.stopButtonVisibility;
            set => SetProperty(ref this.stopButtonVisibility, value, () => StopButtonVisibility);
        }
        public void AttachStopClick(System.Windows.RoutedEventHandler handler) => this.stopButton.Click += handler;
        /// <summary>
        /// Removes a handler only when given the same delegate that was attached.
        /// </summary>
        public void DetachStopClick(System.Windows.RoutedEventHandler handler) => this.stopButton.Click -= handler;
    }
}

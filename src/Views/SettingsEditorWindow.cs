using System.Windows;
using System;
namespace Views
{
    [ViewName("EditAppSettings")]
    public sealed class SettingsEditorWindow : LoggedDxWindow, IUserSettingsOptionView, IView, System.Windows.Markup.IComponentConnector
    {
        private readonly SettingsEditorViewModel viewModel;
        private bool _contentLoaded;
        public SettingsEditorWindow()
        {
            InitializeComponent();
            viewModel = new SettingsEditorViewModel(this);
            DataContext = GetViewModel();
        }
        public SettingsEditorViewModel GetViewModel() => this.viewModel;
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467534346), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }
        [System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler) => System.Delegate.CreateDelegate(delegateType, this, handler);
        [System.Diagnostics.DebuggerNonUserCodeAttribute(), System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }
        System.Windows.Threading.Dispatcher IView.Dispatcher
        {
            get
            {
                return this.Dispatcher;
            }
        }
        void IView.Refresh()
        {
            this.Close();
        }
    }

    public sealed class PositiveValueToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (NumericTypeChecks.IsNumeric(value))
            {
                if (NumericHelpers.Sign(value) == 1)
                {
                    return Visibility.Visible;
                }

                return parameter is bool && (bool)parameter ? Visibility.Collapsed : Visibility.Hidden;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.Exception(ResourceStrings.Lookup(-467570185));
        }
    }
}

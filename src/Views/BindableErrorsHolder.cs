using PortfolioManager.Util;
using PortfolioManager.Util.PropertyChangedLinker;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Views
{
    public sealed class BindableErrorsHolder : ObservableViewBase, IComponentConnector
    {
        #region Fields

        public static readonly DependencyProperty ErrorsProperty = DependencyProperty.Register(
            "Errors",
            typeof(Errors),
            typeof(BindableErrorsHolder),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(ObservableViewBase.OnTradeChanged)));

        private readonly PropertyChangedLinks propertyChangedLinks;

        private bool hideErrors;

        internal System.Windows.Controls.Button hideErrorsButton;

        private bool contentLoaded;

        #endregion Fields

        #region Constructors

        public BindableErrorsHolder()
        {
            propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);

            propertyChangedLinks.SubscribeLazy(this, (BindableErrorsHolder o) => o.Errors.HasErrors,
                ShowErrorsAgain,
                () => AreErrorsVisible);

            propertyChangedLinks.SubscribeLazy(this, (BindableErrorsHolder o) => o.HideErrors,
               () => AreErrorsVisible);

            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        // Using a DependencyProperty as the backing store for Errors.  This enables animation, styling, binding, etc...
        public Errors Errors
        {
            get
            {
                return (Errors)GetValue(ErrorsProperty);
            }
            set
            {
                SetValue(ErrorsProperty, value);
            }
        }

        public bool HideErrors
        {
            get
            {
                return hideErrors;
            }
            set
            {
                SetProperty(ref hideErrors, value, GetHideErrorsPropertyName, new ValueHolder<bool>(HideErrors));
            }
        }

        public bool AreErrorsVisible => !HideErrors && ChainExtensions.SelectOrFallback(Errors, o => o.HasErrors, false);

        #endregion Properties

        #region Methods

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Portfolio Manager;component/bindableerrorsholder.xaml", System.UriKind.Relative);

            #line 1 "..\..\..\..\BindableErrorsHolder.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

            #line default
            #line hidden
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {

                #line 20 "..\..\..\..\BindableErrorsHolder.xaml"
                this.hideErrorsButton = ((System.Windows.Controls.Button)(target));

                #line default
                #line hidden

                #line 20 "..\..\..\..\BindableErrorsHolder.xaml"
                this.hideErrorsButton.Click += new System.Windows.RoutedEventHandler(this.HideErrorsButton_Click);

                #line default
                #line hidden
                return;
            }
            contentLoaded = true;
        }

        private void HideErrorsButton_Click(object sender, RoutedEventArgs e)
        {
            HideErrors = true;
        }

        private void ShowErrorsAgain()
        {
            HideErrors = false;
        }

        private string GetHideErrorsPropertyName()
        {
            return this.Get(() => this.HideErrors);
        }

        #endregion Methods
    }
}

namespace Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public class MarketObjectSelector : ObservableViewBase, System.Windows.Markup.IComponentConnector
    {
        private System.Windows.RoutedEventHandler actionExecuted;
        private bool contentLoaded;

        public MarketObjectSelector()
        {
            this.InitializeComponent();
        }

        public static readonly System.Windows.DependencyProperty MarketObjectsProperty = System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467418609), typeof(System.Collections.Generic.IEnumerable<PortfolioManager.DatabaseModel.MarketObject>), typeof(MarketObjectSelector));
        public static readonly System.Windows.DependencyProperty SelectedMarketObjectProperty = System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467588190), typeof(PortfolioManager.DatabaseModel.MarketObject), typeof(MarketObjectSelector), new System.Windows.FrameworkPropertyMetadata(null, System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly System.Windows.DependencyProperty IsButtonVisibleProperty = System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467585596), typeof(bool), typeof(MarketObjectSelector), new System.Windows.PropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty ButtonCommandProperty = System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467585554), typeof(System.Windows.Input.ICommand), typeof(MarketObjectSelector));

        public System.Collections.Generic.IEnumerable<PortfolioManager.DatabaseModel.MarketObject> MarketObjects
        {
            get
            {
                return ((System.Collections.Generic.IEnumerable<PortfolioManager.DatabaseModel.MarketObject>)(this.GetValue(MarketObjectSelector.MarketObjectsProperty)));
            }
            set
            {
                this.SetValue(MarketObjectSelector.MarketObjectsProperty, value);
            }
        }

        public PortfolioManager.DatabaseModel.MarketObject SelectedMarketObject
        {
            get
            {
                return ((PortfolioManager.DatabaseModel.MarketObject)(this.GetValue(MarketObjectSelector.SelectedMarketObjectProperty)));
            }
            set
            {
                this.SetValue(MarketObjectSelector.SelectedMarketObjectProperty, value);
            }
        }

        public bool IsButtonVisible
        {
            get
            {
                return ((bool)(this.GetValue(MarketObjectSelector.IsButtonVisibleProperty)));
            }
            set
            {
                this.SetValue(MarketObjectSelector.IsButtonVisibleProperty, value);
            }
        }

        public System.Windows.Input.ICommand ButtonCommand
        {
            get
            {
                return ((System.Windows.Input.ICommand)(this.GetValue(MarketObjectSelector.ButtonCommandProperty)));
            }
            set
            {
                this.SetValue(MarketObjectSelector.ButtonCommandProperty, value);
            }
        }

        public event System.Windows.RoutedEventHandler ActionExecuted
        {
            add
            {
                System.Windows.RoutedEventHandler handler2;
                System.Windows.RoutedEventHandler handler = this.actionExecuted;
                do
                {
                    handler2 = handler;
                    System.Windows.RoutedEventHandler handler3 = (System.Windows.RoutedEventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.actionExecuted, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.Windows.RoutedEventHandler handler2;
                System.Windows.RoutedEventHandler handler = this.actionExecuted;
                do
                {
                    handler2 = handler;
                    System.Windows.RoutedEventHandler handler3 = (System.Windows.RoutedEventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this.actionExecuted, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }

        protected virtual void OnButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.RoutedEventHandler handler = this.actionExecuted;
            if (handler != null)
            {
                DisableButton(sender, e);
                handler(sender, e);
                EnableButton(sender, e);
            }
        }

        protected virtual void DisableButton(object sender, System.Windows.RoutedEventArgs e)
        {
            this.IsEnabled = false;
        }

        protected virtual void EnableButton(object sender, System.Windows.RoutedEventArgs e)
        {
            this.IsEnabled = true;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467588279), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(OnButtonClick);
                return;
            }
            this.contentLoaded = true;
        }
    }
}

/*
 * Code-behind for a ticker lookup control. It exposes the ticker list, the chosen ticker and a
 * bool for a market column as dependency properties for binding. It also publishes a
 * ProcessNewValue event whose handlers run while the whole control is disabled; the control is
 * re-enabled once they return.
 */
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Editors;
using PortfolioManager.DatabaseModel;



namespace Views
{
    /// <summary>
    /// Interaction logic for TickerLookUpView.xaml
    /// </summary>
    public partial class TickerLookUpView
    {
        /// <summary>
        /// Registered without metadata, so the value is null until a list is bound or set.
        /// </summary>
        public static readonly DependencyProperty TickerBaseObjectsProperty = DependencyProperty.Register(
            nameof(TickerBaseObjects),
            typeof(IEnumerable<TickerBaseObject>),
            typeof(TickerLookUpView));

        /// <summary>
        /// BindsTwoWayByDefault lets a binding written without a Mode push the user's choice back
        /// to its source.
        /// </summary>
        public static readonly DependencyProperty SelectedTickerBaseObjectProperty = DependencyProperty.Register(
            nameof(SelectedTickerBaseObject),
            typeof(TickerBaseObject),
            typeof(TickerLookUpView), new FrameworkPropertyMetadata(default(TickerBaseObject), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Defaults to false, so the column stays hidden unless a binding or setter turns it on.
        /// </summary>
        public static readonly DependencyProperty IsMarketColumnVisibleProperty = DependencyProperty.Register(
            nameof(IsMarketColumnVisible),
            typeof(bool),
            typeof(TickerLookUpView), new FrameworkPropertyMetadata(false));

        public IEnumerable<TickerBaseObject> TickerBaseObjects
        {
            get { return (IEnumerable<TickerBaseObject>)GetValue(TickerBaseObjectsProperty); }
            set { SetValue(TickerBaseObjectsProperty, value); }
        }

        public TickerBaseObject SelectedTickerBaseObject
        {
            get { return (TickerBaseObject)GetValue(SelectedTickerBaseObjectProperty); }
            set { SetValue(SelectedTickerBaseObjectProperty, value); }
        }

        public bool IsMarketColumnVisible
        {
            get { return (bool)GetValue(IsMarketColumnVisibleProperty); }
            set { SetValue(IsMarketColumnVisibleProperty, value); }
        }

        public TickerLookUpView()
        {
            InitializeComponent();
        }

        public event ProcessNewValueEventHandler ProcessNewValue;

        protected virtual void OnProcessNewValue(DependencyObject source, ProcessNewValueEventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // invocation list, even if a subscriber detaches in between.
            var handler = ProcessNewValue;
            // With no subscribers the method returns before touching IsEnabled.
            if (handler == null) return;

            // Setting IsEnabled to false also disables every child element, so input is blocked
            // while handlers run; both hooks are virtual, so subclasses can disable less.
            DisableDuringProcessing(source, e);
            handler(source, e);
            EnableAfterProcessing(source, e);
        }

        protected virtual void DisableDuringProcessing(DependencyObject source, ProcessNewValueEventArgs e)
        {
            IsEnabled = false;
        }

        protected virtual void EnableAfterProcessing(DependencyObject source, ProcessNewValueEventArgs e)
        {
            IsEnabled = true;
        }
    }
}

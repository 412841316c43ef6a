/*
 * WPF view that exposes the payout list it shows and the payout selected in it as dependency
 * properties, so both can be set by data binding.
 */
using PortfolioManager.DatabaseModel;
using System.Collections.Generic;
using System.Windows;

namespace Views
{
    public sealed partial class PayoutObjectsView : ObservableViewBase
    {
        public PayoutObjectsView()
        {
            InitializeComponent();
        }

        public IEnumerable<PayoutObject> PayoutObjects
        {
            get => (IEnumerable<PayoutObject>) GetValue(PayoutObjectsProperty);
            set => SetValue(PayoutObjectsProperty, value);
        }

        public PayoutObject SelectedPayoutObject
        {
            get => (PayoutObject) GetValue(SelectedPayoutObjectProperty);
            set => SetValue(SelectedPayoutObjectProperty, value);
        }

        /// <summary>
        /// The registered property name comes from a resource lookup rather than a literal, and no
        /// metadata is given, so the default is null.
        /// </summary>
        public static readonly DependencyProperty PayoutObjectsProperty =
            DependencyProperty.Register(ResourceStrings.Lookup(-467416897), typeof(IEnumerable<PayoutObject>), typeof(PayoutObjectsView));

        /// <summary>
        /// Two-way by default, so a binding to this property pushes the user's selection back to
        /// its source without stating Mode; starts as null.
        /// </summary>
        public static readonly DependencyProperty SelectedPayoutObjectProperty =
            DependencyProperty.Register(ResourceStrings.Lookup(-467545166), typeof(PayoutObject), typeof(PayoutObjectsView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    }
}

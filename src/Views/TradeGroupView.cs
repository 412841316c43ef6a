#pragma warning disable CC0011 // Equality operator

using System;
using System.Collections.Generic;
using System.Windows;

namespace Views {
    using PortfolioManager.BusinessModel;

    public sealed partial class TradeGroupView : ObservableViewBase, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// The registered name must equal the wrapper name IsPrintingMode, because WPF bindings and
        /// the XAML loader go straight to the dependency property. The default is false.
        /// </summary>
        public static readonly DependencyProperty IsPrintingModeProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467596008), typeof(bool), typeof(TradeGroupView), new PropertyMetadata(defaultValue: false));

        public TradeGroupView() {
            this.InitializeComponent();
        }

        public bool IsPrintingMode {
            get {
                // The unboxing cast cannot meet null, because the property is typed bool with a
                // false default.
                return (bool)this.GetValue(TradeGroupView.IsPrintingModeProperty);
            }
            // Keep logic out of the wrapper, because bindings bypass it.
            set {
                this.SetValue(TradeGroupView.IsPrintingModeProperty, value);
            }
        }

        /// <summary>
        /// With no metadata the default is null, so consumers must handle a missing Style.
        /// </summary>
        public static readonly DependencyProperty TextEditStyleProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467595987), typeof(Style), typeof(TradeGroupView));

        public Style TextEditStyle {
            get {
                return (Style)this.GetValue(TradeGroupView.TextEditStyleProperty);
            }
            set {
                this.SetValue(TradeGroupView.TextEditStyleProperty, value);
            }
        }

        /// <summary>
        /// Also defaults to null until something is bound, and any IEnumerable of TradeGroup is
        /// accepted.
        /// </summary>
        public static readonly DependencyProperty TradeGroupsProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467583846), typeof(IEnumerable<TradeGroup>), typeof(TradeGroupView));

        public IEnumerable<TradeGroup> TradeGroups {
            get {
                return (IEnumerable<TradeGroup>)this.GetValue(TradeGroupView.TradeGroupsProperty);
            }
            set {
                this.SetValue(TradeGroupView.TradeGroupsProperty, value);
            }
        }
    }
}
#pragma warning restore CC0011 // Equality operator

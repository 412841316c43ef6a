/*
 * Exposes a list of trade group union objects and the chosen one as WPF dependency properties, so
 * the view's XAML bindings can receive the list and report the selection.
 */
using PortfolioManager.DatabaseModel;
using System.Windows;
using DevExpress.Mvvm.Xpf;
using GalaSoft.MvvmLight;

namespace Views
{
    public sealed partial class TradeGroupUnionView : ObservableViewBase
    {
        public TradeGroupUnionView()
        {
            this.InitializeComponent();
        }

        #region DependencyProperties

        #region TradeGroupUnionObjects

        /// <summary>
        /// Registered without metadata, so its default is null and bindings to it are one-way
        /// unless the binding itself asks for more.
        /// </summary>
        public static readonly DependencyProperty TradeGroupUnionObjectsProperty = DependencyProperty.Register("TradeGroupUnionObjects", typeof(System.Collections.Generic.IEnumerable<TradeGroupUnionObject>), typeof(TradeGroupUnionView));
        public System.Collections.Generic.IEnumerable<TradeGroupUnionObject> TradeGroupUnionObjects
        {
            get { return (System.Collections.Generic.IEnumerable<TradeGroupUnionObject>)GetValue(TradeGroupUnionObjectsProperty); }
            set { this.SetValue(TradeGroupUnionObjectsProperty, value); }
        }

        #endregion

        #region SelectedTradeGroupUnionObject

        /// <summary>
        /// Two-way by default so a plain markup binding writes the user's selection back to its
        /// source; the default value is null.
        /// </summary>
        public static readonly DependencyProperty SelectedTradeGroupUnionObjectProperty = DependencyProperty.Register("SelectedTradeGroupUnionObject", typeof(TradeGroupUnionObject), typeof(TradeGroupUnionView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public TradeGroupUnionObject SelectedTradeGroupUnionObject
        {
            get { return (TradeGroupUnionObject)GetValue(SelectedTradeGroupUnionObjectProperty); }
            set { this.SetValue(SelectedTradeGroupUnionObjectProperty, value); }
        }



        #endregion

        #endregion
    }
}

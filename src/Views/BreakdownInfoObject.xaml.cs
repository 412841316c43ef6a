/*
 * Backs a WPF selector over trade group objects. Callers supply the candidate list through one
 * dependency property, and read or bind the chosen item through another. The selection property
 * binds two-way by default, so a binding on it in markup writes the user's choice back to its
 * source without declaring a mode. The constructor loads the markup that uses both.
 */
namespace Views
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    using PortfolioManager.DatabaseModel;

    /// <summary>
    /// Interaction logic for TradeGroupObjectSelector.xaml
    /// </summary>
    public sealed partial class TradeGroupObjectSelector
    {
        #region Properties

        /// <summary>
        /// Registered without metadata, so the list is null until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty TradeGroupObjectsProperty = DependencyProperty.Register(
            name: nameof(TradeGroupObjects),
            propertyType: typeof(IEnumerable<TradeGroupObject>),
            ownerType: typeof(TradeGroupObjectSelector));

        public IEnumerable<TradeGroupObject> TradeGroupObjects
        {
            get
            {
                return (IEnumerable<TradeGroupObject>)this.GetValue(dp: TradeGroupObjectsProperty);
            }
            set
            {
                this.SetValue(
                    dp: TradeGroupObjectsProperty,
                    value: value);
            }
        }

        /// <summary>
        /// BindsTwoWayByDefault makes a plain binding on this property push changes back to its
        /// source; the default of null means nothing is selected.
        /// </summary>
        public static readonly DependencyProperty SelectedTradeGroupObjectProperty = DependencyProperty.Register(
            name: nameof(SelectedTradeGroupObject),
            propertyType: typeof(TradeGroupObject),
            ownerType: typeof(TradeGroupObjectSelector),
            typeMetadata:
            new FrameworkPropertyMetadata(defaultValue: null, flags: FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public TradeGroupObject SelectedTradeGroupObject
        {
            get
            {
                return (TradeGroupObject)this.GetValue(dp: SelectedTradeGroupObjectProperty);
            }
            set
            {
                this.SetValue(
                    dp: SelectedTradeGroupObjectProperty,
                    value: value);
            }
        }
        #endregion

        #region Methods

        #region Constructor

        public TradeGroupObjectSelector()
        {
            this.InitializeComponent();
        }
        #endregion
        #endregion
    }
}

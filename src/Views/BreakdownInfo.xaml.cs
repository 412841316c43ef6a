/*
 * Backs a WPF control whose markup binds to two dependency properties: an alignment for its text
 * and a sequence of trade groups to show. Both values are kept in the dependency property system,
 * so bindings, styles and the CLR wrappers all read and write the same store. The constructor
 * loads the markup that uses them.
 */
namespace Views
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    using PortfolioManager.BusinessModel;

    /// <summary>
    /// Interaction logic for TradeGroupsControl.xaml
    /// </summary>
    public sealed partial class TradeGroupsControl
    {
        #region Properties

        /// <summary>
        /// Registered once for the type; an instance that never sets or binds it reports
        /// TextAlignment.Left.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
            name: nameof(TextAlignment),
            propertyType: typeof(TextAlignment),
            ownerType: typeof(TradeGroupsControl),
            typeMetadata: new PropertyMetadata(defaultValue: TextAlignment.Left));

        /// <summary>
        /// XAML bindings set the value through the property system rather than through this
        /// wrapper, so the wrapper has to stay a plain GetValue/SetValue pass-through.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)this.GetValue(dp: TextAlignmentProperty);
            }
            set
            {
                this.SetValue(
                    dp: TextAlignmentProperty,
                    value: value);
            }
        }

        /// <summary>
        /// The default is an empty sequence, not null, so reading an unset instance gives something
        /// that can be enumerated without a null check.
        /// </summary>
        public static readonly DependencyProperty TradeGroupsProperty = DependencyProperty.Register(
            name: nameof(TradeGroups),
            propertyType: typeof(IEnumerable<TradeGroup>),
            ownerType: typeof(TradeGroupsControl),
            typeMetadata: new PropertyMetadata(defaultValue: System.Linq.Enumerable.Empty<TradeGroup>()));

        public IEnumerable<TradeGroup> TradeGroups
        {
            get
            {
                return (IEnumerable<TradeGroup>)this.GetValue(dp: TradeGroupsProperty);
            }
            set
            {
                this.SetValue(
                    dp: TradeGroupsProperty,
                    value: value);
            }
        }
        #endregion

        #region Methods

        #region Constructor

        public TradeGroupsControl()
        {
            this.InitializeComponent();
        }
        #endregion
        #endregion
    }
}

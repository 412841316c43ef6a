/*
 * View that holds seven collections of database objects, from markets and currencies to watch
 * lists, as dependency properties its XAML can bind to. None is registered with metadata, so each
 * starts as null and setting it runs no code here. The class has no other logic.
 */
using System.Windows;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using System.Collections.Generic;

namespace Views
{
    public sealed partial class WatchListsWithTradesView : ObservableViewBase
    {
        public WatchListsWithTradesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Register throws if the same name is registered twice for this owner type, so each lookup
        /// key here must give a distinct name.
        /// </summary>
        public static readonly DependencyProperty TestingValueBaseObjectsProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467417736), typeof(IEnumerable<TestingValueBaseObject>), typeof(WatchListsWithTradesView));
        public static readonly DependencyProperty MarketObjectsProperty         = DependencyProperty.Register(ResourceStrings.Lookup(-467418609), typeof(IEnumerable<MarketObject>), typeof(WatchListsWithTradesView));
        public static readonly DependencyProperty CurrencyObjectsProperty       = DependencyProperty.Register(ResourceStrings.Lookup(-467585998), typeof(IEnumerable<CurrencyObject>), typeof(WatchListsWithTradesView));
        public static readonly DependencyProperty TradeGroupObjectsProperty     = DependencyProperty.Register(ResourceStrings.Lookup(-467418378), typeof(IEnumerable<TradeGroupObject>), typeof(WatchListsWithTradesView));
        public static readonly DependencyProperty AccountObjectsProperty        = DependencyProperty.Register(ResourceStrings.Lookup(-467418387), typeof(IEnumerable<AccountObject>), typeof(WatchListsWithTradesView));
        public static readonly DependencyProperty TickerBaseObjectsProperty     = DependencyProperty.Register(ResourceStrings.Lookup(-467518316), typeof(IEnumerable<TickerBaseObject>), typeof(WatchListsWithTradesView));
        public static readonly DependencyProperty WatchListObjectsProperty      = DependencyProperty.Register(ResourceStrings.Lookup(-467587217), typeof(IEnumerable<WatchListObject>), typeof(WatchListsWithTradesView));
        /// <summary>
        /// Each getter casts the stored value back to its collection type, and a null value casts
        /// to null.
        /// </summary>
        public IEnumerable<TestingValueBaseObject> TestingValueBaseObjects
        {
            get
            {
                return (IEnumerable<TestingValueBaseObject>)GetValue(TestingValueBaseObjectsProperty);
            }
            set
            {
                SetValue(TestingValueBaseObjectsProperty, value);
            }
        }
        /// <summary>
        /// Typed as IEnumerable, so a list, an array or a query can be assigned. A deferred query
        /// is evaluated anew each time it is enumerated.
        /// </summary>
        public IEnumerable<MarketObject> MarketObjects
        {
            get
            {
                return (IEnumerable<MarketObject>)GetValue(MarketObjectsProperty);
            }
            set
            {
                SetValue(MarketObjectsProperty, value);
            }
        }
        /// <summary>
        /// The property sees only reassignment. Adding to or removing from the same collection
        /// object leaves its value unchanged, so no property change is raised.
        /// </summary>
        public IEnumerable<CurrencyObject> CurrencyObjects
        {
            get
            {
                return (IEnumerable<CurrencyObject>)GetValue(CurrencyObjectsProperty);
            }
            set
            {
                SetValue(CurrencyObjectsProperty, value);
            }
        }
        public IEnumerable<TradeGroupObject> TradeGroupObjects
        {
            get
            {
                return (IEnumerable<TradeGroupObject>)GetValue(TradeGroupObjectsProperty);
            }
            set
            {
                SetValue(TradeGroupObjectsProperty, value);
            }
        }
        /// <summary>
        /// The value lives in the dependency property system rather than in a field, so styles,
        /// bindings and animations can supply it.
        /// </summary>
        public IEnumerable<AccountObject> AccountObjects
        {
            get
            {
                return (IEnumerable<AccountObject>)GetValue(AccountObjectsProperty);
            }
            set
            {
                SetValue(AccountObjectsProperty, value);
            }
        }
        /// <summary>
        /// Because IEnumerable&lt;T&gt; is covariant, a collection of any type derived from
        /// TickerBaseObject can be assigned here.
        /// </summary>
        public IEnumerable<TickerBaseObject> TickerBaseObjects
        {
            get
            {
                return (IEnumerable<TickerBaseObject>)GetValue(TickerBaseObjectsProperty);
            }
            set
            {
                SetValue(TickerBaseObjectsProperty, value);
            }
        }
        /// <summary>
        /// Assigning the same collection reference again is not a change and raises no
        /// notification. Only a different collection object counts as a new value.
        /// </summary>
        public IEnumerable<WatchListObject> WatchListObjects
        {
            get
            {
                return (IEnumerable<WatchListObject>)GetValue(WatchListObjectsProperty);
            }
            set
            {
                SetValue(WatchListObjectsProperty, value);
            }
        }
    }
}

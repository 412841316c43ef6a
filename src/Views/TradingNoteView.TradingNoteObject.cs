/*
 * Gives the trading note view a bindable TradingNoteObject dependency property, so a containing
 * view or binding can supply the note object.
 */
using System.Windows;
using PortfolioManager.DatabaseModel.TradingNote;

namespace Views
{
    public sealed partial class TradingNoteView : ObservableViewBase
    {
        /// <summary>
        /// Registered without metadata, so there is no default value and no change callback. Its
        /// name is resolved from resources.
        /// </summary>
        public static readonly DependencyProperty TradingNoteObjectProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467583546), typeof(TradingNoteObject), typeof(TradingNoteView));

        public TradingNoteObject TradingNoteObject
        {
            get
            {
                return (TradingNoteObject)this.GetValue(TradingNoteObjectProperty);
            }
            set
            {
                this.SetValue(TradingNoteObjectProperty, value);
            }
        }
    }
}

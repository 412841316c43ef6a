/*
 * Holds the dialog's backing fields and its constructor. The constructor stores the trade set,
 * then builds from it the notes data source, a change logger and the property-change links. It
 * binds the account currency and quantity links through those links, and loads the XAML last,
 * after every field the bound properties read has been set.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Util.PropertyChangedLinker;

namespace Views
{
    /// <summary>
    /// Interaction logic for EditReinvestmentDialogWindow.xaml
    /// </summary>
    public partial class EditReinvestmentDialogWindow
    {
        private readonly PropertyChangedLinks propertyChangedLinks;
        private readonly IPersistentObjectSet<OpenShareTradeObject> openShareTradeObject;
        private readonly TradingNotesDataSource tradingNotesSessionFactory;
        private readonly ModelChangeLogger<OpenShareTradeObject> changeLogger;
        private bool isCurrencyConversionRateEnabled;
        private TradingNoteObject selectedTradingNoteObject;

        /// <summary>
        /// Erstellt ein EditReinvestmentDialogWindow Object.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="openShareTradeObject"></param>
        public EditReinvestmentDialogWindow(UserSession p, IPersistentObjectSet<OpenShareTradeObject> openShareTradeObject) : base(p, openShareTradeObject.GetSession())
        {
            // Must be assigned first, because the OpenShareTradeObject property used on the next
            // line reads this field and would fail if it were still null.
            this.openShareTradeObject = openShareTradeObject;
            this.tradingNotesSessionFactory = new TradingNotesDataSource(this.Session.GetSession(), false, OpenShareTradeObject);
            this.changeLogger = OpenTradeQueries.CreateLinkedOpenTrade<OpenShareTradeObject>(Session.UserObject, openShareTradeObject);
            // Changes reported through these links are raised as PropertyChanged on this window.
            // They must exist before the two binder calls below, which receive them.
            this.propertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);

            TradeDefaultsBinder.BindAccountCurrency(this.propertyChangedLinks, this);
            OpenTradeLinker.LinkOpenTradeQuantities(this.propertyChangedLinks, this);

            this.InitializeComponent();
        }
    }
}

/*
 * Hosts a window whose view model is a TradeExpenseTitle built from this window, the user session
 * and an Australian dividend object ID. The constructor loads the XAML layout, creates the view
 * model, then binds it as the DataContext.
 */
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using Views;

/// <summary>
/// Interaction logic for the Australian dividend distributions window
/// </summary>
[ViewName( "AustralianDividendDistributions" )]
public sealed partial class AustralianDividendDistributionsWindow : TradeDetailsWindowBase,
                                                        IIncomePayoutWindow,
                                                        IPayoutObserver,
                                                        IReferenceDataListener,
                                                        IView {
   private readonly TradeExpenseTitle m_CommandHandler;

   public AustralianDividendDistributionsWindow( UserSession commandHandlerContext, TypeSafeObjectID<AustralianDividendObject> australianDividendObjectID ) {
      InitializeComponent();
      m_CommandHandler = new TradeExpenseTitle( this, commandHandlerContext, australianDividendObjectID );
      // This must follow the assignment above, because GetViewModel returns the field and would
      // bind null if called before it.
      DataContext = GetViewModel();
   }

   public TradeExpenseTitle GetViewModel() {
      return m_CommandHandler;
   }

   Dispatcher IView.Dispatcher {
      get {
         return Dispatcher;
      }
   }

   void IView.Refresh() {
      // A refresh request through IView closes the window rather than redrawing it.
      Close();
   }
}

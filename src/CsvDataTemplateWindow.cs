/*
 * Window for creating a CSV data template. The constructor builds its view model from the session
 * and the template collection, passes itself in as the view, and sets that model as DataContext
 * for binding.
 */
using PortfolioManager.DatabaseModel.ImportTransaction;

[ViewName("NewCsvDataTemplate")]
public sealed class CsvDataTemplateWindow : Views.ImportMappingWindowBase, ICsvDataTemplateView, IImportColumnObserver, IReferenceDataListener, IView {
   
   private readonly CsvDataTemplateViewModel viewModel;
   
   public CsvDataTemplateWindow(UserSession session, IObjectCollection<CsvDataTemplateObject> templates) {
      this.viewModel = new CsvDataTemplateViewModel(this, session, templates);
      this.DataContext = this.GetViewModel();
   }
   
   public CsvDataTemplateViewModel GetViewModel() {
      return this.viewModel;
   }
   
   System.Windows.Threading.Dispatcher IView.Dispatcher {
      get {
         return this.Dispatcher;
      }
   }
   
   void IView.Refresh() {
      // When called through IView, a refresh request closes this window rather than redrawing it.
      this.Close();
   }
}

using PortfolioManager.DatabaseModel;

/// <summary>Window for creating a new currency.</summary>
[ViewName("NewCurrency")]
public sealed class NewCurrencyWindow : Views.ViewWindowBase, INewView, IEditableEntity, IView
{
 /// <summary>The view model.</summary>
 private readonly CurrencyEditor _viewModel;

 /// <summary>Initializes a new instance of the <see cref="NewCurrencyWindow"/> class.</summary>
 /// <param name="currency">The currency collection.</param>
 public NewCurrencyWindow(IObjectCollection<CurrencyObject> currency)
 {
  // The editor gets the collection, not an item, since the currency does not exist yet.
  _viewModel = new CurrencyEditor(this, currency);
  // Refresh on this host closes the window instead of reloading it.
  DataContext = GetViewModel();
 }

 /// <summary>Gets the view model.</summary>
 /// <returns>The view model.</returns>
 public CurrencyEditor GetViewModel() => _viewModel;

 /// <summary>Gets the current dispatcher.</summary>
 /// <value>The current dispatcher.</value>
 System.Windows.Threading.Dispatcher IView.Dispatcher => Dispatcher;

 /// <summary>Closes the window.</summary>
 void IView.Refresh() => Close();
}

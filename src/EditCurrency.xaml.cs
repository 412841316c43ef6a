using PortfolioManager.DatabaseModel;

/// <summary>Window for editing an existing currency.</summary>
[ViewName("EditCurrency")]
public sealed class EditCurrencyWindow : Views.ViewWindowBase, IEditView, IEditableEntity, IView
{
 /// <summary>The view model.</summary>
 private readonly CurrencyPage _viewModel;

 /// <summary>Initializes a new instance of the <see cref="EditCurrencyWindow"/> class.</summary>
 /// <param name="currency">The currency set to edit.</param>
 public EditCurrencyWindow(IPersistentObjectSet<CurrencyObject> currency)
 {
  // The view model is created before DataContext is set, so bindings see a ready model on first
  // evaluation.
  _viewModel = new CurrencyPage(this, currency);
  // Refresh on this host closes the window rather than reloading it.
  DataContext = GetViewModel();
 }

 /// <summary>Gets the view model.</summary>
 /// <returns>The view model.</returns>
 public CurrencyPage GetViewModel() => _viewModel;

 /// <summary>Gets the current dispatcher.</summary>
 /// <value>The current dispatcher.</value>
 System.Windows.Threading.Dispatcher IView.Dispatcher => Dispatcher;

 /// <summary>Closes the window.</summary>
 void IView.Refresh() => Close();
}

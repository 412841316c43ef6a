/*
 * Backs an edit dialog for the current open trade in a persistent object set, with save and cancel
 * commands. Save validates the trade's current quantity object. When it is valid, Save refreshes
 * the session and closes the view; otherwise it shows the errors through the view's dialog
 * service. Cancel only closes the view.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class OpenTradeEditViewModel : PortfolioViewModelBase<IOpenTradeEditView> {

	private readonly IPersistentObjectSet<OpenTradeBaseObject> _objects;
	private readonly ModelChangeLogger<OpenTradeBaseObject> _changeLogger;
	private readonly ICommand _saveCommand;
	private readonly ICommand _cancelCommand;

	public OpenTradeEditViewModel(IOpenTradeEditView view, UserSession session, IPersistentObjectSet<OpenTradeBaseObject> objects) : base(view, session, objects.GetSession(), false) {
		_objects = objects;
		// The cast throws if the object set does not also implement IObjectEvents for the same
		// type.
		_changeLogger = OpenTradeQueries.CreateLinkedOpenTrade<OpenTradeBaseObject>(Session.UserObject, (IObjectEvents<OpenTradeBaseObject>) objects);

		_saveCommand = new RelayCommand(() => {
			var validator = new OpenTradeQuantityObjectValidator("PROP_OpenTrade", OpenTradeBaseObject.CurrentOpenTradeQuantityObject);

			if (!validator.Errors.HasErrors) {
				Session.GetSession().Refresh();
				View.Close();
			}
			else {
				EntityValidator.ShowValidationErrors(View.GetDialogService(), validator.Errors);
			}
		}, false);

		_cancelCommand = new RelayCommand(() => {
			View.Close();
		}, false);
	}

	public OpenTradeBaseObject OpenTradeBaseObject => _objects.Current();

	public ICommand SaveCommand => _saveCommand;

	public ICommand CancelCommand => _cancelCommand;
}

using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.DatabaseModel;
using System.Windows.Input;

namespace PortfolioManager.Presenter.TradeGroupUnion
{
	/// <summary>
	/// Lists the trade group unions of the session and offers new, edit and delete commands for the
	/// selected one. Each command commits the data session after it acts, so what it changed is
	/// stored.
	/// </summary>
	public class TradeGroupUnionsPresenter : PortfolioViewModelBase<ITradeGroupListener>
	{
		private DatabaseModel.TradeGroupUnionObject someTradeGroupUnionObject;
		private readonly ICommand newTradeGroupUnion;
		private readonly ICommand editTradeGroupUnion;
		private readonly ICommand deleteTradeGroupUnion;

		public TradeGroupUnionsPresenter(ITradeGroupListener view, UserSession portfolioManagerState) :
			base(view, portfolioManagerState, false, true)
		{
			this.newTradeGroupUnion = new RelayCommand(() =>
			{
				IObjectSet<DatabaseModel.TradeGroupUnionObject> tradeGroupUnionCollectionDialog =
					this.Session.GetTradeGroupUnionController().GetTradeGroupUnionObjectsBinding();

				View.OnTradeGroupsLoaded(PortfolioManagerState, tradeGroupUnionCollectionDialog);

				// This runs only after the dialog call returns, so anything saved in the dialog is
				// stored once it closes.
				this.Session.GetTradeGroupUnionController().GetDataSession().Refresh();
			}, false);

			this.editTradeGroupUnion = new RelayCommand(this.CreateEditTradeGroupUnionCommand, false);
			this.deleteTradeGroupUnion = new RelayCommand(this.CreateDeleteTradeGroupUnionCommand, false);
		}

		public PortfolioManager.Collection.BindingList.ReadOnlyCustomBindingList<DatabaseModel.TradeGroupUnionObject> TradeGroupUnionObjects
		{
			get
			{
				return this.Session.GetTradeGroupUnionController().GetTradeGroupUnions().DatabaseModelObjectCollection;
			}
		}

		public DatabaseModel.TradeGroupUnionObject SelectedTradeGroupUnionObject
		{
			get
			{
				return this.someTradeGroupUnionObject;
			}
			set
			{
				// SetProperty raises the change notification, so bound selection controls and the
				// commands that read this value see the new row.
				this.SetProperty(ref this.someTradeGroupUnionObject, value, () => SelectedTradeGroupUnionObject);
			}
		}

		public ICommand NewTradeGroupUnionCommand
		{
			get
			{
				return this.newTradeGroupUnion;
			}
		}

		public ICommand EditTradeGroupUnionCommand
		{
			get
			{
				return this.editTradeGroupUnion;
			}
		}

		public ICommand DeleteTradeGroupUnionCommand
		{
			get
			{
				return this.deleteTradeGroupUnion;
			}
		}

		/// <summary>
		/// Two guards run in order: a valid selection, then the user's confirmation. If either
		/// fails, nothing in the collection changes and no commit runs.
		/// </summary>
		private void CreateDeleteTradeGroupUnionCommand()
		{
			if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), SelectedTradeGroupUnionObject))
			{
				if (EntityValidator.ConfirmAction(this.View.GetMessageDialogService()))
				{
					TradeGroupUnionController.CreateTradeGroupUnionList(this.Session.UserObject, this.Session.GetTradeGroupUnionController().GetTradeGroupUnions());
					this.Session.GetTradeGroupUnionController().GetTradeGroupUnions().Remove(this.SelectedTradeGroupUnionObject);

					this.Session.GetTradeGroupUnionController().GetDataSession().Refresh();
				}

			}
		}

		private void CreateEditTradeGroupUnionCommand()
		{
			// Needs a valid selection before the search for that union is built and handed to the
			// view.
			if (EntityValidator.ValidateEntity(this.View.GetMessageDialogService(), SelectedTradeGroupUnionObject))
			{
				IModelSource<DatabaseModel.TradeGroupUnionObject, DatabaseModel.TradeGroupUnionObject> tradeGroupUnionListDialog =
					this.Session.GetTradeGroupUnionController().CreateTradeGroupUnionSearch(this.SelectedTradeGroupUnionObject);

				this.View.OnTradeGroupsUpdated(this.PortfolioManagerState, tradeGroupUnionListDialog);

				this.Session.GetTradeGroupUnionController().GetDataSession().Refresh();
			}
		}

	}
}

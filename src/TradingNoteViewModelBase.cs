using GalaSoft.MvvmLight.CommandWpf;


/// <summary>
/// Shared save, cancel and tab-change logic for trading note editors built around one note object.
/// </summary>
public abstract class TradingNoteViewModelBase<T> : PortfolioViewModelBase<T>
    where T : IEditable
{
    private readonly System.Windows.Input.ICommand saveCommand;
    private readonly System.Windows.Input.ICommand cancelCommand;
    private readonly System.Windows.Input.ICommand selectedTabChangedCommand;

    private readonly PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject entity;

    public abstract string Title { get; }

    protected TradingNoteViewModelBase(
        T view, UserSession session, IDataSession dataSession,
        PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject entity) :
        base(view, session, dataSession, false)
    {
        this.entity = entity;

        this.saveCommand = new RelayCommand
            (() =>
            {
                // Copies the view's display text into the note before validating, so validation
                // checks what the user sees.
                this.TradingNoteObject.Text = this.View.GetDisplayName();

                var validator = new PortfolioManager.Validation.Validator.DatabaseModel.TradingNote.TradingNoteObjectValidator(this.TradingNoteObject);
                // Only a valid note refreshes the data session and view; an invalid one stays open
                // and shows its errors.
                if (!validator.Errors.HasErrors)
                {
                    this.Session.GetSession().Refresh();
                    this.View.Refresh();
                    return;
                }

                EntityValidator.ShowValidationErrors(this.View.GetOwnerWindow(), validator.Errors);
            });

        this.cancelCommand = new RelayCommand
            (() =>
            {
                // Cancel refreshes the view but leaves any text already copied into the note by a
                // tab change.
                this.View.Refresh();
            });

        this.selectedTabChangedCommand = new RelayCommand(this.OnSelectedTabChanged);
    }

    public System.Windows.Input.ICommand SaveCommand => this.saveCommand;
    public System.Windows.Input.ICommand CancelCommand => this.cancelCommand;
    public System.Windows.Input.ICommand SelectedTabChangedCommand => this.selectedTabChangedCommand;

    public PortfolioManager.DatabaseModel.TradingNote.TradingNoteObject TradingNoteObject => this.entity;

    /// <summary>
    /// Switching tabs also copies the view's text into the note, so the text survives without
    /// saving.
    /// </summary>
    private void OnSelectedTabChanged()
    {
        this.TradingNoteObject.Text = this.View.GetDisplayName();
    }
}

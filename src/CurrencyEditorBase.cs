/*
 * Base view model for editing a currency. It holds the currency object and a data session, exposes
 * save and cancel commands, and copies the chosen culture's name onto the currency whenever
 * SelectedCultureInfo changes.
 */
using System.Globalization;
using System.Windows.Input;

using GalaSoft.MvvmLight.CommandWpf;

using PortfolioManager.DatabaseModel;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Base class for <see cref="CurrencyObject"/> view models.
/// </summary>
public abstract class CurrencyEditorBase<T> : ViewHolder<T> where T : IEditableEntity
{
    private readonly IDataSession _session;
    private CultureInfo _cultureInfo;

    public abstract string Title { get; }

    protected CurrencyEditorBase(T view, IDataSession session, CurrencyObject currency)
        : base(view)
    {
        _session = session;
        CurrencyObject = currency;

        // Save validates the current object. With no errors it refreshes the session and then the
        // view; otherwise it shows the errors and leaves the view as it is.
        SaveCommand = new RelayCommand(() =>
        {
            var currencyObjectValidator = new CurrencyObjectValidator(CurrencyObject, true);

            if (!currencyObjectValidator.Errors.HasErrors)
            {
                GetRepository().Refresh();

                View.Refresh();
            }
            else
            {
                EntityValidator.ShowValidationErrors(View.ValidationErrorHandlerControl(),
                                                     currencyObjectValidator.Errors);
            }
        });
        // Cancel touches neither the validator nor the session and only refreshes the view.
        CancelCommand = new RelayCommand(() => { View.Refresh(); });

        InitializeProperties();
    }

    protected IDataSession GetRepository() => _session;

    public ICommand SaveCommand { get; }

    public ICommand CancelCommand { get; }

    public CurrencyObject CurrencyObject { get; }

    public CultureInfo SelectedCultureInfo
    {
        get => _cultureInfo;
        set => SetProperty(ref _cultureInfo, value, () => SelectedCultureInfo);
    }

    private void InitializeProperties()
    {
        // The handler reads SelectedCultureInfo.Name, so it expects a non-null culture whenever
        // the property changes.
        GetPropertyChangedLinks().SubscribeLazy(this, viewModel => viewModel.SelectedCultureInfo, () =>
        {
            CurrencyObject.CultureName = SelectedCultureInfo.Name;
        });
    }
}

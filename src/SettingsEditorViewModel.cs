using GalaSoft.MvvmLight.CommandWpf;
using PortfolioManager.AppSetting;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.AppSetting;

public sealed class SettingsEditorViewModel : ViewHolder<IUserSettingsOptionView>
{
	private readonly System.Windows.Input.ICommand saveCommand;
	private readonly System.Windows.Input.ICommand cancelCommand;
	private readonly UserGeneralSettings userGeneralSettings;
	private readonly UserTickerDataSettings userTickerDataSettings;
	private readonly UserDataFeedSettings userDataFeedSettings;
	private readonly UserPortfolioManagementSettings userPortfolioManagementSettings;

	public SettingsEditorViewModel(IUserSettingsOptionView view)
		: base(view)
	{
		this.userGeneralSettings = AppSettingsStore.Instance.UserGeneralSettings.Copy();
		this.userTickerDataSettings = AppSettingsStore.Instance.UserTickerDataSettings.Copy();
		this.userDataFeedSettings = AppSettingsStore.Instance.UserDataFeedSettings.Copy();
		this.userPortfolioManagementSettings = AppSettingsStore.Instance.UserPortfolioManagementSettings.Copy();

		this.saveCommand = new RelayCommand(() =>
			{
				Errors errors = Errors.Merge(
					new UserGeneralSettingsValidator(this.UserGeneralSettings).Errors,
					new UserTickerDataSettingsValidator(this.UserTickerDataSettings).Errors,
					new UserDataFeedSettingsValidator(this.UserDataFeedSettings).Errors,
					new UserPortfolioManagementSettingsValidator(this.UserPortfolioManagementSettings).Errors);

				if (!errors.HasErrors)
				{
					AppSettingsStore.Instance.UserGeneralSettings = this.UserGeneralSettings;
					AppSettingsStore.Instance.UserTickerDataSettings = this.UserTickerDataSettings;
					AppSettingsStore.Instance.UserDataFeedSettings = this.UserDataFeedSettings;
					AppSettingsStore.Instance.UserPortfolioManagementSettings = this.UserPortfolioManagementSettings;

					AppSettingsStore.Instance.SaveSettings();

					this.View.Refresh();
				}
				else
				{
					EntityValidator.ShowValidationErrors(this.View.GetDialogService(), errors);
				}
			});

		this.cancelCommand = new RelayCommand(() => this.View.Refresh());
	}

	public System.Windows.Input.ICommand SaveCommand => this.saveCommand;
	public System.Windows.Input.ICommand CancelCommand => this.cancelCommand;

	public UserGeneralSettings UserGeneralSettings => this.userGeneralSettings;
	public UserTickerDataSettings UserTickerDataSettings => this.userTickerDataSettings;
	public UserDataFeedSettings UserDataFeedSettings => this.userDataFeedSettings;
	public UserPortfolioManagementSettings UserPortfolioManagementSettings => this.userPortfolioManagementSettings;
}

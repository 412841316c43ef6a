namespace PortfolioManager.DataFeed.Core.Plugin.Setting
{
    /// <summary>
    /// The custom settings a data feed starts with: an empty settings text, which a plug-in with
    /// custom settings replaces by its own (DataFeedSettingsWrapper.SetCustomPluginSettings).
    /// </summary>
    public sealed class CustomPluginSettings : ICustomPluginSettings
    {
        private string _settings;
        private string _settingsBeforeEdit;

        public CustomPluginSettings()
        {
            _settings = DefaultSettings;
        }

        public string DefaultSettings => string.Empty;

        public string Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        /// <summary>
        /// The empty settings have nothing to edit, so no dialog is shown.
        /// </summary>
        public void ShowDialog()
        {
        }

        public void BeginEdit()
        {
            _settingsBeforeEdit = _settings;
        }

        public void EndEdit()
        {
            _settingsBeforeEdit = null;
        }

        /// <summary>
        /// Puts back the text the settings had when the edit began.
        /// </summary>
        public void CancelEdit()
        {
            if (_settingsBeforeEdit != null)
            {
                _settings = _settingsBeforeEdit;
                _settingsBeforeEdit = null;
            }
        }
    }
}

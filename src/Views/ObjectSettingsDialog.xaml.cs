/*
 * Edits an IObjectSettings inside a BeginEdit/CancelEdit/EndEdit cycle. The constructor starts the
 * edit and sets CancelClicked to true. Save validates the settings and clears that flag only when
 * validation finds no errors. After the base RunContent returns, the flag decides whether the edit
 * is rolled back or committed.
 */
using PortfolioManager.Validation.Validator.ObjectSetting;
using System.Windows;
using System.Windows.Controls;
using PortfolioManager.ObjectSetting;

namespace Views
{
    [ViewName("ObjectSettings")]
    public sealed partial class ObjectSettingsDialog : ErrorGuardWindow
    {
        readonly IObjectSettings objectSettings;

        public ObjectSettingsDialog(IObjectSettings objectSettings)
        {
            // Starting as true means closing by Cancel or the title bar discards the changes.
            CancelClicked = true;
            this.objectSettings = objectSettings;
            ObjectSettings.BeginEdit();
            InitializeComponent();
        }

        protected override void RunContent()
        {
            base.RunContent();

            // Only a successful Save clears CancelClicked, so every other way of closing ends in
            // CancelEdit.
            if (CancelClicked)
                ObjectSettings.CancelEdit();
            else
                ObjectSettings.EndEdit();
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            var validator = new ObjectSettingsValidator("ObjectSettings", ObjectSettings.Settings);

            // When there are errors, the dialog stays open and shows them.
            if (!validator.Errors.HasErrors)
            {
                CancelClicked = false;
                Close();
            }
            else
                ValidationDialogs.ShowErrors(this, validator.Errors);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #region Public Properties
        public IObjectSettings ObjectSettings => objectSettings;

        public bool CancelClicked { get; private set; }

        #endregion
    }
}

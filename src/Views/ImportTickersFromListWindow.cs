/*
 * Collects a block of ticker symbol text and a target market for an import. The text can be typed
 * in or loaded from a file the user picks. The window performs no import: callers read Model and
 * CancelClicked after it closes. The model starts with the user's default ordinary market.
 * CancelClicked becomes false only when the validator accepts the model, so any other way of
 * closing leaves it true.
 */
using Microsoft.Win32;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.Ticker;
using PortfolioManager.Validation.Validator.UI.Window.Ticker;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Views
{
    [ViewName("ImportTickerSymbolsFromList")]
    public sealed partial class ImportTickersFromListWindow : SessionWindowBase
    {
        private readonly ImportTickerSymbolsFromListModel model;
        /// <summary>
        /// Starts true so that closing through the cancel button or the window frame reports a
        /// cancel.
        /// </summary>
        private bool cancelClicked = true;

        public ImportTickersFromListWindow(UserSession userSession, IDataSession dataSession) : base(userSession, dataSession)
        {
            model = new ImportTickerSymbolsFromListModel();
            // Set before InitializeComponent, so the default market is already in the model when
            // the controls are created.
            Model.SelectedMarketObject = Session.UserObject.DefaultOrdinaryMarketObject;
            InitializeComponent();
        }

        public ReadOnlyCustomBindingList<MarketObject> MarketObjects => Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection;

        public ImportTickerSymbolsFromListModel Model => model;

        public bool CancelClicked
        {
            get => cancelClicked;
            private set => cancelClicked = value;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ImportTickerSymbolsFromListModelValidator objectValidator = new ImportTickerSymbolsFromListModelValidator(Model);
            if (!objectValidator.Errors.HasErrors)
            {
                CancelClicked = false;
                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, objectValidator.Errors);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Button_Click_0(object sender, RoutedEventArgs e)
        {
            var fileDialog = new OpenFileDialog
            {
                Filter = "All files (*.*)|*.*",
                Title = "Select text file"
            };

            // ShowDialog returns a nullable bool. Only an explicit true loads text; null or false
            // leaves the model unchanged.
            if (fileDialog.ShowDialog() == true)
            {
                try
                {
                    // The file is opened read-only with FileShare.Read, so a file that other
                    // processes have open for reading can still be loaded. Its whole content
                    // replaces TickerSymbols, and no parsing happens here.
                    using (var stream = new FileStream(fileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            Model.TickerSymbols = reader.ReadToEnd();
                            reader.Close();
                        }
                    }
                }
                catch (FormatException exception)
                {
                    // A FormatException is shown under its own title. Any other failure, such as a
                    // missing or locked file, falls to the general handler below, and the model
                    // keeps its previous text.
                    DevExpress.Xpf.Core.DXMessageBox.Show(this, exception.Message, "Format error!", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                catch (Exception exception)
                {
                    DevExpress.Xpf.Core.DXMessageBox.Show(this, exception.Message, "Error!", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

    }
}

/*
 * Dialog for entering a list of ticker symbols for a chosen market, either typed in or loaded from
 * a text file. The constructor marks the dialog as cancelled, creates the model and preselects the
 * user's default ordinary market, then loads the XAML. While the XAML loads, Connect attaches the
 * OK and Cancel buttons and the style connector attaches the load-file button. OK validates the
 * model and clears CancelClicked only when there are no errors. Callers therefore check
 * CancelClicked after the dialog closes to decide whether to use Model.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.WatchList;
using PortfolioManager.Validation.Validator.UI.Window.WatchList;

namespace Views
{
    [ViewName("ImportTickerSymbolsFromList")]
    public sealed class ImportTickerSymbolsFromListWindow :
        DialogWindowBase,
        IComponentConnector,
        IStyleConnector
    {
        private readonly ImportTickerSymbolsFromListModel model;
        /// <summary>
        /// Starts true (set in the constructor) and is cleared only by an OK that passes
        /// validation, so closing the window by Cancel or any other means reports a cancel.
        /// </summary>
        private bool cancelClicked;
        internal Button CancelButton;
        internal Button OkButton;
        private bool contentLoaded;

        public ImportTickerSymbolsFromListWindow(UserSession session, IDataSession dataSession)
            : base(session, dataSession)
        {
            CancelClicked = true;
            model = new ImportTickerSymbolsFromListModel();
            // Model is created first so this assignment has a target, and the market is chosen
            // before the markup loads, so it is already in place when bindings first read it.
            Model.SelectedMarketObject = Session.UserObject.DefaultOrdinaryMarketObject;
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Validates the current model. When there are errors the window stays open, shows
            // them, and leaves CancelClicked true.
            var validator = new InputTickerSymbolsModelValidator(Model);
            if (!validator.Errors.HasErrors)
            {
                CancelClicked = false;
                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, validator.Errors);
            }
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void LoadFileButtonClick(object sender, RoutedEventArgs e)
        {
            // add is just the true that ShowDialog's nullable result is compared with, so a
            // dismissed file dialog (false or null) does nothing.
            const bool add = true;
            var openFileDialog = new OpenFileDialog
            {
                Filter = ResourceStrings.Lookup(-467548802),
                Title = ResourceStrings.Lookup(-467548905)
            };
            if (openFileDialog.ShowDialog() == add)
                try
                {
                    // FileShare.ReadWrite allows reading a file that another process holds open
                    // for writing. The whole file text replaces any symbols already in the model.
                    using (var fileStream = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        var streamReader = new StreamReader(fileStream);
                        Model.TickerSymbols = streamReader.ReadToEnd();
                        streamReader.Close();
                    }
                }
                catch (FormatException fe)
                {
                    // Read errors are shown in a message box instead of propagating;
                    // FormatException gets its own caption, and every other exception shares a
                    // second one.
                    DXMessageBox.Show(this, fe.Message, ResourceStrings.Lookup(-467649846), MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }
                catch (Exception ex)
                {
                    DXMessageBox.Show(this, ex.Message, ResourceStrings.Lookup(-467439702), MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }
        }

        #region Public Properties

        /// <summary>
        /// Fetched from the session's market catalog on every read, not cached.
        /// </summary>
        public ReadOnlyCustomBindingList<MarketObject> MarketObjects =>
            Session.GetMarketCatalog().GetAllMarkets().DatabaseModelObjectCollection;

        public ImportTickerSymbolsFromListModel Model => model;

        public bool CancelClicked
        {
            get { return cancelClicked; }
            private set { cancelClicked = value; }
        }

        #endregion

        /// <summary>
        ///     InitializeComponent
        /// </summary>
        [DebuggerNonUserCode,
         GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")
        ]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            var resourceLocater = new Uri(ResourceStrings.Lookup(-467654370), UriKind.Relative);
            Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode,
         GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")
        ]
        internal Delegate CreateHandlerDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode,
         GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"),
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            // Ids 2 and 3 are the Cancel and OK buttons, whose Click handlers are attached here;
            // any other id only marks the content loaded.
            switch (connectionId)
            {
                case 2:
                    CancelButton = (Button) target;
                    CancelButton.Click += CancelButtonClick;
                    break;
                case 3:
                    OkButton = (Button) target;
                    OkButton.Click += OkButtonClick;
                    break;
                default:
                    contentLoaded = true;
                    break;
            }
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"),
          EditorBrowsable(EditorBrowsableState.Never)
        ]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            // The load-file button arrives through the style connector rather than Connect, so it
            // is not kept in a field and only its Click handler is attached.
            if (connectionId == 1)
            {
                var button = (Button) target;
                button.Click += LoadFileButtonClick;
            }
        }
    }
}

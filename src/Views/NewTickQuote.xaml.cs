/*
 * Dialog for entering a new tick quote; the markup edits one TickQuote that starts with zero
 * values, the current time and New status. Save validates it and closes only when there are no
 * errors, setting SaveClicked so the caller can tell a save from a cancel after the window closes;
 * otherwise the errors are shown and the dialog stays open.
 */
using PortfolioManager.Core.Quote;
using PortfolioManager.Validation.Validator.TickerDataUtil.Quote;
using System.Windows;

namespace Views
{
    /// <summary>
    /// Interaction logic for NewTickQuote.xaml
    /// </summary>
    [ViewName("NewTickQuote")]
    sealed public partial class TickQuoteDialog
        : ErrorGuardWindow
    {
        /// <summary>
        /// One instance per dialog, returned by the TickQuote property, so edits made through
        /// bindings land here.
        /// </summary>
        private readonly TickQuote tickQuote = new TickQuote(0d, 0d, 0d, 0d, 0d, 0d, 0d, System.DateTime.Now, 0d, 0d,QuoteStatus.New);

        public TickQuoteDialog()
        {
            SaveClicked = false;
            InitializeComponent();
        }

        private void CancelButton_Click(object sender,RoutedEventArgs e)
        {
            Close();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {


            TickQuoteValidator validator = new TickQuoteValidator(TickQuote);

            if (!validator.Errors.HasErrors)
            {
                SaveClicked = true;

                this.Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, validator.Errors);
            }
        }

        public TickQuote TickQuote
        {
            get
            {
                return tickQuote;
            }
        }

        public bool SaveClicked { get; private set; }
    }
}

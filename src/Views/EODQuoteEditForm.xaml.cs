/*
 * Collects a new end-of-day quote in a dialog: saving validates it and closes only when no errors
 * are found, otherwise it shows them and stays open; callers check SaveClicked and read
 * EndOfDayQuote afterwards.
 */
using System.CodeDom.Compiler;
using System.Windows;
using PortfolioManager.Core.Quote;
using PortfolioManager.Validation.Validator.TickerDataUtil.Quote;

namespace Views
{
    /// <summary>
    ///     Interaction logic for EODQuoteEditForm.xaml
    /// </summary>
    [ViewName("NewEndOfDayQuote")]
    public sealed partial class EndOfDayQuoteDialog
    {
        private readonly EndOfDayQuote quote;

        public EndOfDayQuoteDialog()
        {
            // The quote starts with every numeric value zero, the current local time and status
            // New.
            quote = new EndOfDayQuote(0, 0, 0, 0, 0, 0, System.DateTime.Now, 0, 0, QuoteStatus.New);
            SaveClicked = false;
            InitializeComponent();
        }

        public EndOfDayQuote EndOfDayQuote => quote;

        public bool SaveClicked { get; private set; }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes without setting SaveClicked, so it stays false.
            Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            EndOfDayQuoteValidator validator = new EndOfDayQuoteValidator(EndOfDayQuote);
            if (validator.Errors.HasErrors == false)
            {
                SaveClicked = true;
                Close();
            }
            else
            {
                ValidationDialogs.ShowErrors(this, validator.Errors);
            }
        }
    }
}

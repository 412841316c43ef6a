/*
 * Dialog for entering a new realtime quote. It starts from an all-zero quote with status New,
 * stamped with the current local time. Save runs the validator: a clean result sets SaveClicked
 * and closes, while any error shows the errors and leaves the window open. The caller reads
 * RealtimeQuote and SaveClicked once the dialog has closed.
 */
namespace Views {
	using PortfolioManager.Core.Quote;
	using PortfolioManager.Validation;
	using PortfolioManager.Validation.Validator.TickerDataUtil.Quote;

	using System;
	using System.Windows;

	/// <summary>
	/// Interaction logic for NewQuoteEditor.xaml
	/// </summary>
	[ViewName("NewRealtimeQuote")]
	public sealed partial class RealtimeQuoteEditWindow: ErrorGuardWindow {

		public RealtimeQuoteEditWindow() {
			this.RealtimeQuote = new RealtimeQuote(0, 0, 0, 0, 0, DateTime.Now, 0, 0, QuoteStatus.New);
			this.SaveClicked = false;
			this.InitializeComponent();
		}

		private void Cancel(object sender, RoutedEventArgs e) => this.Close();

		private void Save_onClick(object sender, RoutedEventArgs e) {
			var validator = new RealtimeQuoteValidator(this.RealtimeQuote);
			// On any error, SaveClicked stays false. Cancel or closing the window by other means
			// also leaves it false.
			if(!validator.Errors.HasErrors) {
				this.SaveClicked = true;
				this.Close();
			}
			else {
				ValidationDialogs.ShowErrors(this, validator.Errors);
			}
		}

		public RealtimeQuote RealtimeQuote { get; }

		public bool SaveClicked { get; private set; } = false;
	}
}

/*
 * Holds one trading note while it is being imported, as a bindable object whose setters all go
 * through SetProperty so bound views hear of each change. The note can point at the
 * ImportTradeBase it belongs to. It keeps two separate error sets: this class never writes
 * MappingErrors itself, while Validate rebuilds ValidationErrors from a fresh validator on every
 * call.
 */
using PortfolioManager.DatabaseModel.TradingNote;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;
using System;

namespace PortfolioManager.ImportTransaction.Core.TradeModel.Final {
	public class ImportTradingNote : SimpleBindableObject {
		/// <summary>
		/// Both error sets are created once in the constructor and never replaced, so bindings can
		/// keep a reference to them.
		/// </summary>
		private readonly Errors _mappingErrors;
		private readonly Errors _validationErrors;

		private bool _isExpanded;
		private ImportTradeBase _importTradeBase;
		private string _title;
		private DateTime _dateTime;
		private TradingNoteType _tradingNoteType;
		private string _text;

		public ImportTradingNote() {
			_mappingErrors = new Errors();
			_validationErrors = new Errors();
		}

		public Errors MappingErrors { get { return _mappingErrors; } }

		public Errors ValidationErrors { get { return _validationErrors; } }

		public bool IsExpanded { get { return _isExpanded; } set { SetProperty(ref _isExpanded, value, () => IsExpanded); } }

		public ImportTradeBase ImportTradeBase { get { return _importTradeBase; } set { SetProperty(ref _importTradeBase, value, () => ImportTradeBase); } }

		public string Title { get { return _title; } set { SetProperty(ref _title, value, () => Title); } }

		public DateTime DateTime { get { return _dateTime; } set { SetProperty(ref _dateTime, value, () => DateTime); } }

		public TradingNoteType TradingNoteType { get { return _tradingNoteType; } set { SetProperty(ref _tradingNoteType, value, () => TradingNoteType); } }

		public string Text { get { return _text; } set { SetProperty(ref _text, value, () => Text); } }

		public bool Validate() {
			// Cleared first so repeated calls report only the current state instead of piling up
			// old errors.
			ValidationErrors.Clear();

			var validator = new Validation.Validator.ImportTransaction.Core.TradeModel.Final.ImportTradingNoteValidator(this);
			if (validator.Errors.HasErrors) {
				ValidationErrors.AddErrors(validator.Errors);
			}

			// True only when the validator built for this call found nothing.
			return !validator.Errors.HasErrors;
		}
	}
}

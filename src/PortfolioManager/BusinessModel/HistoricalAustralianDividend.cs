/*
 * Extends the historical dividend with franking data. The base class gets the same database object
 * both as the record and as its dividend info. The object is also kept typed as IFrankedDividend,
 * so PercentFranked, CreateHistoricalAustralianDividendCopy and the franked Update all work on
 * that one database object. The inherited dividend properties reach it through
 * CoreHistoricalDividend.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel
{
	public class HistoricalAustralianDividend : HistoricalDividend, IFrankedDividend, IDividendInfo, IHistoricalDividend, IReadOnlyFrankedDividend
	{
		/// <summary>
		/// Both fields and the base's dividend info point at one object, each through a different
		/// type.
		/// </summary>
		private readonly HistoricalAustralianDividendObject _historicalAustralianDividendObject;
		private readonly IFrankedDividend _historicalAustralianDividend;

		/// <summary>
		/// The third base argument makes the base read and write dividend fields directly on this
		/// database object.
		/// </summary>
		public HistoricalAustralianDividend(IBusinessModelState businessModelState, HistoricalAustralianDividendObject historicalAustralianDividendObject) : base(
			businessModelState, historicalAustralianDividendObject, historicalAustralianDividendObject)
		{
			_historicalAustralianDividendObject = historicalAustralianDividendObject;
			_historicalAustralianDividend = historicalAustralianDividendObject;
		}

		public HistoricalAustralianDividendObject HistoricalAustralianDividendObject => _historicalAustralianDividendObject;
		public IFrankedDividend CoreHistoricalAustralianDividend => _historicalAustralianDividend;

		#region Published properties

		public decimal PercentFranked
		{
			get => CoreHistoricalAustralianDividend.PercentFranked;
			// The write goes through SetProperty with a lambda that sets the value on the
			// franked-dividend view of the database object.
			set => SetProperty(() => PercentFranked, v => CoreHistoricalAustralianDividend.PercentFranked = v, value,
				() => BindableObject.GetPropertyName(() => PercentFranked), new PercentFrankedProperty<decimal>(PercentFranked));
		}

		#endregion

		#region Implementation of IFrankedDividend

		/// <summary>
		/// The copy comes from the database object itself.
		/// </summary>
		public IFrankedDividend CreateHistoricalAustralianDividendCopy() => CoreHistoricalAustralianDividend.CreateHistoricalAustralianDividendCopy();

		#endregion

		#region Implementation of IReadOnlyFrankedDividend

		/// <summary>
		/// Hands the update straight to the database object. Unlike the base Update, it does not go
		/// through this wrapper's properties.
		/// </summary>
		public void Update(IReadOnlyFrankedDividend readOnlyHistoricalAustralianDividend) => CoreHistoricalAustralianDividend.Update(readOnlyHistoricalAustralianDividend);

		#endregion
	}
}

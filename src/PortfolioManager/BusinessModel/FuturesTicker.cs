/*
 * Wraps a FuturesTickerObject as a business-model ticker. The base class holds the info data that
 * comes from the object's CreateFuturesInfoDataCopy, and FuturesInfoData exposes it typed as
 * futures info. TickValue and TickSize read from that info and hand their writes to SetProperty.
 * Update takes values from a read-only futures summary and applies them to this ticker through
 * FuturesTickerInfo.CopyTickerInfo.
 */
using System.Linq.Expressions;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel
{
	public sealed class FuturesTicker : TickerBase, IFuturesInfo, IStockInfo, ITickerSummary, IReadOnlyFuturesInfo
	{
		/// <summary>
		/// This cast holds because the constructor always gives the base class the result of
		/// CreateFuturesInfoDataCopy as TickerInfoData.
		/// </summary>
		private IFuturesInfo FuturesInfoData => (IFuturesInfo) TickerInfoData;

		/// <summary>
		/// The same FuturesTickerObject is the base ticker object and the source of the info data.
		/// </summary>
		public FuturesTicker(IBusinessModelState businessModelState, FuturesTickerObject futuresTickerObject)
			: base(businessModelState, futuresTickerObject, futuresTickerObject.CreateFuturesInfoDataCopy())
		{
		}

		#region Published properties

		/// <summary>
		/// This cast is valid because the only constructor takes a FuturesTickerObject as the base
		/// ticker object.
		/// </summary>
		public FuturesTickerObject FuturesTickerObject => (FuturesTickerObject) TickerBaseObject;

		public decimal? TickValue
		{
			get => FuturesInfoData.TickValue;
			// SetProperty gets a lambda that writes into FuturesInfoData, the property name, and a
			// holder built from the value before the change.
			set =>
				SetProperty(() => TickValue, v => FuturesInfoData.TickValue = v, value,
					() => BindableObject.GetPropertyName(() => TickValue), new TickValueHolder<decimal?>(TickValue));
		}

		public decimal? TickSize
		{
			get => FuturesInfoData.TickSize;
			set => SetProperty(() => TickSize, v => FuturesInfoData.TickSize = v, value,
				() => BindableObject.GetPropertyName(() => TickSize), new TickSizeGetter<decimal?>(TickSize));
		}

		#endregion

		#region Implementation of IReadOnlyFuturesInfo

		/// <summary>
		/// A summary that is not an IReadOnlyFuturesInfo makes this cast throw InvalidCastException.
		/// </summary>
		public override void Update(ITickerSummary readOnlyTickerInfoData) => Update((IReadOnlyFuturesInfo) readOnlyTickerInfoData);

		/// <summary>
		/// This ticker is the copy target and the summary is the source.
		/// </summary>
		public void Update(IReadOnlyFuturesInfo readOnlyFuturesInfoData) => FuturesTickerInfo.CopyTickerInfo(this, readOnlyFuturesInfoData);

		/// <summary>
		/// Delegates to the info data held by this ticker, not to FuturesTickerObject.
		/// </summary>
		public IFuturesInfo CreateFuturesInfoDataCopy() => FuturesInfoData.CreateFuturesInfoDataCopy();

		#endregion
	}
}

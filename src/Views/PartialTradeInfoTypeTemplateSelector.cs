/*
 * An abstract template selector that picks FxTemplate or DefaultTemplate from the market type a
 * subclass reads off the item. Items without a market type go to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace Views
{
	public abstract class PartialTradeInfoTypeTemplateSelector : DataTemplateSelector
		{
			public DataTemplate FxTemplate { get; set; }

			public DataTemplate DefaultTemplate { get; set; }

			public override DataTemplate SelectTemplate (object item, DependencyObject container)
			{
				// Subclasses can rely on HasMarketType never seeing null and on GetMarketType
				// being called only after HasMarketType returns true.
				if (item != null && HasMarketType (item))
				{
					var marketType = GetMarketType (item);
					switch (marketType)
					{
						case PortfolioManager.Core.MarketType.Ordinary:
							return DefaultTemplate;
						case PortfolioManager.Core.MarketType.FX:
							return FxTemplate;
						default:
							// Any market type other than Ordinary or FX throws rather than silently
							// showing a template.
							throw new InvalidEnumException(marketType, nameof(GetMarketType));
					}
				}
				// This case covers null items and items without a market type.
				return base.SelectTemplate (item, container);
			}

			protected abstract PortfolioManager.Core.MarketType GetMarketType (object item);
			protected abstract bool HasMarketType (object item);
		}
}

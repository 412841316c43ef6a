/*
 * Represents a user's sell entry against one open trade quantity, exposing that quantity's trade
 * time, price, quantity and sell limit. Derived classes supply the quantity entered to sell and
 * the quantity already sold. ProjectedQuantitySold adds the two, and the dependency tree set up in
 * InitializePropertyDependencyTree ties its change notifications to both inputs.
 */
using System;
using System.Linq.Expressions;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel.UserSellQuantity
{
	public abstract class UserSellQuantityBase : BusinessModelMember
	{
		private readonly OpenTradeQuantityObject _openTradeQuantityObject;
		private readonly Money _price;
		public abstract decimal QuantityToSell { get; set; }
		public abstract decimal QuantitySold { get; }

		protected UserSellQuantityBase(IBusinessModelState businessModelState,
			OpenTradeQuantityObject openTradeQuantityObject) : base(businessModelState)
		{
			_openTradeQuantityObject = openTradeQuantityObject;
			// Price is computed once at construction, pairing the open trade quantity's price with
			// the currency of its trade's ticker.
			_price= new Money(openTradeQuantityObject.OpenTradeBaseObject.TickerBaseObject.CurrencyObject, openTradeQuantityObject.Price);
		}

		protected override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree)
		{
			base.InitializePropertyDependencyTree(propertyDependencyTree);

			PropertyChangeDependsOn(propertyDependencyTree, () => ProjectedQuantitySold, () => QuantityToSell);
			PropertyChangeDependsOn(propertyDependencyTree, () => ProjectedQuantitySold, () => QuantitySold);
		}

		public OpenTradeQuantityObject OpenTradeQuantityObject => _openTradeQuantityObject;
		public DateTime TransactionDateTime => OpenTradeQuantityObject.OpenTradeBaseObject.TransactionDateTime;
		public Money Price => _price;
		public decimal MaxSoldQuantityAllowed => OpenTradeQuantityObject.MaxSoldQuantityAllowed;
		public decimal Quantity => OpenTradeQuantityObject.Quantity;
		
		/// <summary>
		/// Example: QuantitySold 5 and QuantityToSell 3 give 8.
		/// </summary>
		public decimal ProjectedQuantitySold => QuantityToSell + QuantitySold;
	}
}

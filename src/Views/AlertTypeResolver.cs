/*
 * Tells the base selector whether an item is an AlertObject and reads that object's AlertType.
 */
using PortfolioManager.DatabaseModel;

namespace Views
{
	public sealed class AlertTypeResolver : AlertTemplateSelector
	{
		protected override AlertType GetAlertType(object item)
		{
			return ((AlertObject)item).AlertType;
		}

		protected override bool IsAlertObject(object item)
		{
			return item is AlertObject;
		}
	}
}

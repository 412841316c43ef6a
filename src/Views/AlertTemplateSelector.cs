/*
 * Picks a data template for an alert according to its alert type, while subclasses decide what
 * counts as an alert object and how its type is read.
 */
using System.Windows;
using System.Windows.Controls;
using PortfolioManager.DatabaseModel;

namespace Views
{
    public abstract class AlertTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TradeTemplate { get; set; }
        public DataTemplate TradeGroupTemplate { get; set; }
        public DataTemplate AccountTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null items and items the subclass does not accept fall through to the default
            // selection, so GetAlertType only ever sees accepted alert objects.
            if (item != null && IsAlertObject(item))
            {
                AlertType alertType = GetAlertType(item);

                switch (alertType)
                {
                    case AlertType.Trade:
                        return TradeTemplate;
                    case AlertType.TradeGroup:
                        return TradeGroupTemplate;
                    case AlertType.Account:
                        return AccountTemplate;
                }

                // Reached only for an alert type other than Trade, TradeGroup or Account.
                throw new InvalidEnumException(alertType, nameof(alertType));
            }

            return base.SelectTemplate(item, container);
        }

        protected abstract AlertType GetAlertType(object item);

        protected abstract bool IsAlertObject(object item);
    }
}

/*
 * Chooses a WPF DataTemplate for an item by its message type. Subclasses decide through IsMessage
 * whether an item is a message and through GetMessageType which MessageType it has. SelectTemplate
 * then returns InfoTemplate, ErrorTemplate or WarningTemplate to match. Null and non-message items
 * fall through to the base DataTemplateSelector, which returns null.
 */
using System.Windows.Controls;
using System.Windows;
using PortfolioManager.Core;

namespace Views
{
    /// <summary>
    /// Custom template selector for WPF
    /// </summary>
    public abstract class MessageTemplateSelector : DataTemplateSelector
    {
        private DataTemplate infoTemplate;
        private DataTemplate errorTemplate;
        private DataTemplate warningTemplate;

        public DataTemplate InfoTemplate
        {
            get { return infoTemplate; }
            set { infoTemplate = value; }
        }

        public DataTemplate ErrorTemplate
        {
            get { return errorTemplate; }
            set { errorTemplate = value; }
        }

        public DataTemplate WarningTemplate
        {
            get { return warningTemplate; }
            set { warningTemplate = value; }
        }

        protected abstract PortfolioManager.Core.MessageType GetMessageType(object item);
        protected abstract bool IsMessage(object item);

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {


            // The null check comes first, so IsMessage never receives null, and GetMessageType
            // runs only on items that IsMessage accepted.
            if (item != null && IsMessage(item))
            {
                PortfolioManager.Core.MessageType messageType = GetMessageType(item);
                switch (messageType)
                {
                    case PortfolioManager.Core.MessageType.Info:
                        // A template property that was never set returns null here, just like the
                        // fallback path.
                        return InfoTemplate;
                    case PortfolioManager.Core.MessageType.Error:
                        return ErrorTemplate;
                    case PortfolioManager.Core.MessageType.Warning:
                        return WarningTemplate;
                    default:
                        // Any MessageType value other than the three named cases throws instead of
                        // returning a template.
                        throw new InvalidEnumException(messageType, ResourceStrings.Lookup(-467589254));
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
}

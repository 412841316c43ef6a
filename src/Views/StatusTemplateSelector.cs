/*
 * Chooses a WPF DataTemplate for an item by its MessageSeverity. Subclasses decide through
 * IsMessage and GetNotificationKind whether an item is a message and how severe it is.
 * SelectTemplate then returns InfoTemplate, ErrorTemplate or WarningTemplate to match. Null and
 * non-message items fall through to the base DataTemplateSelector, which returns null.
 */
using System.Windows.Controls;
using System.Windows;

namespace Views
{
    /// <summary>
    /// Custom template selector for message severities
    /// </summary>
    public abstract class StatusTemplateSelector : DataTemplateSelector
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

        protected abstract MessageSeverity GetNotificationKind(object item);
        protected abstract bool IsMessage(object item);

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Because of the null check, IsMessage never receives null, and GetNotificationKind
            // runs only on items that IsMessage accepted.
            if (item != null && IsMessage(item))
            {
                MessageSeverity messageSeverity = GetNotificationKind(item);
                switch (messageSeverity)
                {
                    case MessageSeverity.Info:
                        return InfoTemplate;
                    case MessageSeverity.Error:
                        return ErrorTemplate;
                    case MessageSeverity.Warning:
                        return WarningTemplate;
                    default:
                        // A severity outside the three named members throws rather than falling
                        // back to the base selector.
                        throw new InvalidEnumException(messageSeverity, ResourceStrings.Lookup(-467589254));
                }
            }
            return base.SelectTemplate(item, container);
        }
    }
}

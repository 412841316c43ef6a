/*
 * Tells StatusTemplateSelector how to treat items: only StatusMessage items count as messages, and
 * their severity is their MessageType.
 */
namespace Views
{
    public sealed class MessageTypeSelector : StatusTemplateSelector
    {
        protected override MessageSeverity GetNotificationKind(object item)
        {
            return ((StatusMessage)item).MessageType;
        }

        protected override bool IsMessage(object item)
        {
            return item is StatusMessage;
        }
    }
}

/*
 * Handles status messages for the message template selector. IsMessage accepts only
 * StatusMessageObject instances, and GetMessageType casts to that type, so it expects objects that
 * have passed IsMessage.
 */
using PortfolioManager.DatabaseModel;

namespace Views
{
    public sealed class StatusMessageSelector : MessageTemplateSelector
    {
        protected override PortfolioManager.Core.MessageType GetMessageType(object databaseMessageObject)
        {
            return ((StatusMessageObject)databaseMessageObject).MessageType;
        }

        protected override bool IsMessage(object databaseMessageObject)
        {
            return databaseMessageObject is StatusMessageObject;
        }
    }
}

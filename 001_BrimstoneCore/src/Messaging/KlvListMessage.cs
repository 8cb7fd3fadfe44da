/*
 * Declares a KlvMessage subtype that adds no members of its own.
 */
namespace BrimstoneCore.Messaging
{
    public class KlvListMessage : KlvMessage
    {
        public KlvListMessage()
        {
        }
    }
}

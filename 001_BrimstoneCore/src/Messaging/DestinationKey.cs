/*
 * Message destinations, where Unknown, zero, is the default.
 */
namespace BrimstoneCore.Messaging
{
    public enum DestinationKey
    {
        Unknown = 0,
        Projector,
        Config,
        Channel,
        Router,
    }
}

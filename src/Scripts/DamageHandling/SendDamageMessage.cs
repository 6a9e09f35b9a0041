/*
 * Adds a message type to DamageMessage so that subclasses know which side to damage.
 */
namespace GameScripts
{
    public abstract class SendDamageMessage : DamageMessage
    {
        public DamageMessageType messageName;
    }
}

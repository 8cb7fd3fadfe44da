/*
 * Exposes one health flag from a KLV health-monitor message, using HealthMonitorEncoder's object
 * key.
 */
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
    public class HealthMonitorDecoder : BaseDecoder
    {
        #region Public Methods

        public HealthMonitorDecoder(KlvMessage message)
            : base(message)
        {
        }

        protected override byte GetObjectKey()
        {
            return HealthMonitorEncoder.ObjectKey;
        }

        #endregion

        public bool HealthGood
        {
            // Unlike the flags in the other decoders, this calls GetBool with no KeyExists check
            // first.
            get { return Message.GetBool(HealthMonitorEncoder.AttributeName.HealthGood); }
        }
        
    }
}

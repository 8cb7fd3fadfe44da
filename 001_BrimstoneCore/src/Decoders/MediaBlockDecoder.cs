#region Imports
using System.Diagnostics.CodeAnalysis;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
#endregion
namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// 
    /// MediaBlockDecoder reads a message encapsulated as a media block
    /// object.  This type of message is used to define settings that will be used
    /// on playback.
    /// 
    /// </summary>
    public class MediaBlockDecoder : BaseDecoder
    {
        /// <summary>
        /// Ties this decoder to the media block object identifier used by the encoder.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return MediaBlockEncoder.ObjectKey;
        }

        public MediaBlockDecoder(KlvMessage message) : base(message)
        {
        }
    }
}

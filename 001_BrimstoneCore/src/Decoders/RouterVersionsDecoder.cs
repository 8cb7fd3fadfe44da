using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// Stands alone rather than deriving from BaseDecoder, and keeps the result of msg.Copy() for
    /// all later reads.
    /// </summary>
    public class RouterVersionsDecoder
    {
        private KlvMessage m_message;

        public RouterVersionsDecoder(KlvMessage msg)
        {
            m_message = msg.Copy();
        }

        #region Public Functions
        public string BootLoaderVersion()
        {
            return GetVersion(RouterVersionsEncoder.AttributeNames.VersionBootLoader);
        }

        public string KernelImageVersion()
        {
            return GetVersion(RouterVersionsEncoder.AttributeNames.VersionKernel);
        }

        public string SysfsImageVersion()
        {
            return GetVersion(RouterVersionsEncoder.AttributeNames.VersionSysfs);
        }
        #endregion Public Functions

        #region Private Functions
        /// <summary>
        /// Returns null when the attribute is absent, otherwise its ASCII string; each public
        /// version method is a thin call to this.
        /// </summary>
        private string GetVersion(RouterVersionsEncoder.AttributeNames attr)
        {
            string version = null;
            if (m_message.KeyExists(attr))
            {
                version = m_message.GetAsciiString(attr);
            }
            return version;
        }
        #endregion Private Functions
    }
}

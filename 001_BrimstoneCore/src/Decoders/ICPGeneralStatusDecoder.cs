/*
 * Decodes two raw ICP general-status bytes into flags by mask: the low four bits of the first byte
 * and the top bit of the second.
 */
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Decoders
{
    public class ICPGeneralStatusDecoder : BaseDecoder
    {
        private byte m_status1;
        private byte m_status2;

        protected override byte GetObjectKey()
        {
            return TIStatusEncoder.ObjectKey;
        }

        /// <summary>
        /// Only data[0] and data[1] are read, with no null or length check, so null or a shorter
        /// array throws from the indexer.
        /// </summary>
        public ICPGeneralStatusDecoder(byte[] data) : base(null)
        {
            m_status1 = data[0];
            m_status2 = data[1];
        }

        public bool LoadReleasePackageError
        {
            // For example, m_status1 = 0x0A sets bits 3 and 1, making LoadReleasePackageError and
            // SelfTestError true.
            get { return (0x08 == (0x08 & m_status1)); }
        }

        public bool InstallReleasePackageError
        {
            get { return (0x04 == (0x04 & m_status1)); }
        }

        public bool SelfTestError
        {
            get { return (0x02 == (0x02 & m_status1)); }
        }

        public bool SystemError
        {
            get { return (0x01 == (0x01 & m_status1)); }
        }

        public bool KeyCertError
        {
            // 0x080 equals 0x80, so this tests bit 7 of the second byte.
            get { return (0x80 == (0x080 & m_status2)); }
        }
    }
}

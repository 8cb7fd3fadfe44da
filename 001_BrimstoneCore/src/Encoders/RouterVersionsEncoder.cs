using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Encodes information for getters and setters into an ASN struct to send to Hugin.
    /// </summary>
    public class RouterVersionsEncoder : BaseEncoder
    {
        /// <summary>
        /// Hugin attribute type names for the router versions.
        /// </summary>
        public enum AttributeNames
        {
            /// <summary>
            /// Implicit keys 0, 1, 2 are sent in Get requests; keep this order.
            /// </summary>
            VersionBootLoader,
            VersionKernel,
            VersionSysfs,
        }

        /// <summary>
        /// The object key is a unique value that tells the EMBCServer what encoder to use.
        /// </summary>
        public static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            }
        }

        /// <summary>
        /// 91 sits next to the network encoder's 90; both keys must stay distinct.
        /// </summary>
        private static byte s_ObjectKey = 91;

        /// <summary>
        /// Prepare the KLV struct so that its ready to transmit
        /// from the IMBClient to the EMBCServer
        /// </summary>
        public RouterVersionsEncoder()
            : base()
        {
            base.ObjectKey = s_ObjectKey;
            base.ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }
        /// <summary>
        /// Build a get command for the boot loader version.
        /// </summary>
        public void RequestBootLoaderVersion()
        {
            // The 0 is a placeholder; the key alone picks which version is returned.
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeNames.VersionBootLoader, 0);
        }

        /// <summary>
        /// Build a get command for the kernel version.
        /// </summary>
        public void RequestKernelVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeNames.VersionKernel, 0);
        }

        /// <summary>
        /// Build a get command for the root file system version.
        /// </summary>
        public void RequestSysfsImageVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeNames.VersionSysfs, 0);
        }
    }
}

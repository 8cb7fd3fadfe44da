namespace BrimstoneCore.Encoders
{
    using System.Collections.Generic;
    using BrimstoneCore.Messaging;
    using Common;
    using Common.Logging;

    /// <summary>
    /// Encodes the messages for Media Block Encoder.
    /// </summary>
    public class MediaBlockEncoder : BaseEncoder
    {
        /// <summary>
        /// Enumeration of media block encoder attributes.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>
            /// To get and store Metadata URI
            /// </summary>
            [CacheDataType(typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            MetadataURI = 0,

            /// <summary>
            /// To get and store Subtitle URI
            /// </summary>
            [CacheDataType(typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            SubtitleURI = 1,

            /// <summary>
            /// To check whether URI is selected or not for displaying subtitles.
            /// </summary>
            SubtitleStatus = 2,

            /// <summary>
            /// To check whether URI is selected or not for displaying metadata.
            /// </summary>
            MetaDataStatus = 3,
        }

        /// <summary>
        /// Data 27
        /// </summary>
        private static byte s_ObjectKey = 27;

        /// <summary>
        /// Gets the Object Key.
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaBlockEncoder"/> class.
        /// </summary>
        public MediaBlockEncoder()
        {
            // Object key 27 routes these messages to the media block attributes.
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Gets the enum attribute names.
        /// </summary>
        /// <returns>The enum attribute names.</returns>
        public static IList<System.Type> GetEnumAttributes()
        {
            IList<System.Type> objects = new List<System.Type>();
            objects.Add(typeof(AttributeName));
            objects.Add(typeof(GlobalAttributeName));
            return objects;
        }

        /// <summary>
        /// Gets the MetadataURI from which meta data comes.
        /// </summary>
        /// <value>
        /// MetadataURI from which metadata comes.
        /// </value>
        public string MetadataURI
        {
            get
            {
                // The URI is read back as ASCII from the payload, so it is only meaningful after a
                // reply has been decoded into this encoder.
                return GetAsciiString((int)AttributeName.MetadataURI);
            }
        }

        /// <summary>
        /// Creates a request for the projector MetadataURI.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestMetadataURI()
        {
            bool ret = true;
            // The initial true is always overwritten; an empty string marks the attribute for the
            // Get.
            ret = SetString((int)AttributeName.MetadataURI, "");
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Creates a request for the Subtitle URI.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestSubtitleURI()
        {
            bool ret = true;
            ret = SetString((int)AttributeName.SubtitleURI, "");
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Creates a request for the Subtitle status.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestSubtitleStatus()
        {
            bool ret = true;
            // The status attributes are requested with an empty string placeholder in the same way
            // as the URIs.
            ret = SetString((int)AttributeName.SubtitleStatus, "");
            Command = KlvMessageCommandId.Get;
            return ret;
        }

        /// <summary>
        /// Creates a request for the Metadata status.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestMetaDataStatus()
        {
            bool ret = true;
            ret = SetString((int)AttributeName.MetaDataStatus, "");
            Command = KlvMessageCommandId.Get;
            return ret;
        }
    }
}

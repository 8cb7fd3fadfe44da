using System;
using System.Collections.Generic;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// A class to capture the Configuration Gamma group.
    /// </summary>
    public class ConfigGammaEncoder : BaseConfigEncoder
    {
        /// <summary>
        /// The Configuration Gamma group has an Object Key of 19 (XML hex 0x13).
        /// </summary>
        private static byte s_ObjectKey = 0x13;

        /// <summary>
        /// Initializes a new instance of the ConfigGammaEncoder class.
        /// </summary>
        public ConfigGammaEncoder()
        {
            // The Gamma group (0x13) defines only the None key, so messages here carry base and
            // global attributes only.
            base.ObjectKey = s_ObjectKey;
            // The encoder starts in GenericError; nothing in this class clears that state.
            ErrorState = ErrorCodes.MessageTable.ErrorCode.GenericError;
        }

        /// <summary>
        /// Gets the key for the encoder object.
        /// </summary>
        public new static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Configuration Gamma attribute keys.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            None = 0
        }

        /// <summary>
        /// Gets a list of enums that have Klv attributes for this encoder.
        /// </summary>
        /// <returns>A list of enum types that have attributes.</returns>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> list = new List<Type>();
            // Only the local and global enums are listed, so base configuration keys are not
            // mapped for this group.
            list.Add(typeof(AttributeName));
            list.Add(typeof(BaseEncoder.GlobalAttributeName));
            return list;
        }
    }
}

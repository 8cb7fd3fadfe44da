using System;
using System.Collections.Generic;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// A class to capture the Config LUT/CLUT group.
    /// </summary>
    public class ConfigLUTCLUTEncoder : BaseConfigEncoder
    {
        /// <summary>
        /// The Config LUT/CLUT group has an Object Key of 20 (XML hex 0x14).
        /// </summary>
        private static byte s_ObjectKey = 0x14;

        /// <summary>
        /// Initializes a new instance of the ConfigLUTCLUTEncoder class.
        /// </summary>
        public ConfigLUTCLUTEncoder()
        {
            // The LUT/CLUT group (0x14) defines only None, so its messages carry base and global
            // attributes only.
            base.ObjectKey = s_ObjectKey;
            // The encoder starts in GenericError; nothing in this class moves it to Ok.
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
        /// Configuration LUT/CLUT attribute keys.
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
            // Only the local and global enums are listed, not BaseConfigEncoder.BaseAttributeName.
            list.Add(typeof(AttributeName));
            list.Add(typeof(BaseEncoder.GlobalAttributeName));
            return list;
        }
    }
}

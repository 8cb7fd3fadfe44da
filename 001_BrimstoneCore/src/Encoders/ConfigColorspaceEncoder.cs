using System;
using System.Collections.Generic;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// A class to capture the Configuration Colorspace group.
    /// </summary>
    public class ConfigColorspaceEncoder : BaseConfigEncoder
    {
        /// <summary>
        /// The configuration colorspace group has an Object Key of 18 (XML hex 0x12).
        /// </summary>
        private static byte s_ObjectKey = 0x12;

        /// <summary>
        /// Initializes a new instance of the ConfigColorspaceEncoder class.
        /// </summary>
        public ConfigColorspaceEncoder()
        {
            // This group defines no attributes of its own beyond None.
            base.ObjectKey = s_ObjectKey;
            // Unlike the 3D encoder, this starts in GenericError and is left there until a request
            // marks it Ok.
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
        /// Configuration colorspace attribute keys.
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
            list.Add(typeof(AttributeName));
            // BaseConfigEncoder.BaseAttributeName is not listed here, unlike the MCGD encoder.
            list.Add(typeof(BaseEncoder.GlobalAttributeName));
            return list;
        }
    }
}

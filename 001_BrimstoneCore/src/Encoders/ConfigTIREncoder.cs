/*
 * A minimal encoder for object key 35 whose only attribute is None (0). The constructor sets the
 * key and starts the error state at GenericError, and it registers no file definition factory.
 */
namespace BrimstoneCore.Encoders
{
#region "using"
using System;
using System.Collections.Generic;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;
#endregion // "using"
    public class ConfigTIREncoder : BaseConfigEncoder
    {
        private static byte s_ObjectKey = 35;
        public static byte ObjectKey { get { return s_ObjectKey; } }

        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName : int
        {
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)] None = 0,
        };

        public ConfigTIREncoder()
        {
            base.ObjectKey = s_ObjectKey;
            this.ErrorState = MessageTable.ErrorCode.GenericError;
        }

        public static IList<Type> GetEnumAttributes()
        {
            // Lists this encoder's own attributes and the global ones, without
            // BaseConfigEncoder.BaseAttributeName.
            IList<Type> retVal = new List<Type>();
            retVal.Add( typeof( AttributeName ) );
            retVal.Add( typeof( GlobalAttributeName ) );
            return retVal;
        }
    }
}

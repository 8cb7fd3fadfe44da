/*
 * Builds messages that read or set one boolean, PCTBypass, on configuration object 41. The
 * constructor leaves ErrorState at GenericError, and each request method sets it to Ok before
 * writing. An encoder that was never given a request therefore stays in the error state. The Get
 * request writes false only as a placeholder value.
 */
using System.Collections.Generic;
using System;

using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Encoders
{
    public class ConfigPCTEncoder : BaseConfigEncoder
    {
        public static byte ObjectKey { get { return s_ObjectKey; } }

        private static byte s_ObjectKey = 41;

        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>
            /// None is 0, so PCTBypass is 1, the id written by both request methods.
            /// </summary>
            [CacheDataType(typeof(Int32), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            None = 0,
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            [CacheDataType(typeof(Boolean), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            PCTBypass,
        };

        public ConfigPCTEncoder()
        {
            base.ObjectKey = s_ObjectKey;
            ErrorState = MessageTable.ErrorCode.GenericError;
        }

        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> enumType = new List<Type>();
            enumType.Add(typeof(AttributeName));
            enumType.Add(typeof(BaseEncoder.GlobalAttributeName));
            return enumType;
        }

        public void RequestPCTBypass()
        {
            this.Command = KlvMessageCommandId.Get;
            this.ErrorState = MessageTable.ErrorCode.Ok;
            this.SetBool(AttributeName.PCTBypass, false);
        }
        public void SetPCTBypass(bool bypass)
        {
            this.Command = KlvMessageCommandId.Set;
            this.ErrorState = MessageTable.ErrorCode.Ok;
            this.SetBool(AttributeName.PCTBypass, bypass);
        }
    }
}

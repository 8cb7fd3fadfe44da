/*
 * Declares object key 31 and the attribute ids for remote log messages. Its only behavior is the
 * constructor handing the key to the base class and GetEnumAttributes listing this enum ahead of
 * the shared global one.
 */
using System;
using System.Collections.Generic;

using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Encoders
{
    public class RemoteLogEncoder : BaseEncoder
    {
        private static byte s_ObjectKey = 31;
        public  static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            }
        }

        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            Info,
            Warning,
            Error,
            Trace,
            /// <summary>
            /// Unknown is pinned to 65535 (ushort.MaxValue), far from Info through Trace at 0 to 3.
            /// </summary>
            Unknown = ushort.MaxValue
        }
        
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> enumType = new List<Type>();
            enumType.Add(typeof(AttributeName));
            enumType.Add(typeof(BaseEncoder.GlobalAttributeName));
            return enumType;
        }
        

        public RemoteLogEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }
    }
}

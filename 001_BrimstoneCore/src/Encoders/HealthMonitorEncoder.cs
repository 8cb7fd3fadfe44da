/*
 * Encodes health queries under object key 39 with a single HealthGood attribute; RequestHealthGood
 * turns an existing encoder into a Get for that attribute.
 */
using System;
using System.Collections.Generic;
using BrimstoneCore;
using BrimstoneCore.Messaging;
using Common;

namespace BrimstoneCore.Encoders
{
    public class HealthMonitorEncoder: BaseEncoder
    {
        /// <summary>
        /// Message Attribute Name Constants for HealthMonitorEncoder class
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            HealthGood
        }

        static byte s_ObjectKey = 39;

        public static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            }
        }

        #region Common Attributes

        /// <summary>
        /// Builds a new list on each call with this encoder's AttributeName enum and the shared
        /// GlobalAttributeName enum.
        /// </summary>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> attributes = new List<Type>();
            attributes.Add(typeof(AttributeName));
            attributes.Add(typeof(GlobalAttributeName));
            return attributes;
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public HealthMonitorEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Returns false when CommandCheck refuses Get or when either call throws
        /// ArgumentException. The exception is swallowed, so callers see only the false result.
        /// </summary>
        public bool RequestHealthGood()
        {
            bool retVal = false;

            try
            { 
            
                if (CommandCheck(KlvMessageCommandId.Get))
                {
                    retVal = SetBool(AttributeName.HealthGood, false);
                    Command = KlvMessageCommandId.Get;
                }
            }
            catch(ArgumentException)
            {
                retVal = false;
            }

            return retVal;
        }        
    }
}

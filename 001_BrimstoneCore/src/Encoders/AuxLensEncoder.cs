/*
 * Builds messages for object key 38 that set or query one integer attribute, the auxiliary lens
 * state. SetAuxilaryLens stores the state value and marks the command as Set. RequestAuxLensState
 * stores a 0 and marks the command as Get, but only after CommandCheck accepts a Get.
 */
namespace BrimstoneCore.Encoders
{
#region "using"
using System;
using System.Collections.Generic;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;
#endregion // "using"
    public class AuxLensEncoder : BaseEncoder
    {
        private static byte s_ObjectKey = 38;
        public static byte ObjectKey { get { return s_ObjectKey; } }

        [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
        public enum AttributeName
        {
            [CacheDataType(typeof(int), 0)]
            AuxLensState = 0,
        };

        /// <summary>
        /// Sent as its integer value: NotDetected is 0, AuxLensOut 1, AuxLensIn 2 and
        /// AuxLensUnknown 3.
        /// </summary>
        public enum AuxiliaryLensState
        {
            NotDetected = 0,
            AuxLensOut,
            AuxLensIn,
            AuxLensUnknown
        }

        public AuxLensEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> retVal = new List<Type>();
            retVal.Add( typeof( AttributeName ) );
            retVal.Add( typeof( GlobalAttributeName ) );
            return retVal;
        }

        public void SetAuxilaryLens(AuxiliaryLensState lensInPos)
        {
            SetInt32( AttributeName.AuxLensState, (int)lensInPos );
            Command = KlvMessageCommandId.Set;
        }

        /// <summary>
        /// Returns false without touching the attribute or the command when CommandCheck rejects
        /// Get; otherwise returns what SetInt32 reports.
        /// </summary>
        public bool RequestAuxLensState()
        {
            bool retVal = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                retVal = SetInt32(AttributeName.AuxLensState, 0);
                Command = KlvMessageCommandId.Get;
            }
            return retVal;
        }
    }
}

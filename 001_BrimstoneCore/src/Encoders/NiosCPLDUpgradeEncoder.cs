using System;
using System.Collections;
using System.Collections.Generic;

using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Encodes information for getters and setters into an ASN structuret to send to Hugin.
    /// </summary>
    public class NiosCPLDUpgradeEncoder : BaseEncoder
    {
        /// <summary>
        /// Enigma CPLD upgrade attribute names.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            LoadCPLD,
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

        #region BaseEncoder Methods

        /// <summary>
        /// Returns NiosConfigEncoder.AttributeName, not this class's own AttributeName enum, so
        /// LoadCPLD is not among the listed keys.
        /// </summary>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> result = new List<Type>();
            result.Add(typeof(NiosConfigEncoder.AttributeName));
            result.Add(typeof(GlobalAttributeName));

            return result;
        }
        #endregion
        /// <summary>
        /// 157 follows the ballast key 156; each encoder needs a distinct key so the server can
        /// choose the decoder.
        /// </summary>
        private static byte s_ObjectKey = 157;

        /// <summary>
        /// Prepare the KLV struct so that its ready to transmit
        /// from the IMBClient to the EMBCServer
        /// </summary>
        public NiosCPLDUpgradeEncoder()
            : base()
        {
            base.ObjectKey = s_ObjectKey;
            base.ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }

       

        /// <summary>
        /// The command to send to initiate upgrade process
        /// </summary>
        public void UpgradeCPLD()
        {
            Command = KlvMessageCommandId.Set;
            // LoadCPLD is the first enum member, so key 0 is sent; the value 0 is only a
            // placeholder.
            SetInt32((int)AttributeName.LoadCPLD, 0);
        }
    }
}

/*
 * Builds KLV messages for the NIOS option card in two ways. Instance methods turn the encoder into
 * a Get request with an Int32 0 placeholder under one AttributeName key. The static Create methods
 * return a new encoder already set up as an Update carrying a real value. Each instance gets
 * object key 135 and an Ok error state from the constructor, so the factory results carry that key
 * too. Update payload types vary per attribute: bool for card detect, Int32 for temperature, and
 * strings for hardware version and serial.
 */
using BrimstoneCore.Messaging;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Encodes information for getters and setters into an ASN structure to send to Hugin.
    /// </summary>
    public class NiosOptionCardEncoder : BaseEncoder
    {
        #region Spool Values/Supporting Enums

        /// <summary>
        /// Hugin attribute type names for the extended NIOS device.
        /// </summary>
        public enum AttributeName
        {
            /// <summary>
            /// Implicit values run from CardDetect 0 to Temperature 4, so reordering members
            /// changes the keys sent.
            /// </summary>
            CardDetect,
            HwVersion,
            SwVersion,
            SerialNumber,
            Temperature,
        }

        #endregion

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

        /// <summary>
        /// Prepare the KLV struct so that its ready to transmit
        /// from the IMBClient to the EMBCServer
        /// </summary>
        public NiosOptionCardEncoder()
            : base()
        {
            base.ObjectKey = s_ObjectKey;
            base.ErrorState = ErrorCode.Ok;
        }

        public void RequestHwVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.HwVersion, 0);
        }

        public void RequestElectronicID()
        {
            Command = KlvMessageCommandId.Get;
            // The electronic ID is requested through the SerialNumber key.
            SetInt32(AttributeName.SerialNumber, 0);
        }

        public void RequestSwVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.SwVersion, 0);
        }

        public void RequestCardDetect()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.CardDetect, 0);
        }

        public void RequestTemperature()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.Temperature, 0);
        }

        public static NiosOptionCardEncoder CreateOptionCardDetectUpdate(bool detected)
        {
            // A fresh encoder per call makes each update its own message. ErrorState is set again
            // after the constructor has already set it.
            NiosOptionCardEncoder klvMsg = new NiosOptionCardEncoder();
            klvMsg.Command = KlvMessageCommandId.Update;
            klvMsg.ErrorState = ErrorCode.Ok;

            // Detection is sent as a bool, while RequestCardDetect asks with an Int32 placeholder.
            klvMsg.SetBool(AttributeName.CardDetect, detected);

            return klvMsg;
        }

        public static NiosOptionCardEncoder CreateOptionCardTemperatureUpdate(int value)
        {
            NiosOptionCardEncoder klvMsg = new NiosOptionCardEncoder();
            klvMsg.Command = KlvMessageCommandId.Update;
            klvMsg.ErrorState = ErrorCode.Ok;

            klvMsg.SetInt32(AttributeName.Temperature, value);

            return klvMsg;
        }

        public static NiosOptionCardEncoder CreateOptionCardHwVersionUpdate(string value)
        {
            NiosOptionCardEncoder klvMsg = new NiosOptionCardEncoder();
            klvMsg.Command = KlvMessageCommandId.Update;
            klvMsg.ErrorState = ErrorCode.Ok;

            klvMsg.SetString(AttributeName.HwVersion, value);

            return klvMsg;
        }

        public static NiosOptionCardEncoder CreateOptionCardSerialUpdate(string serial)
        {
            NiosOptionCardEncoder klvMsg = new NiosOptionCardEncoder();
            klvMsg.Command = KlvMessageCommandId.Update;
            klvMsg.ErrorState = ErrorCode.Ok;
            klvMsg.SetString(AttributeName.SerialNumber, serial);

            return klvMsg;
        }

        /// <summary>
        /// Read by the static ObjectKey getter and copied to each instance, including factory-built
        /// ones, by the constructor.
        /// </summary>
        private static byte s_ObjectKey = 135;
    }
}

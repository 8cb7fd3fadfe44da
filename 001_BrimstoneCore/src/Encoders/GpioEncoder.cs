/*
 * Builds KLV request messages for the GPIO device. Each public method picks a KlvMessageCommandId,
 * stores one or more attribute values keyed by the integer value of an AttributeName member, and
 * returns whether the store succeeded. The encoder instance is itself the message: the constructor
 * stamps object key 37 from s_ObjectKey onto the base, and the methods write Command and
 * attributes straight into it. Most methods first ask CommandCheck whether the intended command is
 * allowed and add nothing when it refuses. SetGpioConfig and the three list requests write without
 * that check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Encodes information for getters and setters into an ASN structure to send to Hugin.
    /// </summary>
    public class GpioEncoder : BaseEncoder
    {
        #region Spool Values/Supporting Enums
        /// <summary>
        /// Public index constants. 0x46 is 70, one above ACTION_FORWARD_TO_IMB_INDEX.
        /// </summary>
        public const int ACTION_FORWARD_TO_IMB_INDEX = 69;
        public const int TRIGGER_USED_BY_IMB_INDEX = 0x46;

        /// <summary>
        /// Hugin attribute type names for the GPIO device.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
        public enum AttributeName
        {
            /// <summary>
            /// Invalid is pinned at -1, so the first real member, InputBit5Falling, gets 0 and the
            /// rest count up in declaration order to GPILevel at 26. Methods cast these members to
            /// int as attribute keys, so inserting or reordering members shifts every key after
            /// that point.
            /// </summary>
            Invalid = -1,

            /// <summary>
            /// CacheDataType gives each cached member a value type and default: int 0 for the bit
            /// and edge settings, and an empty string for the three lists. Members from GPOPulse
            /// onward carry no CacheDataType.
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            InputBit5Falling,
            [CacheDataType(typeof(int), 0)]
            InputBit6Falling,
            [CacheDataType(typeof(int), 0)]
            InputBit7Falling,
            [CacheDataType(typeof(int), 0)]
            InputBit8Falling,
            [CacheDataType(typeof(int), 0)]
            InputBit5Rising,
            [CacheDataType(typeof(int), 0)]
            InputBit6Rising,
            [CacheDataType(typeof(int), 0)]
            InputBit7Rising,
            [CacheDataType(typeof(int), 0)]
            InputBit8Rising,
            [CacheDataType(typeof(int), 0)]
            OutputBit4EdgeType,
            [CacheDataType(typeof(int), 0)]
            OutputBit5EdgeType,
            [CacheDataType(typeof(int), 0)]
            OutputBit6EdgeType,
            [CacheDataType(typeof(int), 0)]
            OutputBit7EdgeType,
            [CacheDataType(typeof(int), 0)]
            OutputBit4Event,
            [CacheDataType(typeof(int), 0)]
            OutputBit5Event,
            [CacheDataType(typeof(int), 0)]
            OutputBit6Event,
            [CacheDataType(typeof(int), 0)]
            OutputBit7Event,
            [CacheDataType(typeof(string), "")]
            ActionList,
            [CacheDataType(typeof(string), "")]
            EdgeTypes,
            [CacheDataType(typeof(string), "")]
            TriggerList,
            /// <summary>
            /// WriteOutputs and ReadInputs override the enum-level Configuration backup category
            /// with None.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            WriteOutputs,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ReadInputs,
            GPOPulse,
            GPOPulseDuration,
            GPOLevel,
            GPIForwardEnabled,
            PinNumber,
            GPILevel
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
        public GpioEncoder()
            : base()
        {
            // The base qualifier is required because the static ObjectKey declared in this class
            // hides the inherited instance property.
            base.ObjectKey = s_ObjectKey;
        }

        #region BaseEncoder Methods

        /// <summary>
        /// Returns a new list on each call holding this encoder's AttributeName type and the shared
        /// GlobalAttributeName type.
        /// </summary>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> result = new List<Type>();
            result.Add(typeof(AttributeName));
            result.Add(typeof(BaseEncoder.GlobalAttributeName));

            return result;
        }
        #endregion
        private static byte s_ObjectKey = 37;

        /// <summary>
        /// Unlike the other setters, this sets Command without consulting CommandCheck and returns
        /// SetInt32's result. For example, SetGpioConfig(OutputBit5Event, 3) writes 3 under key 13.
        /// </summary>
        public bool SetGpioConfig(AttributeName gpioIndex, int index)
        {
            Command = KlvMessageCommandId.Set;
            return SetInt32((int)gpioIndex, index);
        }

        public bool RequestGpioConfig(AttributeName gpioIndex)
        {
            bool rVal = false;
            // If CommandCheck rejects Get, nothing is written and false is returned. The 0 is only
            // a placeholder value under the queried key.
            if (this.CommandCheck(KlvMessageCommandId.Get))
            {
                rVal = this.SetInt32((int)gpioIndex, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return rVal;
        }

        public bool RequestActionList()
        {
            bool rVal = false;
            // The empty string marks which list is wanted. Command becomes List whatever SetString
            // returned, and the two methods below follow the same shape.
            rVal = SetString((int)AttributeName.ActionList, string.Empty);
            this.Command = KlvMessageCommandId.List;
            return rVal;
        }

        public bool RequestTriggerList()
        {
            bool rVal = false;
            rVal = SetString((int)AttributeName.TriggerList, string.Empty);
            this.Command = KlvMessageCommandId.List;
            return rVal;
        }

        public bool RequestEdgeTypes()
        {
            bool rVal = false;
            rVal = SetString((int)AttributeName.EdgeTypes, string.Empty);
            this.Command = KlvMessageCommandId.List;
            return rVal;
        }

        public bool RequestReadInputs()
        {
            bool rVal = false;
            if (this.CommandCheck(KlvMessageCommandId.Get))
            {
                // ReadInputs is queried with a byte placeholder of 0 rather than the Int32 used by
                // RequestGpioConfig.
                rVal = this.SetByte((int)AttributeName.ReadInputs, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return rVal;
        }

        public bool SetWriteOutputs(byte value)
        {
            bool rVal = false;
            if (this.CommandCheck(KlvMessageCommandId.Set))
            {
                // value is the whole output byte and is written as-is under WriteOutputs.
                rVal = this.SetByte((int)AttributeName.WriteOutputs, value);
                this.Command = KlvMessageCommandId.Set;
            }
            return rVal;

        }

        public bool SetGPOPulse(int pin, int duration, bool levelHigh)
        {
            bool rVal = false;
            if (this.CommandCheck(KlvMessageCommandId.Set))
            {
                // Three attributes go into one message: the level as 1 or 0, the pin, and the
                // duration. rVal is reassigned at each step, so the method returns the result of
                // the duration store.
                rVal = this.SetByte((int)AttributeName.GPOPulse, levelHigh ? (byte)1 : (byte)0);
                rVal = this.SetInt32((int)AttributeName.PinNumber, pin);
                rVal = this.SetInt32((int)AttributeName.GPOPulseDuration, duration);
                this.Command = KlvMessageCommandId.Set;
            }
            return rVal;
        }

        public bool SetGPO(int pin, bool levelHigh)
        {
            bool rVal = false;
            if (this.CommandCheck(KlvMessageCommandId.Set))
            {
                // Pin and level travel together in one Set message. The returned value is that of
                // the GPOLevel store.
                rVal = this.SetInt32((int)AttributeName.PinNumber, pin);
                rVal = this.SetByte((int)AttributeName.GPOLevel, levelHigh ? (byte)1 : (byte)0);
                this.Command = KlvMessageCommandId.Set;
            }
            return rVal;
        }

        public bool UpdateGPI(int pin,bool levelHigh)
        {
            bool rVal = false;
            // Uses the Update command rather than Set, pairing GPILevel with PinNumber. The value
            // returned is that of the PinNumber store.
            if (this.CommandCheck(KlvMessageCommandId.Update))
            {
                rVal = this.SetByte((int)AttributeName.GPILevel, levelHigh ? (byte)1 : (byte)0);
                rVal = this.SetInt32((int)AttributeName.PinNumber, pin);
                this.Command = KlvMessageCommandId.Update;
            }
            return rVal;
        }

        public bool RequestGPI(int pin)
        {
            bool rVal = false;
            if (this.CommandCheck(KlvMessageCommandId.Get))
            {
                // GPILevel is sent as a 0 placeholder beside the pin, so the Get names which pin's
                // level is wanted.
                rVal = this.SetByte((int)AttributeName.GPILevel, (byte)0);
                rVal = this.SetInt32((int)AttributeName.PinNumber, pin);
                this.Command = KlvMessageCommandId.Get;
            }
            return rVal;
        }
    }
}

using System;
using System.Diagnostics.CodeAnalysis;
using BrimstoneCore.Messaging;
using Common;
using ErrorCode = BrimstoneCore.ErrorCodes.MessageTable.ErrorCode;


namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Serves as a base class for all encoders.
    /// </summary>
    public abstract class BaseEncoder : KlvMessage
    {
        /// <summary>
        /// Builds a new appropriate "Update" message for the calling API.
        /// This KlvMessage will be addressed (ObjectKey and GlobalAttribute or AttributeName) to some global item or
        /// to some preferences item of the appropriate object type.
        /// </summary>
        /// <param name="id">The id that we are putting in front of the message keys.</param>
        /// <param name="name">The string call identifier that will be later used when trying to determine
        /// the update call that was made for clena-up activities.</param>
        /// <param name="value">The new value of DateTime type that we are going to use to update a 'Preferences' or a 'Global' attribute.</param>
        /// <returns>"Update" KlvMessage for preferences or global change side effect.</returns>
        public static KlvMessage BuildUpdateMessage(byte id, int name, DateTime value)
        {
            // Each overload returns a new message that the caller owns. Only the attribute setter
            // differs between the overloads. The object key comes from id, the error state starts
            // at Ok and the source id is always 0.
            KlvMessage message = new KlvMessage();
            message.ObjectKey = id;
            message.Command = KlvMessageCommandId.Update;
            message.ErrorState = ErrorCode.Ok;
            message.SetSourceId(0);
            message.SetDateTime(name, value);
            return message;
        }

        /// <summary>
        /// Builds a new appropriate "Update" message for the calling API.
        /// This KlvMessage will be addressed (ObjectKey and GlobalAttribute or AttributeName) to some global item or
        /// to some preferences item of the appropriate object type.
        /// </summary>
        /// <param name="id">The id that we are putting in front of the message keys.</param>
        /// <param name="name">The string call identifier that will be later used when trying to determine
        /// the update call that was made for clena-up activities.</param>
        /// <param name="value">The new value of string type that we are going to use to update a 'Preferences' or a 'Global' attribute.</param>
        /// <returns>"Update" KlvMessage for preferences or global change side effect.</returns>
        public static KlvMessage BuildUpdateMessage(byte id, int name, string value)
        {
            KlvMessage message = new KlvMessage();
            message.ObjectKey = id;
            message.Command = KlvMessageCommandId.Update;
            message.ErrorState = ErrorCode.Ok;
            message.SetSourceId(0);
            message.SetString(name, value);
            return message;
        }

        /// <summary>
        /// Builds a new appropriate "Update" message for the calling API.
        /// This KlvMessage will be addressed (ObjectKey and GlobalAttribute or AttributeName) to some global item or
        /// to some preferences item of the appropriate object type.
        /// </summary>
        /// <param name="id">The id that we are putting in front of the message keys.</param>
        /// <param name="name">The string call identifier that will be later used when trying to determine
        /// the update call that was made for clena-up activities.</param>
        /// <param name="value">The new value of bool type that we are going to use to update a 'Preferences' or a 'Global' attribute.</param>
        /// <returns>"Update" KlvMessage for preferences or global change side effect.</returns>
        public static KlvMessage BuildUpdateMessage(byte id, int name, bool value)
        {
            KlvMessage message = new KlvMessage();
            message.ObjectKey = id;
            message.Command = KlvMessageCommandId.Update;
            message.ErrorState = ErrorCode.Ok;
            message.SetSourceId(0);
            message.SetBool(name, value);
            return message;
        }

        /// <summary>
        /// This call will ensure that the same command (command) is not being used between Set and Get messages.
        /// A command that is already set may only be followed by a Get command.
        /// </summary>
        /// <param name="command">Desired command to be checked for being un-used.</param>
        /// <returns><c>true</c> if the command may be used; otherwise <c>false</c>.</returns>
        protected Boolean CommandCheck(KlvMessageCommandId command)
        {
            Boolean valid = true;
            // Unknown means no command has been chosen yet, so any command passes. Once a command
            // is set, only Get passes. For example, after Set a second Set returns false, but a
            // Get still returns true and the caller then replaces Command with Get.
            if ((Command != KlvMessageCommandId.Unknown) && (command != KlvMessageCommandId.Get))
            {
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// For Enums that enumerate OIDs, this call will determine the OID name of the given value.
        /// </summary>
        /// <param name="value">The OID value that we are going to convert to text.</param>
        /// <returns>The name of the OID.</returns>
        public static String GetOIDNameFromByte(byte value)
        {
            String name;
            try
            {
                // Casting a byte to an enum does no range check. A value with no named EncoderId
                // member turns into its decimal digits, so 250 with no matching member gives
                // "250".
                EncoderId typeCheck = (EncoderId)value;
                name = typeCheck.ToString();
            }
            catch (Exception)
            {
                name = "*Error*";
            }
            return name;
        }

        /// <summary>
        /// Global attribute naming convention for lists on the Source object.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum GlobalAttributeName
        {
            /// <summary>
            /// This large value keeps the global attribute clear of the per-encoder attribute
            /// numbers, which run from 0x00 to 0x3EE.
            /// </summary>
            [CacheDataType(typeof(Guid), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            MessageID = 0x7FFFFF9B,
        }

        protected BaseEncoder()
        {
        }
    }
}

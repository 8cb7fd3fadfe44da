/*
 * Builds get and set messages for object key 205 that cover six byte values, horizontal and
 * vertical for red, green and blue, plus a Supported flag. Every request or set method first
 * chooses the command (Get or Set) and resets ErrorState to Ok, replacing the GenericError the
 * constructor starts with, and then writes its attributes. Get requests write 0, or true for
 * Supported, as the attribute values.
 */
namespace BrimstoneCore.Encoders
{
#region "using"
using System;
using System.Collections.Generic;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;
#endregion // "using"
    public class EDCEncoder : BaseConfigEncoder
    {
        private static byte s_ObjectKey = 205;
        public static byte ObjectKey { get { return s_ObjectKey; } }

        [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
        public enum AttributeName : int
        {
            [CacheDataType(typeof(byte), (byte)0)]
            RHorizontal = 0,
            [CacheDataType(typeof(byte), (byte)0)]
            GHorizontal = 1,
            [CacheDataType(typeof(byte), (byte)0)]
            BHorizontal = 2,
            [CacheDataType(typeof(byte), (byte)3)]
            RVertical = 3,
            [CacheDataType(typeof(byte), (byte)3)]
            GVertical = 4,
            [CacheDataType(typeof(byte), (byte)3)]
            BVertical = 5,
            [CacheDataType(typeof(bool), true)]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            Supported = 6,
        };

        public const int minEDCVal = 0;
        public const int maxEDCVal = 3;
        /// <summary>
        /// Matches the six byte attributes, RHorizontal to BVertical, and leaves out Supported.
        /// </summary>
        public const int numEDCValues = 6;
        public const byte defaultRedHorizontalEDCValue = 0;
        public const byte defaultGreenHorizontalEDCValue = 0;
        public const byte defaultBlueHorizontalEDCValue = 0;
        public const byte defaultRedVerticalEDCValue = 3;
        public const byte defaultGreenVerticalEDCValue = 3;
        public const byte defaultBlueVerticalEDCValue = 3;

        public EDCEncoder()
        {
            base.ObjectKey = s_ObjectKey;
            this.ErrorState = MessageTable.ErrorCode.GenericError;
        }

        public void RequestAllEDCData()
        {
            this.Command = KlvMessageCommandId.Get;
            this.ErrorState = MessageTable.ErrorCode.Ok;
            SetByte(AttributeName.RHorizontal, 0);
            SetByte(AttributeName.GHorizontal, 0);
            SetByte(AttributeName.BHorizontal, 0);
            SetByte(AttributeName.RVertical, 0);
            SetByte(AttributeName.GVertical, 0);
            SetByte(AttributeName.BVertical, 0);
        }

        /// <summary>
        /// Accepts any Enum value as the key and writes it as a byte attribute with 0.
        /// </summary>
        public void RequestEDCData(Enum name)
        {
            this.Command = KlvMessageCommandId.Get;
            this.ErrorState = MessageTable.ErrorCode.Ok;
            SetByte(name, 0);
        }

        public void RequestIsEDCSupported()
        {
            this.Command = KlvMessageCommandId.Get;
            this.ErrorState = MessageTable.ErrorCode.Ok;
            // Only the Supported flag is written, with true, under the Get command.
            SetBool(AttributeName.Supported, true);
        }

        public void SetAllEDCData(byte red_h, byte green_h, byte blue_h, byte red_v, byte green_v, byte blue_v)
        {
            // The arguments are written in order: red, green and blue horizontal, then red, green
            // and blue vertical.
            this.Command = KlvMessageCommandId.Set;
            this.ErrorState = MessageTable.ErrorCode.Ok;
            SetByte(AttributeName.RHorizontal, red_h);
            SetByte(AttributeName.GHorizontal, green_h);
            SetByte(AttributeName.BHorizontal, blue_h);
            SetByte(AttributeName.RVertical, red_v);
            SetByte(AttributeName.GVertical, green_v);
            SetByte(AttributeName.BVertical, blue_v);
        }

        public void SetDefaultEDCData()
        {
            // The values 0, 0, 0, 3, 3, 3 equal the default constants above: 0 for each horizontal
            // value and 3 for each vertical one.
            SetAllEDCData(0, 0, 0, 3, 3, 3);
        }

        public void SetEDCData(Enum name, byte value)
        {
            this.Command = KlvMessageCommandId.Set;
            this.ErrorState = MessageTable.ErrorCode.Ok;
            SetByte(name, value);
        }

        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> retVal = new List<Type>();
            retVal.Add( typeof( AttributeName ) );
            retVal.Add( typeof( GlobalAttributeName ) );
            return retVal;
        }
    }
}

/*
 * Builds outgoing commands for the lamp history object: each public method writes one attribute
 * into the encoder's own message storage, sets Command, and resets ErrorState to Ok, so a later
 * call on the same instance overwrites the command of an earlier one. The constructor stamps the
 * object key and registers a factory, so the BaseConfigEncoder machinery can create
 * LampHistoryFile instances from names, timestamps or received messages. AttributeName supplies
 * the integer keys that LampHistoryFile and LampType cast to int for every field they read and
 * write.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.ComponentModel;

using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Properties;


namespace BrimstoneCore.Encoders
{
    public class LampHistoryEncoder : BaseConfigEncoder
    {
        /// <summary>
        /// Lets the base encoder create lamp history files without knowing the concrete type. Each
        /// overload forwards to the matching LampHistoryFile constructor. The array overload
        /// returns p null slots, and a negative p throws.
        /// </summary>
        private class LampHistoryFileFactory : IFileDefinitionFactory
        {
            public BaseFileDefinition CreateFileDefinition()
            {
                return new LampHistoryFile();
            }

            public BaseFileDefinition CreateFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
            {
                return new LampHistoryFile(inFileName, readOnly, timeLastModified);
            }

            public BaseFileDefinition CreateFileDefinition(KlvMessage message)
            {
                return new LampHistoryFile(message);
            }

            public BaseFileDefinition[] CreateFileDefinitionArray(int p)
            {
                return new LampHistoryFile[p];
            }
        }

        /// <summary>
        /// Various attributes that control device behavior.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
        public enum AttributeName
        {
            /// <summary>
            /// Member values are message keys. LampHistoryFile and LampType both read and write
            /// through them, so changing a number changes the key on both sides. Where
            /// CacheDataType is given, it matches the accessor used for that key; for example,
            /// LampOnSeconds is Int64 and is read with GetInt64.
            /// </summary>
            None = 0,
            ReInitialize = 1,
            [CacheDataType(typeof(Int32))]
            PowerMinimum = 2,
            [CacheDataType(typeof(Int32))]
            PowerNominalMin = 3,
            [CacheDataType(typeof(Int32))]
            PowerNominalMax = 4,
            [CacheDataType(typeof(Int32))]
            PowerMaximum = 5,
            [CacheDataType(typeof(Int32))]
            CurrentMinimum = 6,
            [CacheDataType(typeof(Int32))]
            CurrentMaximum = 7,
            [CacheDataType(typeof(Int32))]
            LifeLimitHours = 11,
            [CacheDataType(typeof(Int64))]
            LampOnSeconds = 12,
            [CacheDataType(typeof(Int32))]
            TotalStrikes = 13,
            [CacheDataType(typeof(Int32))]
            TotalFailedStrikes = 14,
            [CacheDataType(typeof(Int32))]
            TotalFailedRestrikes = 15,
            [CacheDataType(typeof(Int32))]
            TotalUnexpectedOffs = 16,
            LampId = 20,
            [CacheDataType(typeof(String))]
            LampSerial = 21,
            [CacheDataType(typeof(String))]
            LampModel = 29,
            [CacheDataType(typeof(Int32))]
            Range2220 = 30,
            [CacheDataType(typeof(Int32))]
            Range2230 = 31,
            [CacheDataType(typeof(Int32))]
            LampPowerUpperRange = 41,
            [CacheDataType(typeof(Int32))]
            LampPowerLowerRange = 42,
            [CacheDataType(typeof(String))]
            InstallReason = 43,
            [CacheDataType(typeof(KlvMessage))]
            LampTypeDefinition = 44,
            ClearLampHistory = 45,
            [CacheDataType(typeof(Int32))]
            DataVersion = 0x0200,
            // Use in conjunction with Max Light Output feed back
            [CacheDataType(typeof(bool))]
            MaxLightOutput = 46,
        }

        /// <summary>
        /// Key for this object. It is copied into base.ObjectKey by the constructor and is also
        /// readable statically without an instance.
        /// </summary>
        static private byte s_ObjectKey = 29;
        public static Byte ObjectKey
        {
            get
            {
                return s_ObjectKey; // Device Obj Key
            }
        }

        public LampHistoryEncoder()
            : base()
        {
            base.ObjectKey = s_ObjectKey;
            ErrorState = ErrorCode.Ok;
            // Registering here gives every instance the factory that the base class uses to
            // produce LampHistoryFile objects.
            RegisterFileDefinitionFactory(new LampHistoryFileFactory());
        }

        /// <summary>
        /// Returns the enumerations of attributes that are present in this class
        /// This helps the encoder's base class get to those attributes
        /// </summary>
        public static IList<Type> GetEnumAttributes()
        {
            // The three enum types are handed back so the base class can resolve keys from file
            // cache keys, this class's attributes and the global attributes.
            return new List<Type>()
            { 
                typeof(BaseConfigEncoder.FileCacheKeys),
                typeof(AttributeName), 
                typeof(BaseEncoder.GlobalAttributeName)
            };
        }

        /// <summary>
        /// Stages the given file's full message under FileData as a Set command.
        /// </summary>
        public void SetActiveDetails(LampHistoryFile activeLampHistoryFile)
        {
            // ToMessage copies the property values into a new message, so later edits to the file
            // object are not staged unless this is called again.
            KlvMessage msg1 = activeLampHistoryFile.ToMessage();
            this.SetMessage(BaseAttributeName.FileData, msg1);
            Command = KlvMessageCommandId.Set;
            ErrorState = ErrorCode.Ok;
        }


        public void SetCommandClearLampHistory()
        {
            // Only the flag is sent under Set, with no FileData, unlike SetActiveDetails.
            this.SetBool(((int)AttributeName.ClearLampHistory), true);
            Command = KlvMessageCommandId.Set;
            ErrorState = ErrorCode.Ok;
        }

        public void AddLampHistoryFile(String asFileName, LampHistoryFile activeLampHistoryFile)
        {
            // Mutates the caller's object before ToMessage serializes it: the name is replaced,
            // ReadOnly is cleared and LastModified becomes local now, so the caller sees these
            // changes too.
            activeLampHistoryFile.FileName = asFileName;
            activeLampHistoryFile.ReadOnly = false;
            activeLampHistoryFile.LastModified = DateTime.Now;

            KlvMessage msg1 = activeLampHistoryFile.ToMessage();
            this.SetMessage(BaseAttributeName.FileData, msg1);

            // The file name also goes under its own FileName key, alongside the serialized file
            // under FileData.
            this.SetString(BaseAttributeName.FileName, activeLampHistoryFile.FileName);

            Command = KlvMessageCommandId.Add;
            ErrorState = ErrorCode.Ok;
        }

        public void RequestLampTypeList()
        {
            // The LampTypeDefinition key carries 0 here, and the List command marks this as a
            // request.
            this.SetInt32(AttributeName.LampTypeDefinition, 0);
            Command = KlvMessageCommandId.List;
            ErrorState = ErrorCode.Ok;
        }

        public void ReInitialize()
        {
            // As with RequestLampTypeList, only the key with value 0 is set, but the command is
            // NotifyUpdate rather than Set.
            this.SetInt32(AttributeName.ReInitialize, 0);
            Command = KlvMessageCommandId.NotifyUpdate;
            ErrorState = ErrorCode.Ok;
        }

#pragma warning disable 1591

        /// <summary>
        /// Various reasons for lamp change happen. This allows the unit to
        /// present human readable options for the different reasons.
        /// </summary>
        [EnumResourcePrefixAttribute("LampChange", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum LampChangeReason
        {
            /// <summary>
            /// No member has value 0, so default(LampChangeReason) is not a named reason.
            /// </summary>
            Reason1 = 1,
            Reason2 = 2,
            Reason3 = 3,
            Reason4 = 4,
            Reason5 = 5,
            Reason6 = 6,
            Reason7 = 7,
        }

#pragma warning restore 1591
    }
}

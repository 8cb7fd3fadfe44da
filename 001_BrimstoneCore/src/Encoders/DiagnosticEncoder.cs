/*
 * Builds diagnostic messages for object key 14 by writing typed attribute values through the
 * BaseEncoder setters and then choosing Set, Get or NotifyUpdate as the Command. Instance methods
 * each fill one or two attributes of an existing encoder, and the static factories return new
 * encoders already filled for backup, restore, reset and cache commands, with ErrorState set to
 * Ok. Get-style requests write a fixed value (0, or true for UsbReady) under the key rather than
 * caller data. The register methods pack a 32-bit offset and a 32-bit value into one 64-bit
 * attribute. The backup/restore result flag only ever moves to a higher outcome value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Common.ComponentModel;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    public class DiagnosticEncoder : BaseEncoder
    {
        /// <summary>
        /// Static accessor for the key 14 held in s_ObjectKey; the constructor copies the same
        /// value into the base instance so every encoder carries it.
        /// </summary>
        public static byte ObjectKey { get { return s_ObjectKey; } }

        [BackupRestoreCategory( BrimstoneCore.Encoders.BackupRestoreResetCategory.None )]
        public enum AttributeName
        {
            Alarm = 0,
            AlarmController = 1,
            InterrogatorBasic = 2,
            InterrogatorEnhanced = 3,
            [CacheDataType(typeof(string), "")]
            InterrogatorFile = 4,
            [CacheDataType(typeof(bool), false)]
            UsbReady = 5,
            SaveInterrorgateUsb = 6,
            [CacheDataType(typeof(int), (int)OperationType.None)]
            CurrentOperation = 8,
            [CacheDataType(typeof(int), 100)]
            Progress = 9,
            [CacheDataType(typeof(byte))]
            BackupRestoreResetCommand = 10,

            [CacheDataType(typeof(int))]
            // the selected bits indicate what the category to operate
            // is
            BackupRestoreResetCategory = 11,

            [CacheDataType(typeof(string))]
            // for saving in Backup and loading in Restore
            BackupRestoreFilename = 13,
            
            // Channel Reset, Channel Restore
            [CacheDataType(typeof(int))]
            ResetChannelNumber = 14,

            // Invalidate the cache
            [CacheDataType(typeof(byte))]
            NiosCacheCommand = 15,

            // error to communicate to SCC
            [CacheDataType(typeof(bool))]
            NoUSBDrivesFound = 16,

            // a backup response sends back the name of the backup file because it could
            // have been renamed.
            [CacheDataType(typeof(string))]
            BackupRestoreResetLocalFile = 17,

            [CacheDataType(typeof(byte))]
            BackupRestoreResetResultFlag = 18,

            SCCIHealth = 19,
            SCCIInputs = 20,
            SCCIInputPin = 21,

            LVDSRegister = 22,
            NIOSRegister = 23,

            BackupFilesAvailable = 24,

            VIRegister = 25,
        }

        public enum SCCIPin : byte
        {
            LampOn = 1,
            LampOff = 2,
            DouserClose = 3,
            DouserOpen = 4,
        }

        /// <summary>
        /// Sent as an int by UpdateCurrentOperation; the values are not contiguous because
        /// SavetoUsbSuccess is 10 after Reset at 6.
        /// </summary>
        public enum OperationType 
        {
            None = 0, 

            InterrogateBasic = 1,
            InterrogateEnhanced = 2,
            Backup = 3,
            Restore = 4,
            Default = 5,
            Reset = 6,
            SavetoUsbSuccess = 10,
        } 

        /// <summary>
        /// Assigning the base ObjectKey here is what tags each message from this encoder with key
        /// 14.
        /// </summary>
        public DiagnosticEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Returns a new list on each call holding two enum types, this class's AttributeName first
        /// and then GlobalAttributeName.
        /// </summary>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> list = new List<Type>();
            list.Add(typeof(AttributeName));
            list.Add(typeof(GlobalAttributeName));
            return list;
        }

        public bool ExecuteBasicInterrogator()
        {
            bool setResult = false;
            // The 0 written here is a fixed value, not caller data; the setter's result is
            // returned, but Command is set to Set even if that write failed.
            setResult = SetInt32(AttributeName.InterrogatorBasic, 0);
            Command = KlvMessageCommandId.Set;
            return setResult;
        }

        public bool ExecuteEnhancedInterrogator()
        {
            bool setResult = false;
            // Same pattern as ExecuteBasicInterrogator, only the key differs
            // (InterrogatorEnhanced, 3).
            setResult = SetInt32(AttributeName.InterrogatorEnhanced, 0);
            Command = KlvMessageCommandId.Set;
            return setResult;
        }

        public bool ExecuteSaveInterrogator()
        {
            bool setResult = false;
            // Same pattern again, using the SaveInterrorgateUsb key (6).
            setResult = SetInt32(AttributeName.SaveInterrorgateUsb, 0);
            Command = KlvMessageCommandId.Set;
            return setResult;
        }
        
        public bool UpdateProgress(int progress)
        {
            bool setResult = false;
            // The progress value is passed on as given, with no range check, and the message is
            // marked as a NotifyUpdate.
            setResult = SetInt32(AttributeName.Progress, progress);
            Command = KlvMessageCommandId.NotifyUpdate;
            return setResult;
        }

        public bool RequestProgress()
        {
            bool setResult = false;
            // Request form of Progress: writes 0 and marks the message as Get.
            setResult = SetInt32(AttributeName.Progress, 0);
            Command = KlvMessageCommandId.Get;
            return setResult;
        }

        /// <summary>
        /// 
        /// Set the current interrogator file.
        /// 
        /// Take the file information
        /// and serialize it to the encoder.
        /// 
        /// </summary>
        public bool UpdateInterrogatorFile(string interrrogatorFile)
        {
            bool setResult = false;
            setResult = SetString(AttributeName.InterrogatorFile, interrrogatorFile);
            Command = KlvMessageCommandId.NotifyUpdate;
            return setResult;
        }

        /// <summary>
        /// 
        /// Request the current interrogator files.
        /// 
        /// </summary>
        public bool RequestInterrogatorFile()
        {
            bool setResult = false;
            // Request form of InterrogatorFile: writes Int32 0 under the key and marks the message
            // as Get.
            setResult = SetInt32(AttributeName.InterrogatorFile, 0);
            Command = KlvMessageCommandId.Get;
            return setResult;
        }

        public bool RequestAvailableBackupFiles()
        {
            bool setResult = false;
            // Writes 0 under BackupFilesAvailable (24) with a Get command.
            setResult = SetInt32(AttributeName.BackupFilesAvailable, 0);
            Command = KlvMessageCommandId.Get;
            return setResult;
        }

        public bool UpdateCurrentOperation(OperationType currentOperation)
        {
            bool setResult = false;
            // The enum is cast to int before writing, so for example OperationType.Backup is sent
            // as 3.
            setResult = SetInt32(AttributeName.CurrentOperation, (int)currentOperation);
            Command = KlvMessageCommandId.NotifyUpdate;
            return setResult;
        }

        public bool RequestCurrentOperation()
        {
            bool setResult = false;
            setResult = SetInt32(AttributeName.CurrentOperation, 0);
            Command = KlvMessageCommandId.Get;
            return setResult;
        }

        public bool UpdateUsbState(bool usbState)
        {
            bool setResult = false;
            setResult = SetBool(AttributeName.UsbReady, usbState);
            Command = KlvMessageCommandId.NotifyUpdate;
            return setResult;
        }

        public bool RequestUsbState()
        {
            bool setResult = false;
            // The request form writes true under UsbReady with a Get command, whereas
            // UpdateUsbState writes the caller's state with NotifyUpdate.
            setResult = SetBool( AttributeName.UsbReady, true );
            Command = KlvMessageCommandId.Get;
            return setResult;
        }

        public bool SetAlarm(AlarmEncoder.BrimstoneAlarm inAlarm, AttributeName inAttribute)
        {
            bool setOk = false;
            // inAttribute selects which key the alarm is stored under, for example Alarm or
            // AlarmController. An ArgumentException from ToMessage or SetMessage turns into a
            // false result, and in that case Command is left unchanged because its assignment
            // comes after the call inside the try.
            try
            {
                setOk = SetMessage((int)inAttribute, inAlarm.ToMessage());
                Command = KlvMessageCommandId.Set;
            }
            catch (ArgumentException)
            {
                setOk = false;
            }
            return setOk;
        }

        public bool SetSCCIHealth(bool value)
        {
            // Writes the health flag under SCCIHealth (19) and marks the message as Set.
            bool result = SetBool((int)AttributeName.SCCIHealth, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        public bool RequestSCCIInputs(byte pinNumber)
        {
            // Two keys go into one Get request: SCCIInputs with 0, then the pin number under
            // SCCIInputPin. The pin is written only if the first write succeeded, but Command
            // becomes Get either way.
            bool result = SetByte((int)DiagnosticEncoder.AttributeName.SCCIInputs, (byte)0);
            if (result)
            {
                result = SetByte( (int)AttributeName.SCCIInputPin, pinNumber );
            }
            Command = KlvMessageCommandId.Get;
            return result;
        }

        /// <summary>
        /// An internal update to see what the value was
        /// the value returned is either
        /// a GPD value (pins 0 & 1)
        /// or a GPIO value (pins 2&3)
        /// </summary>
        public bool UpdateSCCIInputs(byte value)
        {
            // Stores the read input value under SCCIInputs, still with a Get command, and sets
            // source id 0 so the message goes to BLS, as the inline note states.
            bool result = SetByte((int)DiagnosticEncoder.AttributeName.SCCIInputs, value);
            Command = KlvMessageCommandId.Get;
            SetSourceId(0); // must go off to BLS to get the values
            return result;
        }

        #region Backup Restore Reset

        // When selecting from the UI, these values are compared against
        // the BackupRestoreResetCategory attribute of attributes
        [FlagsAttribute()]
        [TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum BackupRestoreResetCategory
        {
            /// <summary>
            /// Bit flags that can be combined. Each member is a distinct power of two, so a
            /// category value is the OR of the parts selected.
            /// </summary>
            None = 0,
            Configuration = 1,  // BrimstoneConfig.ini
            Preferences = 2,  // e.g., Titan.ini
            Channels = 4,
            Users = 8, 
            ICPFiles = 16,
            ProjectorUnique = 32,

            /// <summary>
            /// ConfigureFromBackup is 1|2|4|8 = 15, which leaves out ICPFiles and ProjectorUnique.
            /// All is 63, every bit set.
            /// </summary>
            ConfigureFromBackup = Configuration | Preferences | Channels | Users,
            All = Configuration | Preferences | Channels | Users | ICPFiles | ProjectorUnique,
        }

        [TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum BackupRestoreResetCommand : byte
        {
            /// <summary>
            /// Sent as a byte under BackupRestoreResetCommand: Reset is 0, Backup is 1 and Restore
            /// is 2.
            /// </summary>
            Reset = 0,
            Backup,
            Restore,
        }

        [TypeConverter( typeof( Common.ComponentModel.EnumConverter ) )]
        public enum BackupRestoreResetOutcome : byte
        {
            /// <summary>
            /// The declaration order matters, because TellBackupRestoreResetResponseSuccess keeps
            /// the numerically highest outcome. Failure (7) therefore wins over every earlier
            /// entry, and Unknown (0) never replaces anything.
            /// </summary>
            Unknown = 0,
            Success,
            MissingModelOrVersionNumber,
            ModelMismatch,
            SerialMismatch,
            SomeProblems,
            ExtractionFailure,
            Failure,
        }

        public static DiagnosticEncoder CreateBackupResetRequest(
            BackupRestoreResetCommand command,
            BackupRestoreResetCategory category )
        {
            // Builds a new Set request with the command byte and the category flags as an Int32,
            // so a combined category such as All is sent as 63.
            DiagnosticEncoder encoder = new DiagnosticEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            encoder.SetByte(AttributeName.BackupRestoreResetCommand, (byte) command);
            encoder.SetInt32(AttributeName.BackupRestoreResetCategory, (int)category);
            encoder.ErrorState = ErrorCode.Ok;
            return encoder;
        }

        public static DiagnosticEncoder CreateRestoreRequest(BackupRestoreResetCategory category, string fileName)
        {
            // The command is fixed to Restore (2), and unlike CreateBackupResetRequest this also
            // carries the file name under BackupRestoreFilename.
            DiagnosticEncoder encoder = new DiagnosticEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            encoder.SetByte(AttributeName.BackupRestoreResetCommand, (byte)BackupRestoreResetCommand.Restore);
            encoder.SetInt32(AttributeName.BackupRestoreResetCategory, (int)category);
            encoder.SetString(AttributeName.BackupRestoreFilename, fileName);
            encoder.ErrorState = ErrorCode.Ok;
            return encoder;
        }

        public static DiagnosticEncoder NiosCacheCommand(BackupRestoreResetCommand command)
        {
            // Reuses the BackupRestoreResetCommand values but stores them under the
            // NiosCacheCommand key (15) instead of the backup command key.
            DiagnosticEncoder encoder = new DiagnosticEncoder();
            encoder.Command = KlvMessageCommandId.Set;
            encoder.SetByte(AttributeName.NiosCacheCommand, (byte)command);
            encoder.ErrorState = ErrorCode.Ok;
            return encoder;
        }

        public static BrimstoneCore.Encoders.BackupRestoreResetCategory ConvertToAttributeCategory(BackupRestoreResetCategory category)
        {
            // Only single-flag values match a case, for example Channels maps to Channel and Users
            // maps to User. None, and any combination such as All or ConfigureFromBackup, falls
            // through and returns None.
            BrimstoneCore.Encoders.BackupRestoreResetCategory categoryFlag = BrimstoneCore.Encoders.BackupRestoreResetCategory.None;
            switch (category)
            {
                case DiagnosticEncoder.BackupRestoreResetCategory.Channels:
                    {
                        categoryFlag = BrimstoneCore.Encoders.BackupRestoreResetCategory.Channel;
                        break;
                    }
                case DiagnosticEncoder.BackupRestoreResetCategory.Configuration:
                    {
                        categoryFlag = BrimstoneCore.Encoders.BackupRestoreResetCategory.Configuration;
                        break;
                    }
                case DiagnosticEncoder.BackupRestoreResetCategory.Preferences:
                    {
                        categoryFlag = BrimstoneCore.Encoders.BackupRestoreResetCategory.Preferences;
                        break;
                    }
                case DiagnosticEncoder.BackupRestoreResetCategory.Users:
                    {
                        categoryFlag = BrimstoneCore.Encoders.BackupRestoreResetCategory.User;
                        break;
                    }
                case DiagnosticEncoder.BackupRestoreResetCategory.ICPFiles:
                    {
                        categoryFlag = BrimstoneCore.Encoders.BackupRestoreResetCategory.ICPFiles;
                        break;
                    }
                case DiagnosticEncoder.BackupRestoreResetCategory.ProjectorUnique:
                    {
                        categoryFlag = BrimstoneCore.Encoders.BackupRestoreResetCategory.ProjectorUnique;
                        break;
                    }
            }
            return categoryFlag;
        }

        public static DiagnosticEncoder CreateBackupRestoreResetResponse(KlvMessage request)
        {
            // Echoes the request's command byte and category back in a NotifyUpdate. The filename
            // is not copied, and the result, local file and no-USB attributes are added afterwards
            // through the Tell methods.
            DiagnosticEncoder encoder = new DiagnosticEncoder();
            encoder.Command = KlvMessageCommandId.NotifyUpdate;
            encoder.SetByte(AttributeName.BackupRestoreResetCommand, request.GetByte(AttributeName.BackupRestoreResetCommand));
            encoder.SetInt32(AttributeName.BackupRestoreResetCategory, request.GetInt32(AttributeName.BackupRestoreResetCategory));
            encoder.ErrorState = ErrorCode.Ok;
            return encoder;
        }

        public string BackupRestoreFilename
        {
            // Reads and writes the BackupRestoreFilename attribute (13) directly through the base
            // string accessors.
            get { return GetString(AttributeName.BackupRestoreFilename); }
            set { SetString(AttributeName.BackupRestoreFilename, value); }
        }

        // USB or Network
        public void TellResponseNoUSBFound()
        {
            // Only ever writes true, and Command is left as it is, so this is meant to be added to
            // an encoder already built as a response.
            SetBool( AttributeName.NoUSBDrivesFound, true );
        }

        public void TellBackupResponseLocalFileName( string name )
        {
            // Carries the backup file name back under BackupRestoreResetLocalFile, since the file
            // may have been renamed.
            SetString(AttributeName.BackupRestoreResetLocalFile, name);
        }

        public void TellBackupRestoreResetResponseSuccess(BackupRestoreResetOutcome outcome)
        {
            // A missing result key counts as 0 (Unknown). The new outcome is written only if it is
            // higher: after Success (1), a later SomeProblems (5) replaces it, but a later Success
            // leaves 5 in place.
            byte oldValue = this.KeyExists(AttributeName.BackupRestoreResetResultFlag) ?
                GetByte( AttributeName.BackupRestoreResetResultFlag ) : (byte) 0;
            byte newValue = Convert.ToByte(outcome, CultureInfo.InvariantCulture);
            if (newValue > oldValue)
            {
                SetByte(AttributeName.BackupRestoreResetResultFlag, newValue);
            }
        }

        public void TellCategory(BackupRestoreResetCategory category)
        {
            // Overwrites the category on an existing encoder with the flags cast to Int32, leaving
            // Command unchanged.
            SetInt32(AttributeName.BackupRestoreResetCategory, (int)category);
        }

        #endregion // Backup Restore Reset

        public bool RequestLVDSRegister(int offset)
        {
            // The offset goes into the upper 32 bits and the lower 32 bits stay zero; for example
            // offset 0x10 becomes 0x0000001000000000.
            long value = (long) offset << 32;
            bool result = SetInt64((int)AttributeName.LVDSRegister, value);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool SetLVDSRegister(int offset, int value)
        {
            // The shift binds tighter than the OR. The uint cast stops a negative value from
            // sign-extending over the offset bits, so offset 2 with value -1 gives
            // 0x00000002FFFFFFFF instead of all ones.
            long combined = (long)offset << 32 | (uint)value;
            bool result = SetInt64((int)AttributeName.LVDSRegister, combined);
            Command = KlvMessageCommandId.Set;
            return result;            
        }

        public bool RequestVIRegister( int offset )
        {
            // Same packing as RequestLVDSRegister, using the VIRegister key (25).
            long value = (long) offset << 32;
            bool result = SetInt64( (int)AttributeName.VIRegister, value );
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool SetVIRegister( int offset, int value )
        {
            // Same offset/value packing as SetLVDSRegister, including the uint cast, under
            // VIRegister.
            long combined = (long) offset << 32 | (uint)value;
            bool result = SetInt64( (int)AttributeName.VIRegister, combined );
            Command = KlvMessageCommandId.Set;
            return result;
        }


        public bool RequestNIOSRegister(int offset)
        {
            // Same packing as RequestLVDSRegister, using the NIOSRegister key (23).
            long value = (long)offset << 32;
            bool result = SetInt64((int)AttributeName.NIOSRegister, value);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool SetNIOSRegister(int offset, int value)
        {
            // Same packing as SetLVDSRegister under NIOSRegister; the value occupies only the low
            // 32 bits.
            long combined = (long) offset << 32 | (uint)value;
            bool result = SetInt64((int)AttributeName.NIOSRegister, combined);
            Command = KlvMessageCommandId.Set;
            return result;            
        }
        /// <summary>
        /// The key 14 that is returned by the static ObjectKey property and copied into each
        /// instance by the constructor.
        /// </summary>
        private static byte s_ObjectKey = 14;
    }
}

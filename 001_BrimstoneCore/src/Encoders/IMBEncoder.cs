/*
 * Builds KLV messages for the image media block. Each instance method sets Command to Get or Set
 * and then writes one attribute keyed by an explicitly numbered AttributeName member (two for the
 * plugin settings), with no CommandCheck and no return value. Get requests carry a placeholder
 * such as 0x01, an empty string or false. Set requests carry the real value, a raw byte array, or
 * a nested KlvMessage. The constructor stamps object key 204 and ErrorCode.Ok onto the instance.
 * The static BuildIMBConnectedMsg builds a same-keyed Update message without an encoder instance.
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
    public class IMBEncoder : BaseEncoder
    {
        #region Spool Values/Supporting Enums

        /// <summary>
        /// Hugin attribute type names for the image board control
        /// DC28 server and Server Connection
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>
            /// Values are assigned explicitly and have gaps, for example 4 to 16 and 16 to 0x4F, so
            /// a new member needs an unused number rather than the next position.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            None = 0,

            // Arm or Disarm Tamper System
            [CacheDataType(typeof(int))]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ArmTamperSystem = 1,

            [CacheDataType(typeof(string), "unknown")]
            MainVersion = 2,
            [CacheDataType(typeof(string), "unknown")]
            LoginListVersion = 3,
            [CacheDataType(typeof(string), "unknown")]
            OEMSecurityVersion = 4,
            SecurityLogs = 16,

            GenerateCSR = 0x4f,
            SystemReset = 0x50,
            LoadCertificate = 0x51,
            LoadReleasePackageStatus = 0x52,
            LoadReleasePackageInFlash = 0x53,
            InstallReleasePackage = 0x54,
            InstallReleasePackageStatus = 0x55,
            SystemSelfTest = 0x56,
            [CacheDataType(typeof(string), "unknown")]
            SerialNumber = 0x57,
            [CacheDataType(typeof(int), 0)]
            PowerMode = 0x58,
            InputDataPackingFormat = 0x59,
            InputDataPackingFormatLinks = 0x5a,
            [CacheDataType(typeof(string), "unknown")]
            AuthorizedIdentity = 0x5b,
            ServiceDoorTamperTermination = 0x5c,
            Certificate = 0x5d,
            LoginListData = 0x5f,
            [CacheDataType(typeof(int))]
            ParityErrorCount = 0x60,
            PerformMarriage = 0x61,
            /// <summary>
            /// MarriageButtonPressed, IMBInstalled and IMBType give a ReasonForNoDefault value
            /// where the other cached members give a default or nothing.
            /// </summary>
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            MarriageButtonPressed = 0x62,
            [CacheDataType(typeof(byte))]
            BackupCertificateResultCode = 0x66,
            [CacheDataType(typeof(string))]
            BackupCertificateName = 0x67,
            PokeRegister = 0x68,
            SecurityStatus = 0x69,
            LoadReleasePackage = 0x6A,
            OEMSecurityOfficerListData = 0x6B,
            SecurityEvent = 0x6C,
            ErrorEvent = 0x6D,
            ErrorStatus = 0x73,
            GeneralStatus = 0x74,
            Link0Status = 0x75,
            Link1Status = 0x76,
            Link2Status = 0x77,
            Link3Status = 0x78,
            SecurityEnclosureArmed = 0x79,
            SoftwareCommanderZeroization = 0x7A,
            SecurityBatteryEvent = 0x7B,
            BottomEnclosureOpen = 0x7C,
            TopEnclosureOpen = 0x7D,
            SecurityTamper = 0x7E,
            LogWarning = 0x7F,
            BatteryLowWarning = 0x80,
            ServiceDoorTamper = 0x81,
            MarriageActive = 0x82,
            LogicalMarriageTamper = 0x83,
            PhysicalMarriageTamper = 0x84,
            LogError = 0x85,
            SoftwareCommandedZeroization = 0x86,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            IMBInstalled = 0x87,
            /// <summary>
            /// IMBType is the only member marked Configuration for backup, overriding the
            /// enum-level None.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            IMBType = 0x88,
            IMBConnected = 0x89,
            RTC = 0x8A,
            IMBDeviceName = 0x8B,
            IMB4KMode = 0x8C,
            IMBPluginDllPathSetting = 0x8D,
            IMBPluginDownloadHostSetting = 0x8E,
            [CacheDataType(typeof(bool), false)]
            IngestStatus = 0x8F
        }


        /// <summary>
        /// These IMB Device Types are used to determine which crypto units are available
        /// and are valid for the given IMB device.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum IMBDeviceType
        {
            /// <summary>
            /// Explicit values 0 through 4. None is 0, so default(IMBDeviceType) is None.
            /// </summary>
            None = 0,
            DoremiIMB = 1,
            GDCIMB = 2,
            ZenrolioMB = 3,
            DolbyIMB = 4
        }

        /// <summary>
        /// Used by the Attributes InputDataPackingFormat.  Indicates the format of the incoming JPEG stream
        /// </summary>
        public enum InputPackingFormat
        {
            /// <summary>
            /// Declaration order gives YCPacking 0 and RGBPacking 1, which is the byte
            /// SetInputPackingFormat sends.
            /// </summary>
            YCPacking, // 0 YC packing
            RGBPacking, // 1 RGB packing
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
        public IMBEncoder()
            : base()
        {
            // The base qualifier is needed because the static ObjectKey here hides the inherited
            // instance property.
            base.ObjectKey = s_ObjectKey;
            base.ErrorState = ErrorCode.Ok;
        }

        public void RequestSecurityStatus()
        {
            Command = KlvMessageCommandId.Get;
            // The 0x01 is only a placeholder under the queried key. The same pattern repeats in
            // the other Int32 Get requests below.
            SetInt32(AttributeName.SecurityStatus, (int)0x01);
        }

        public void RequestIngestStatus()
        {
            Command = KlvMessageCommandId.Get;
            // IngestStatus is requested with a bool false placeholder, matching its bool cache
            // type.
            SetBool(AttributeName.IngestStatus, false);
        }

        public void RequestGeneralStatus()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.GeneralStatus, (int)0x01);
        }

        public void RequestDeviceName()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.IMBDeviceName, string.Empty);
        }

        public void Request4KMode()
        {
            Command = KlvMessageCommandId.Get;
            // Request4KMode and Set4KMode share the IMB4KMode key, but the request carries an
            // Int32 placeholder while the set carries a bool.
            SetInt32(AttributeName.IMB4KMode, (int)0x01);
        }

        public void Set4KMode(bool mode)
        {
            Command = KlvMessageCommandId.Set;
            SetBool(AttributeName.IMB4KMode, mode);
        }

        public static KlvMessage BuildIMBConnectedMsg(bool state)
        {
            KlvMessage klvMsg = new KlvMessage();
            // 204 equals s_ObjectKey but is written as a literal here, so changing one does not
            // change the other.
            klvMsg.ObjectKey = 204;
            klvMsg.Command = KlvMessageCommandId.Update;
            klvMsg.SetBool(AttributeName.IMBConnected, state);
            // Source id and error state are set by hand because this message is a plain KlvMessage
            // and never passes through the IMBEncoder constructor.
            klvMsg.SetSourceId(0);
            klvMsg.ErrorState = ErrorCode.Ok;

            return klvMsg;
        }

        public void RequestIMBConnected()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.IMBConnected, (int)0x01);
        }

        public void RequestInstalled()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.IMBInstalled, (int)0x01);
        }

        public void SetInstalled(bool installed)
        {
            Command = KlvMessageCommandId.Set;
            SetBool(AttributeName.IMBInstalled, installed);
        }

        public void RequestIMBType()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.IMBType, (int)0x01);
        }

        public void RequestIMBPluginSettings()
        {
            Command = KlvMessageCommandId.Get;
            // Two Get attributes go into one message, each with an empty string placeholder.
            SetString(AttributeName.IMBPluginDllPathSetting, string.Empty);
            SetString(AttributeName.IMBPluginDownloadHostSetting, string.Empty);
        }

        public void SetIMBType(int type)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.IMBType, type);
        }

        public void SetInputPackingFormat(InputPackingFormat format, byte links)
        {
            Command = KlvMessageCommandId.Set;
            // The format byte and the link count go into a separate KlvMessage, which is stored as
            // one nested value under InputDataPackingFormat. For example, RGBPacking with links 2
            // nests byte 1 under 0x59 and byte 2 under 0x5A.
            KlvMessage msg = new KlvMessage();

            msg.SetByte((int)AttributeName.InputDataPackingFormat, (byte)format);
            msg.SetByte((int)AttributeName.InputDataPackingFormatLinks, links);
            SetMessage(AttributeName.InputDataPackingFormat, msg);
        }

        public void RequestInputPackingFormat()
        {
            Command = KlvMessageCommandId.Get;
            // The request sends a plain byte 1 under the packing-format key, not a nested message.
            SetByte((int)AttributeName.InputDataPackingFormat, (byte)1);
        }

        public void SetAuthorizedIdentity(string AuthID)
        {
            Command = KlvMessageCommandId.Set;
            SetString((int)AttributeName.AuthorizedIdentity, AuthID);
        }

        public void PokeRegister(int poker)
        {
            Command = KlvMessageCommandId.Set;
            // The caller's int is passed through unchanged as the register payload.
            SetInt32(AttributeName.PokeRegister, poker);
        }

        public void RequestAuthorizedIdentity()
        {
            Command = KlvMessageCommandId.Get;
            SetString((int)AttributeName.AuthorizedIdentity, string.Empty);
        }

        public void SetMarriageButtonPressed(bool clicked)
        {
            Command = KlvMessageCommandId.Set;
            SetBool(AttributeName.MarriageButtonPressed, clicked);
        }

        public void RequestMarriageButtonClicked()
        {
            Command = KlvMessageCommandId.Get;
            // true is only the Get placeholder. SetMarriageButtonPressed above sends the real
            // value under the same key.
            SetBool(AttributeName.MarriageButtonPressed, true);
        }

        public void RequestSystemErrorStatus()
        {
            Command = KlvMessageCommandId.Get;
            // ErrorStatus is queried with a byte payload of 0x20 rather than the Int32 placeholder
            // used by most Get requests.
            SetByte((int)AttributeName.ErrorStatus, (byte)0x20);
        }
        public void RequestSystemSelfTest()
        {
            Command = KlvMessageCommandId.Get;
            SetByte((int)AttributeName.SystemSelfTest, (byte)0x30);
        }
        public void RequestMainVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.MainVersion, string.Empty);
        }
        public void RequestOEMSecurityVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.OEMSecurityVersion, string.Empty);
        }
        public void RequestLoginListVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.LoginListVersion, string.Empty);
        }
        public void RequestSerialNumber()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.SerialNumber, (int)0x00);
        }
        public void SystemReset()
        {
            Command = KlvMessageCommandId.Set;
            SetInt32((int)AttributeName.SystemReset, (int)0x01);
        }
        public void RequestSecurityLogs(int fromYear, int fromMonth, int fromDay, int toYear, int toMonth, int toDay)
        {
            Command = KlvMessageCommandId.Get;
            KlvMessage msg = new KlvMessage();
            SetMessage((int)AttributeName.SecurityLogs, msg);
        }

        public void SetServiceDoorTamperTermination(string authID)
        {
            Command = KlvMessageCommandId.Set;
            SetString((int)AttributeName.ServiceDoorTamperTermination, authID);
        }

        public void InstallReleasePackage()
        {
            Command = KlvMessageCommandId.Set;
            SetInt32((int)AttributeName.InstallReleasePackage, (int)0x01);
        }
        public void RequestInstallReleaseState()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.InstallReleasePackageStatus, (int)0x01);
        }
        public void LoadReleasePackage(byte[] data)
        {
            Command = KlvMessageCommandId.Set;
            // The byte array is handed whole to SetProperty. Certificates and login or officer
            // list data below are sent the same way.
            SetProperty((int)AttributeName.LoadReleasePackage, data);
        }
        public void RequestLoadReleaseState()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.LoadReleasePackageStatus, (int)0x01);
        }
        public void RequestLoadReleaseInFlash()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.LoadReleasePackageInFlash, (int)0x01);
        }
        public void ArmTamperSystem()
        {
            Command = KlvMessageCommandId.Set;
            SetInt32((int)AttributeName.ArmTamperSystem, (int)0x01);
        }
        public void LoadCertificate(byte[] certificate)
        {
            Command = KlvMessageCommandId.Set;
            SetProperty((int)AttributeName.LoadCertificate, certificate);
        }
        public void RequestEnigmaCertificate()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.Certificate, (int)0x01);
        }
        public void GenerateCSR()
        {
            Command = KlvMessageCommandId.Set;
            SetInt32((int)AttributeName.GenerateCSR, (int)0x01);
        }
        public void ExecuteAllSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            // ExecuteAllSelfTest and ClearParityErrorCount both Set the SystemSelfTest key and
            // differ only in the byte sent, 0x00 or 0x80. RequestSystemSelfTest reads the same key
            // with 0x30.
            SetByte((int)AttributeName.SystemSelfTest, (byte)0x00);
        }
        public void ClearParityErrorCount()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, (byte)0x80);
        }
        public void SetLoginListData(byte[] data)
        {
            Command = KlvMessageCommandId.Set;
            SetProperty((int)AttributeName.LoginListData, data);
        }
        public void SetOEMListData(byte[] data)
        {
            Command = KlvMessageCommandId.Set;
            SetProperty((int)AttributeName.OEMSecurityOfficerListData, data);
        }
        public void PerformMarriage(string authID)
        {
            Command = KlvMessageCommandId.Set;
            // authID is written with SetAsciiString, whereas SetAuthorizedIdentity and
            // SetServiceDoorTamperTermination use SetString.
            SetAsciiString(AttributeName.PerformMarriage, authID);
        }


        #region BaseEncoder Methods

        /// <summary>
        /// Returns a new list on each call with this AttributeName type and GlobalAttributeName.
        /// </summary>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> result = new List<Type>();
            result.Add(typeof(AttributeName));
            result.Add(typeof(GlobalAttributeName));

            return result;
        }
        #endregion
        /// <summary>
        /// Read by the static ObjectKey getter and copied onto each instance by the constructor.
        /// </summary>
        private static byte s_ObjectKey = 204;

    }
}

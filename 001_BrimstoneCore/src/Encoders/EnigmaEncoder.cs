using System;
using System.Collections.Generic;
using System.Globalization;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// This class supports encoding commands an Enigma's attributes.
    /// </summary>
    public class EnigmaEncoder : BaseEncoder
    {
        #region Types
        /// <summary>
        /// The names of the Enigma's attributes.
        /// </summary>
        [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>
            /// Not defined.
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            None                            = 0,

            /// <summary>
            /// Arm the tamper detection system.
            /// </summary>
            [CacheDataType(typeof(int))]
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.None)]
            ArmTamperSystem                 = 1,   

            /// <summary>
            /// The version of the main application.
            /// </summary>
            [CacheDataType(typeof(string), "unknown")]
            MainVersion                     = 2,

            /// <summary>
            /// The version of the login list.
            /// </summary>
            [CacheDataType(typeof(string), "unknown")]
            LoginListVersion                = 3,

            /// <summary>
            /// The version of the OEM login list.
            /// </summary>
            [CacheDataType(typeof(string), "unknown")]
            OEMSecurityVersion              = 4,

            /// <summary>
            /// Sets/Reads/Stores the TPC's time zone
            /// </summary>
            TPCTimeZone                     = 7,

            /// <summary>
            /// The entire content of the security logs.
            /// </summary>
            [Obsolete("Not implemented in the handler.")]
            SecurityLogs                    = 16,

            /// <summary>
            /// The day the logs start.
            /// </summary>
            [Obsolete("Not implemented in the handler.")]
            SL_FromDay                      = 17,

            /// <summary>
            /// The month the logs start.
            /// </summary>
            [Obsolete("Not implemented in the handler.")]
            SL_FromMonth                    = 18,

            /// <summary>
            /// The year the logs start.
            /// </summary>
            [Obsolete("Not implemented in the handler.")]
            SL_FromYear                     = 19,

            /// <summary>
            /// The day the logs end.
            /// </summary>
            [Obsolete("Not implemented in the handler.")]
            SL_ToDay                        = 20,

            /// <summary>
            /// The month the logs end.
            /// </summary>
            [Obsolete("Not implemented in the handler.")]
            SL_ToMonth                      = 21,

            /// <summary>
            /// The year the logs end.
            /// </summary>
            [Obsolete("Not implemented in the handler.")]
            SL_ToYear                       = 22,

            /// <summary>
            /// The status system.  Used for setting UI State
            /// Specifically: MasterStatusControl.cs
            /// </summary>
            [Obsolete("Superceded by the GeneralStatus key (116)")]
            [CacheDataType(typeof(byte))]
            SystemStatus                    = 23,

            /// <summary>
            /// Login list error.
            /// </summary>
            SS_SecurityOfficerLoginListError = 24,
            /// <summary>
            /// TIC public key error.
            /// </summary>
            SS_TILoginListPkError           = 25,
            /// <summary>
            /// Load release error.
            /// </summary>
            SS_LoadReleasePkError           = 26,
            /// <summary>
            /// Install release error.
            /// </summary>
            SS_InstallReleasePkError        = 27,
            /// <summary>
            /// POST error.
            /// </summary>
            SS_SelfTestError                = 28,
            /// <summary>
            /// LSM Certificate not valid
            /// </summary>
            SS_StatSystemError              = 29,
            /// <summary>
            /// Spoofing boot-up loader.
            /// </summary>
            SS_SecurityEvent                = 30,

            /// <summary>
            /// System state change.
            /// </summary>
            SystemStateChange               = 31,
            /// <summary>
            /// System ok.
            /// </summary>
            SC_SystemErrorStatusChange      = 32,
            /// <summary>
            /// Power cycle.
            /// </summary>
            SC_SecurityEvent                = 33,
            /// <summary>
            /// Power cycle.
            /// </summary>
            SC_SystemReload                 = 34,

            /// <summary>
            /// System error.
            /// </summary>
            SystemError                     = 35,

            /// <summary>
            /// SHA Algorithm integrity error.
            /// </summary>
            SE_SHAAlgoIntegrityError        = 36,
            /// <summary>
            /// HMAC Algorithm integrity error.
            /// </summary>
            SE_HMACAlgoIntegrityError       = 37,
            /// <summary>
            /// AES Algorithm integrity error.
            /// </summary>
            SE_AESAlgoIntegrityError        = 38,
            /// <summary>
            /// RSA Algorithm integrity error.
            /// </summary>
            SE_RSAAlgoIntegrityError        = 39,
            /// <summary>
            /// DRNG Algorithm integrity error.
            /// </summary>
            SE_DRNGAlgoIntegrityError       = 40,
            /// <summary>
            /// RNG Algorithm integrity error.
            /// </summary>
            SE_RNGAlgoIntegrityError        = 41,
            /// <summary>
            /// Main application integrity error.
            /// </summary>
            SE_MainAppIntegrityError        = 42,
            /// <summary>
            /// User loader integrity error.
            /// </summary>
            SE_UserLoaderIntegrityError     = 43,
            /// <summary>
            /// Cine-Link integrity error.
            /// </summary>
            SE_CineLinkIntegrityError       = 44,
            /// <summary>
            /// FPGA Config integrity error.
            /// </summary>
            SE_FPGAConfigIntegrityError     = 45,
            /// <summary>
            /// TLS Algorithm integrity error.
            /// </summary>
            SE_TLSIntegrityError            = 46,
            /// <summary>
            /// DRNG duplicate output error.
            /// </summary>
            SE_DRNGAlgoDuplicateOuputError  = 47,
            /// <summary>
            /// RNG duplicate output error.
            /// </summary>
            SE_RNGAlgoDuplicateOuputError   = 48,
            // <summary>
            // FPGA temp out of range error.
            // </summary>
            SE_FPGATempOutofRange           = 49,            
            // <summary>
            // FPGA config error.
            // </summary>
            SE_FPGAConfigError              = 50,
            // <summary>
            // 3.3v regulator out of range error.
            // </summary>
            SE_33vRegOutofRange             = 51,
            // <summary>
            // 2.5v regulator out of range error.
            // </summary>
            SE_25vRegOutofRange             = 52,
            // <summary>
            // 1.8v regulator out of range error.
            // </summary>
            SE_18vRegOutofRange             = 53,
            // <summary>
            // 1.2v regulator out of range error.
            // </summary>
            SE_12vRegOutofRange             = 54,

            // Security Log events
            /// <summary>
            /// Security enclosure armed.
            /// </summary>
            SC_SecurityEnclosureArmed       = 55,         
            
            /// <summary>
            /// Software command zeroization.
            /// </summary>
            SC_SoftwareCmdZeroization       = 56,         
            /// <summary>
            /// Security battery warning.
            /// </summary>
            SC_SecurityBatteryEvent         = 57,

            
            /// <summary>
            /// Bottom side enclosure open.
            /// </summary>
            SC_BottomSideEnclosureOpen      = 58,  
            /// <summary>
            /// Top side enclosure open.
            /// </summary>
            SC_TopSideEnclosureOpen         = 59,

            
            /// <summary>
            /// LTC/JAD tamper detection.
            /// </summary>
            SC_SecurityTamper               = 60,  
            /// <summary>
            /// Log data is running low.
            /// </summary>
            SC_SecurityLogWarning           = 61,

            
            /// <summary>
            /// Security battery low warning.
            /// </summary>
            SC_SecurityBatteryLowWarning    = 62,
            /// <summary>
            /// Log data overflow.
            /// </summary>
            SC_SecurityLogError             = 63,
            /// <summary>
            /// Service door tamper.
            /// </summary>
            SC_ServiceDoorTamper            = 64,


            /// <summary>
            /// Marriage in progress (PIN or Launch Control).
            /// </summary>
            SC_MarriageActive               = 65,
            /// <summary>
            /// Logically marred.
            /// </summary>
            SC_LogicalMarriageTamper        = 66,
            /// <summary>
            /// Physically marred.
            /// </summary>
            SC_PhysicalMarriageTamper       = 67,

            // Security Test results
            /// <summary>
            /// User loader successfull integrity test.
            /// </summary>
            ST_UserLoaderIntegrityTest      = 68,
            /// <summary>
            /// Main app successfull integrity test.
            /// </summary>
            ST_MainAppIntegrityTest         = 69,            
            /// <summary>
            /// RNG hardware successfull integrity test.
            /// </summary>
            ST_RNGHardwareIntegrityTest     = 70,        
            /// <summary>
            /// DRNG hardware successfull integrity test.
            /// </summary>
            ST_DRNGHardwareIntegrityTest    = 71,
            /// <summary>
            /// RSA algorithm successfull integrity test.
            /// </summary>
            ST_RSAAlgoIntegrityTest         = 72,            
            /// <summary>
            /// AES algorithm successfull integrity test.
            /// </summary>
            ST_AESAlgoIntegrityTest         = 73,        
            /// <summary>
            /// HMAC algorithm successfull integrity test.
            /// </summary>
            ST_HMACAlgoIntegrityTest        = 74,
            /// <summary>
            /// SHA algorithm successfull integrity test.
            /// </summary>
            ST_SHAAlgoIntegrityTest         = 75,            
            /// <summary>
            /// TLS algorithm successfull integrity test.
            /// </summary>
            ST_TLSAlgoIntegrityTest         = 76,
            /// <summary>
            /// FPGAConfig algorithm successfull integrity test.
            /// </summary>
            ST_FPGAConfigAlgoIntegrityTest  = 77,
            /// <summary>
            /// FPGAConfig CineLink successfull integrity test.
            /// </summary>
            ST_FPGACineLinkIntegrityTest    = 78,


            /// <summary>
            /// Generate new certificate.
            /// </summary>
            GenerateCSR                     = 79,
            /// <summary>
            /// Reset Enigma.
            /// </summary>
            SystemReset                     = 80,
            /// <summary>
            /// Load certificate.
            /// </summary>
            LoadCertificate                 = 81,
            /// <summary>
            /// Load package state.
            /// </summary>
            LoadReleasePackageStatus        = 82,
            /// <summary>
            /// Load package in flash.
            /// </summary>
            LoadReleasePackageInFlash       = 83,
            /// <summary>
            /// Install package.
            /// </summary>
            InstallReleasePackage           = 84,
            /// <summary>
            /// Install package state.
            /// </summary>
            InstallReleasePackageStatus     = 85,
            /// <summary>
            /// Execute system self test.
            /// </summary>
            SystemSelfTest                  = 86,
            /// <summary>
            /// The serial number
            /// </summary>
            [CacheDataType(typeof(string), "unknown")]
            SerialNumber                    = 87,
            /// <summary>
            /// The audio and video power mode on the link handlers.
            /// </summary>
            [CacheDataType(typeof(int), 0)]  // 0 = Low Power
            PowerMode                       = 88,
            /// <summary>
            /// Set + Get the input data packing format.
            /// </summary>
            InputDataPackingFormat          = 89,
            /// <summary>
            /// Set + Get the input data packing format's links.
            /// </summary>
            InputDataPackingFormatLinks     = 90,
            /// <summary>
            /// Set + Get the ID of the person authorising an operation.
            /// </summary>
            [CacheDataType(typeof(string), "unknown")]
            AuthorizedIdentity              = 91,
            /// <summary>
            /// Enable or Disable changing the Service Door Tamper State via HTML
            /// </summary>
            ServiceDoorTamperTermination    = 92,
            /// <summary>
            /// The unique Enigma/s certificate or entire chain
            /// </summary>
            [CacheDataType(typeof(string), "")]
            EnigmaCertificate   = 93,
            /// <summary>
            /// The login list data.
            /// </summary>
            LoginListData                       = 95,
            /// <summary>
            /// The number of parity errors (5 = tamper, 10 = log error).
            /// </summary>
            [CacheDataType(typeof(int))]
            ParityErrorCount                    = 96,
            /// <summary>
            /// Key 97, sent by PerformMarriage with the authorising ID as an ASCII string.
            /// </summary>
            PerformMarriage                     = 97,
            /// <summary>
            /// Easter egg, it's a soft tamper.
            /// </summary>
            [CacheDataType(typeof(bool), false)]
            MarriageButtonPressed               = 98,
            /// <summary>
            /// What date format UK or US 
            /// </summary>
            [CacheDataType(typeof(bool),
                CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DateTimeFormat                      = 99,
            /// <summary>
            /// AM/PM for timestamps on TD100/TD200
            /// </summary>
            [CacheDataType(typeof(bool),
                CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            TimeFormat                          = 100,

            /// <summary>
            /// Error code which is returned as a result
            /// of the last Enigma certificate backup operation
            /// </summary>
            [CacheDataType(typeof(byte))]
            BackupCertificateResultCode         = 102,
            /// <summary>
            /// Store backup certificate data in custom
            /// folder structure for nimble consignment of
            /// full chain to TIC.
            /// </summary>
            [CacheDataType(typeof(string))]
            BackupCertificateName               = 103,
            /// <summary>
            /// SECDEV Working paramater
            /// </summary>
            PokeRegister                            = 104,
            /// <summary>
            /// Read with RequestEnigmaSecurityStatus.
            /// </summary>
            SecurityStatus                          = 105,
            /// <summary>
            /// Load release package.
            /// </summary>
            LoadReleasePackage              = 106,
            /// <summary>
            /// OEM login list data.
            /// </summary>
            OEMSecurityOfficerListData      = 107,

            /// <summary>
            /// Security event key, separate from the SC_ and SE_ detail codes above.
            /// </summary>
            SecurityEvent                   = 108,
            /// <summary>
            /// Error event key.
            /// </summary>
            ErrorEvent                      = 109,

            /// <summary>
            /// Error status key, separate from GeneralStatus (116).
            /// </summary>
            ErrorStatus                     = 115,
            /// <summary>
            /// Read with RequestEnigmaGeneralStatus. It supersedes SystemStatus (23).
            /// </summary>
            GeneralStatus                   = 116,
            
            /// <summary>
            /// Status keys 117–120 run one per link, numbered 0 to 3 in order.
            /// </summary>
            Link0Status                     = 117,
            /// <summary>
            /// Status for link 1.
            /// </summary>
            Link1Status                     = 118,
            /// <summary>
            /// Status for link 2.
            /// </summary>
            Link2Status                     = 119,
            /// <summary>
            /// Status for link 3.
            /// </summary>
            Link3Status                     = 120,

            /// <summary>
            /// Whether there is an Enigma installed for calibration.
            /// And if the "EnigmaStartupError (230)" message should be shown
            /// When opening Calibrate from home screen.
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.Configuration)]
            [CacheDataType(typeof(bool), false)]
            EnigmaInstalled                 = 135,  
            /// <summary>
            /// Key 136, between EnigmaInstalled (135) and DefaultDevice (137).
            /// </summary>
            RTC                 =    136,  
            /// <summary>
            /// When restoring from backup.  This says whether or not the device is default
            /// or was updated through calibration.
            /// </summary>
            [BackupRestoreCategoryAttribute(BackupRestoreResetCategory.Configuration)]
            DefaultDevice                   = 137,

        }

        /// <summary>
        /// The numeric values matter: they are sent to the device as a byte, so adding a member or
        /// reordering these changes what the device receives.
        /// </summary>
        public enum InputPackingFormat
        {
            /// <summary>
            /// Implicit value 0.
            /// </summary>
            YCPacking,

            /// <summary>
            /// Implicit value 1.
            /// </summary>
            RGBPacking
        }
        #endregion

        #region Public Constants
        /// <summary>
        /// The code for the Enigma's module.
        /// </summary>
        public static byte ObjectKey
        {
            // Static so callers can match incoming messages to this module without creating an
            // encoder.
            get
            {
                // The same key the constructor hands to the base class, so static users and
                // instances agree.
                return s_ObjectKey;
            }
        }
        #endregion

        #region Enigma Encoder Class
        /// <summary>
        /// Constructor for the encoder class.
        /// </summary>
        public EnigmaEncoder()
        {
            // specifically define the object key of the enigma here.
            base.ObjectKey = s_ObjectKey;

            // A new encoder starts with no error recorded.
            ErrorState = ErrorCode.Ok;
        }

        /// <summary>
        /// Read the enigma security status
        /// </summary>
        public void RequestEnigmaSecurityStatus()
        {
            // The value 1 in read requests is a placeholder; Get asks for the attribute and the
            // device supplies the real value.
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.SecurityStatus, 1);
        }

        /// <summary>
        /// Read the enigma general status
        /// </summary>
        public void RequestEnigmaGeneralStatus()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.GeneralStatus, 1);
        }

        /// <summary>
        /// Read whether or not an enigma is installed.
        /// </summary>
        public void RequestEnigmaInstalled()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.EnigmaInstalled, 1);
        }
        /// <summary>
        /// Sets whether an enigma is installed or not.
        /// </summary>
        public void SetEnigmaInstalled(bool installed)
        {
            Command = KlvMessageCommandId.Set;
            // This value is in the Configuration backup category and defaults to false in the
            // cache.
            SetBool(AttributeName.EnigmaInstalled, installed);
        }

        /// <summary>
        /// Set the input data packing format.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="links">The links byte.</param>
        public void SetInputPackingFormat(InputPackingFormat format, byte links)
        {
            Command = KlvMessageCommandId.Set;
            // Format and links travel as one nested message under the InputDataPackingFormat key,
            // not as two separate attributes. Both values are needed together.
            KlvMessage message = new KlvMessage();
            // The enum value is cast to a byte: YCPacking is 0 and RGBPacking is 1.
            message.SetByte(
                (int)EnigmaEncoder.AttributeName.InputDataPackingFormat,
                (byte)format);
            // links is passed through as a raw byte with no range check.
            message.SetByte(
                (int)EnigmaEncoder.AttributeName.InputDataPackingFormatLinks,
                links);
            SetMessage(AttributeName.InputDataPackingFormat, message);
        }

        /// <summary>
        /// Read the input data packing format.
        /// </summary>
        public void RequestInputPackingFormat()
        {
            Command = KlvMessageCommandId.Get;
            // A single byte placeholder is enough for the read.
            SetByte((int)AttributeName.InputDataPackingFormat, 1);
        }

        /// <summary>
        /// Set the identity of the person optionally authorising an operation.
        /// </summary>
        public void SetAuthorizedIdentity(string AuthID)
        {
            Command = KlvMessageCommandId.Set;
            // The ID is cached as a string and defaults to "unknown".
            SetString((int)AttributeName.AuthorizedIdentity, AuthID);
        }

        /// <summary>
        /// The int value is written to the PokeRegister attribute unchanged.
        /// </summary>
        public void PokeRegister(int poker)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.PokeRegister, poker);
        }

        /// <summary>
        /// Read the identity of the person authorising an operation.
        /// </summary>
        public void RequestAuthorizedIdentity()
        {
            Command = KlvMessageCommandId.Get;
            // For reads, string attributes are sent with an empty value as a placeholder; the
            // device fills it in the reply.
            SetString((byte)AttributeName.AuthorizedIdentity, string.Empty);
        }


        /// <summary>
        /// Set the marriage button is clicked by the user.
        /// </summary>
        public void SetMarriageButtonPressed(bool clicked)
        {
            Command = KlvMessageCommandId.Set;
            // The cache default for this flag is false.
            SetBool(AttributeName.MarriageButtonPressed, clicked);
        }


        /// <summary>
        /// Request the marriage button is clicked by the user.
        /// </summary>
        public void RequestMarriageButtonClicked()
        {
            Command = KlvMessageCommandId.Get;
            // For a read, the bool payload is a placeholder; the reply carries the cached state,
            // which defaults to false.
            SetBool(AttributeName.MarriageButtonPressed, true);
        }


        /// <summary>
        /// Request a system self-test.
        /// </summary>
        public void RequestSystemSelfTest()
        {
            // This reads the self-test outcome rather than starting a test, so it sends Get with
            // selector 0x30, outside both the 0x00 and the 0x10–0x1A ranges used with Set.
            Command = KlvMessageCommandId.Get;
            SetByte((int)AttributeName.SystemSelfTest, 0x30);
        }

        /// <summary>
        /// Read the main version of the application.
        /// </summary>
        public void RequestMainVersion()
        {
            Command = KlvMessageCommandId.Get;
            // An empty string is a placeholder; the version text comes back in the response.
            SetString(AttributeName.MainVersion, string.Empty);
        }

        /// <summary>
        /// Read the version of the OEM login list.
        /// </summary>
        public void RequestOEMSecurityVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.OEMSecurityVersion, string.Empty);
        }

        /// <summary>
        /// Read the version of the login list.
        /// </summary>
        public void RequestLoginListVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.LoginListVersion, string.Empty);
        }

        /// <summary>
        /// Request the serial number.
        /// </summary>
        public void RequestSerialNumber()
        {
            Command = KlvMessageCommandId.Get;
            // The attribute is cast to byte before SetString. All AttributeName values are at most
            // 137, so the cast keeps the key unchanged.
            SetString((byte)AttributeName.SerialNumber, string.Empty);
        }

        /// <summary>
        /// Request the power mode.
        /// </summary>
        public void RequestPowerMode()
        {
            Command = KlvMessageCommandId.Get;
            // This is a read, so 0 here is a placeholder, not a request for low power mode.
            SetInt32((byte)AttributeName.PowerMode, 0);
        }

        /// <summary>
        /// Set the power mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void SetPowerMode(int mode)
        {
            Command = KlvMessageCommandId.Set;
            // mode is sent as given. The cache default of 0 means low power.
            SetInt32((byte)AttributeName.PowerMode, mode);
        }

        /// <summary>
        /// Reset the system.
        /// </summary>
        public void SystemReset()
        {
            Command = KlvMessageCommandId.Set;
            // This resets the Enigma itself. It is not the factory-settings reset, which uses
            // DefaultDevice.
            SetInt32((int)AttributeName.SystemReset, 1);
        }

        /// <summary>
        /// Read the security logs.
        /// </summary>
        /// <param name="fromYear">The year the extraction beings.</param>
        /// <param name="fromMonth">The month the extraction beings.</param>
        /// <param name="fromDay">The day the extraction beings.</param>
        /// <param name="toYear">The year the extraction ends.</param>
        /// <param name="toMonth">The month the extraction ends.</param>
        /// <param name="toDay">The day the extraction ends.</param>
        [Obsolete("Not implemented in the handler.")]
        public void RequestSecurityLogs(
            int fromYear, int fromMonth, int fromDay,
            int toYear, int toMonth, int toDay)
        {
            Command = KlvMessageCommandId.Get;

            // The six date parts are packed into one nested message sent under SecurityLogs. Each
            // part is cast to a byte, so a four-digit year above 255 wraps, for example 2020
            // becomes 228.
            KlvMessage message = new KlvMessage();
            message.SetByte(
                AttributeName.SL_FromYear, (byte)fromYear);
            message.SetByte(
                AttributeName.SL_FromMonth, (byte)fromMonth);
            message.SetByte(
                AttributeName.SL_FromDay, (byte)fromDay);
            message.SetByte(
                AttributeName.SL_ToYear, (byte)toYear);
            message.SetByte(
                AttributeName.SL_ToMonth, (byte)toMonth);
            message.SetByte(
                AttributeName.SL_ToDay, (byte)toDay);

            // Marked obsolete because the handler does not implement SecurityLogs.
            SetMessage((int)AttributeName.SecurityLogs, message);
        }

        /// <summary>
        /// Sets whether the Service Door Physical tamper state can
        /// be set via the HTML front-end.
        /// </summary>
        public void SetServiceDoorTamperTermination(string authID)
        {
            Command = KlvMessageCommandId.Set;
            // Despite the setting's meaning, the payload is the authorising ID string, not a flag.
            SetString((int)AttributeName.ServiceDoorTamperTermination,
                authID);
        }

        /// <summary>
        /// Install the release package.
        /// </summary>
        public void InstallReleasePackage()
        {
            Command = KlvMessageCommandId.Set;
            // This acts on a package already sent with LoadReleasePackage; check its state with
            // RequestInstallReleaseState.
            SetInt32((int)AttributeName.InstallReleasePackage, 1);
        }

        /// <summary>
        /// Request the install release package state.
        /// </summary>
        public void RequestInstallReleaseState()
        {
            Command = KlvMessageCommandId.Get;
            // The reply reports the progress of the most recent InstallReleasePackage.
            SetInt32((int)AttributeName.InstallReleasePackageStatus, 1);
        }

        /// <summary>
        /// Load the release package.
        /// </summary>
        public void LoadReleasePackage(byte[] data)
        {
            Command = KlvMessageCommandId.Set;
            // The whole package travels as one raw byte array under one key. Progress is read
            // afterwards through RequestLoadReleaseState and RequestLoadReleaseInFlash.
            SetProperty((int)AttributeName.LoadReleasePackage, data);
        }

        /// <summary>
        /// Request the load release package state.
        /// </summary>
        public void RequestLoadReleaseState()
        {
            Command = KlvMessageCommandId.Get;
            // The reply reports the progress of the most recent LoadReleasePackage.
            SetInt32((int)AttributeName.LoadReleasePackageStatus, 1);
        }

        /// <summary>
        /// Request the load release package state in flash.
        /// </summary>
        public void RequestLoadReleaseInFlash()
        {
            Command = KlvMessageCommandId.Get;
            // Reads whether the loaded package has reached flash.
            SetInt32((int)AttributeName.LoadReleasePackageInFlash, 1);
        }

        /// <summary>
        /// Arm the tamper system.
        /// </summary>
        public void ArmTamperSystem()
        {
            Command = KlvMessageCommandId.Set;
            // The value 1 requests arming. The attribute is cached as int.
            SetInt32((int)AttributeName.ArmTamperSystem, 1);
        }

        /// <summary>
        /// The certificate or chain comes back as a string; its cached default is empty.
        /// </summary>
        public void RequestEnigmaCertificate()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.EnigmaCertificate, 1);
        }

        /// <summary>
        /// Tell the device to generate the X509 certificate.
        /// </summary>
        public void GenerateCSR()
        {
            Command = KlvMessageCommandId.Set;
            // This asks the device to create a certificate signing request. The result is read
            // back through EnigmaCertificate.
            SetInt32((int)AttributeName.GenerateCSR, 1);
        }

        /// <summary>
        /// Execute all self tests.
        /// </summary>
        public void ExecuteAllSelfTest()
        {
            // Selector 0x00 runs every self-test at once. Single tests use 0x10 to 0x1A, one value
            // per test, in the order of the methods below. A new test needs a value not already
            // taken in that range.
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x00);
        }

        /// <summary>
        /// Execute the test for detecting changes to the User Load application.
        /// </summary>
        public void ExecuteUserLoadSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x10);
        }

        /// <summary>
        /// Execute the test for detecting changes to the Main application.
        /// </summary>
        public void ExecuteMainApplicationSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x11);
        }

        /// <summary>
        /// Execute the test for detecting changes to the RNG.
        /// </summary>
        public void ExecuteRNGSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x12);
        }

        /// <summary>
        /// Execute the test for detecting changes to the DRNG.
        /// </summary>
        public void ExecuteDRNGSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x13);
        }

        /// <summary>
        /// Execute the test for detecting changes to the RSA.
        /// </summary>
        public void ExecuteRSASelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x14);
        }

        /// <summary>
        /// Execute the test for detecting changes to the AES.
        /// </summary>
        public void ExecuteAESSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x15);
        }

        /// <summary>
        /// Execute the test for detecting changes to the HMAC.
        /// </summary>
        public void ExecuteHMACSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x16);
        }

        /// <summary>
        /// Execute the test for detecting changes to the SHA.
        /// </summary>
        public void ExecuteSHATest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x17);
        }

        /// <summary>
        /// Execute the test for detecting changes to the TLS.
        /// </summary>
        public void ExecuteTLSSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x18);
        }

        /// <summary>
        /// Execute the test for detecting changes to the FPGA Config data.
        /// </summary>
        public void ExecuteFPGAConfigSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x19);
        }

        /// <summary>
        /// Execute the test for detecting changes to the FPGA Cine-Link IP.
        /// </summary>
        public void ExecuteFPGACineLinkSelfTest()
        {
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x1A);
        }

        /// <summary>
        /// Clears the parity error count.
        /// </summary>
        public void ClearParityErrorCount()
        {
            // The parity count has no clear command of its own here; it is cleared through the
            // SystemSelfTest attribute with selector 0x80, well above the 0x00 and 0x10–0x1A test
            // selectors. Keep this value distinct from every test selector, or clearing the count
            // would start a test instead.
            Command = KlvMessageCommandId.Set;
            SetByte((int)AttributeName.SystemSelfTest, 0x80);
        }

        /// <summary>
        /// Set the login list data.
        /// </summary>
        public void SetLoginListData(byte[] data)
        {
            Command = KlvMessageCommandId.Set;
            // The raw list bytes are sent as given. Its version can be read back with
            // RequestLoginListVersion.
            SetProperty((int)AttributeName.LoginListData, data);
        }

        /// <summary>
        /// Set the OEM login list data.
        /// </summary>
        public void SetOEMListData(byte[] data)
        {
            Command = KlvMessageCommandId.Set;
            // The OEM list uses its own key, 107, separate from the regular login list (95). Its
            // version is read through OEMSecurityVersion.
            SetProperty((int)AttributeName.OEMSecurityOfficerListData, data);
        }

        /// <summary>
        /// Marry to this AuthID
        /// </summary>
        public void PerformMarriage(string authID)
        {
            Command = KlvMessageCommandId.Set;
            // This goes through the ASCII string setter, unlike the other string attributes, which
            // use SetString.
            SetAsciiString(AttributeName.PerformMarriage, authID);
        }
        #endregion

        #region Enigma Encoder Static Members

        /// <summary>
        /// Create an enigma certificate backup command
        /// </summary>
        public static EnigmaEncoder CreateEnigmaCertificateBackupRequest()
        {
            // The request carries an empty name and Get; the backup name comes back in the reply
            // (see CreateEnigmaCertificateBackupResponse).
            EnigmaEncoder encoder = new EnigmaEncoder();
            encoder.SetString(
                AttributeName.BackupCertificateName, string.Empty);
            // Command is set after the payload here and in the factory-reset request. Each setter
            // writes only its own field, so the order of these steps does not change the message.
            encoder.Command = KlvMessageCommandId.Get;
            return encoder;
        }

        /// <summary>
        /// Create an enigma certificate backup response
        /// </summary>
        /// <param name="request">request message</param>
        /// <param name="value">backup operation status</param>
        /// <param name="path">directory where backup file are stored</param>
        public static EnigmaEncoder CreateEnigmaCertificateBackupResponse(
            KlvMessage request, TIStatusEncoder.BackupCertificateResultCode value, string path)
        {
            // The response goes back to whoever asked, so the request's source id is copied onto
            // it. Without it the reply has no addressee.
            EnigmaEncoder encoder = new EnigmaEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.SetSourceId(request.GetSourceId());
            // The result code enum is narrowed to one byte to match the byte cache type of
            // BackupCertificateResultCode. Convert.ToByte throws OverflowException if the enum
            // value is above 255.
            encoder.SetByte(AttributeName.BackupCertificateResultCode,
                Convert.ToByte(value, CultureInfo.CurrentCulture));
            encoder.SetString(AttributeName.BackupCertificateName, path);
            return encoder;
        }

        /// <summary>
        /// Get the attribute names typeof.
        /// </summary>
        /// <returns>List of attribute types.</returns>
        public static IList<Type> GetEnumAttributes()
        {
            // Both the Enigma-specific names and the global names are returned, so a caller
            // mapping keys to names can resolve shared attributes as well. Dropping the global
            // type would leave those keys unnamed.
            IList<Type> attributeTypes = new List<Type>();
            attributeTypes.Add(typeof(EnigmaEncoder.AttributeName));
            attributeTypes.Add(typeof(BaseEncoder.GlobalAttributeName));
            return attributeTypes;
        }

        /// <summary>
        /// Reset settings to factory defaults.
        /// </summary>
        public static EnigmaEncoder CreateResetToFactorySettingsRequest()
        {
            // Setting DefaultDevice to true is what marks this as a factory reset. DefaultDevice
            // is in the Configuration backup/restore category, so it also travels with
            // configuration backups.
            EnigmaEncoder encoder = new EnigmaEncoder();
            encoder.SetBool(AttributeName.DefaultDevice, true);
            encoder.Command = KlvMessageCommandId.Set;
            return encoder;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// The message object key for this encoder.
        /// </summary>
        private static byte s_ObjectKey = 26;
        #endregion
    }
}

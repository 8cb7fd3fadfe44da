/*
 * Maps numeric error and alarm codes to the ErrorCode enum and to localized message text. Codes
 * travel as two-byte values: ToByte packs a member into a short with BitConverter, and the
 * ToErrorCode overloads read a short back, returning UnknownError when IsDefined rejects the
 * number. Message text comes from ToString, which asks the TypeConverter attached to the enum for
 * a culture-specific string. FormatedToString then treats that string as a composite format and
 * fills its placeholders. The remaining public helpers each pick a code, a culture and arguments
 * and pass them to FormatedToString or ToString, and nothing is kept between calls.
 */
using System;
using System.Text;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Data;
using System.Globalization;

using System.ComponentModel;

using BrimstoneCore.Encoders;

using BrimstoneCore.Properties;

namespace BrimstoneCore.ErrorCodes
{
    /// <summary>
    /// All members are static and read only their arguments, the enum metadata and the resource
    /// strings, so calls need no particular order.
    /// </summary>
    public static class MessageTable
    {
        /// <summary>
        /// Each member is a numeric error or alarm code, grouped by subsystem with gaps between and
        /// inside groups. TypeDescriptor.GetConverter in ToString returns the converter named by
        /// the TypeConverter attribute here. The second attribute carries the prefix "Alarm_", a
        /// resource base name and an assembly file name, and the Alarm_UnknownError resource used
        /// in ToString has that prefix-plus-member-name form. Values must stay within the short
        /// range for ToByte and the byte-based ToErrorCode overloads to round-trip.
        /// </summary>
        [TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        [Common.EnumResourcePrefix("Alarm_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        public enum ErrorCode
        {
            Ok = 0, // No Error
            AlarmTest1 = 1,
            AlarmTest2 = 2,
            AlarmTest3 = 3,
            AlarmTest4 = 4,
            AlarmTest5 = 5,
            /// <summary>
            /// Both ToErrorCode overloads return this member when the two bytes match no member,
            /// and ToString formats its resource text when the converter fails. Values 6 to 8 and
            /// 11 have no member, so IsDefined returns false for them.
            /// </summary>
            UnknownError = 9,
            ErrorAcknowledged = 10,
            TimeAdjustError = 12,

            // File Error
            FileErrorFileExist = 20,
            FileErrorFileDoesNotExist = 21,
            FileErrorInvalidName = 22,
            FileErrorAccessDenied = 23,
            SystemDiskSpace = 24,
            FileErrorNotAllowedToDeleteActiveFile = 25,
            FileErrorNotAllowedToDeleteAllFiles = 26,

            // Usb Copy
            FileErrorUsbCopyFailed = 30,
            InterrogatorFailedUsbCopy = 31,

            // AlarmTable
            BallastCommunicationFailed = 41,
            AlarmSimulationMode = 42,
            FailedAddAlarmList = 43,
            LampHistoryReadFailure = 44,

            // Temperatures
            StartOverTemperatures = 49,
            RedDMDTemperature = 50,
            GreenDMDTemperature = 51,
            LocalATemperature = 52,
            BlueDMDTemperature = 53,
            PrismTemperature = 54,
            LocalCTemperature = 55,
            ExhaustAirTemperature = 56,
            AmbientAirTemperature = 57,
            LocalDTemperature = 58,
            IntegratorTemperature = 59,
            MotherboardTemperature = 60,
            PCMTemperature = 61,
            LocalETemperature = 62,
            CardcageThermal = 63,
            IntakeAirThermal = 64,
            LocalTemperature = 65,
            SFBRedBoardTemperature = 66,
            SFBRedFpgaTemperature = 67,
            SFBBlueBoardTemperature = 68,
            SFBBlueFpgaTemperature = 69,
            SFBGreenBoardTemperature = 70,
            SFBGreenFpgaTemperature = 71,
            SFBCablingError = 72,
            InternalBoardTemp = 73,
            /// <summary>
            /// EndOverTemperature, like StartFanFailure and EndFanFailure, is an ordinary named
            /// value in the code shown: IsDefined accepts it and ToErrorCode returns it like any
            /// other code.
            /// </summary>
            EndOverTemperature = 78,

            // Fans
            StartFanFailure = 79,
            MainInlet2Fan = 80,
            MainInlet1Fan = 81,
            MainInlet3Fan = 82,
            CardcageFan = 83,
            LADFan = 84,
            PumpFan = 85,
            Lamp1Fan = 86,
            Lamp2Fan = 87,
            RadiatorFan = 88,
            LightEngineFan = 89,
            Cardcage2Fan = 90,
            MediaBlock1Fan = 91,
            MediaBlock2Fan = 92,
            MainInlet4Fan = 93,
            CardcageFanPackTopLeft = 94,
            CardcageFanPackTopRight = 95,
            CardcageFanPackBottomLeft = 96,
            CardcageFanPackBottomRight = 97,
            CoolingPump = 98,
            DCBlowerCathode = 99,
            DCBlowerAnode = 100,
            LampAnodeBlower = 101,
            LampCathodeBlower = 102,
            LEBottomFan = 103,
            LETopBlower = 104,
            /// <summary>
            /// Values 105 to 149 have no member, so a code in that span decodes to UnknownError.
            /// </summary>
            EndFanFailure = 150,

            //Disabled Control
            DisabledControl = 151,

            // Interlocks
            ExtractorFanInterlock = 256,
            ACBlowerInterlock = 257,
            LampDoorInterlock = 258,
            FireAlarmInterlock = 259,
            LampDoorAndThermalInterlock = 260,
            LampDoorAndThermalAndFireAlarmInterlock = 261,
            Interlock6 = 262,
            Interlock7 = 263,
            Interlock8 = 264,
            Interlock9 = 265,
            Interlock10 = 266,
            Interlock11 = 267,
            Interlock12 = 268,
            Interlock13 = 269,
            Interlock14 = 270,
            Interlock15 = 271,

            //Devices 
            ProjectorBallastMismatch = 300,
            DataStoreErrorRecovered = 301,
            Upgrade4K = 302,
            Downgrade4K = 303,
            TPCReboot = 304,

            //Startup Self Test
            ILSOnlineStatus = 400,
            LampLocOnlineStatus = 401,
            EVBOnlineStatus = 402,
            LVDSFPGASelfTest = 403,
            MACAddressStatus = 404,
            RouterStartStatus = 405,
           
            // Lamp State
            LampUnknownState = 512,
            LampStrikeInterlockFailure = 513,
            LampStrikeFailure = 514,
            UnexpectedLampOff = 515,
            TiElectronicsTimeout = 516,
            LampHalfLifeWarning = 517,
            LampChangeWarning = 518,
            ExpectedLampOff = 519,
            LampStrikeOnNull = 520,

            //State Suppression
            PowerOnSuppressedEVBComms = 521,
            LampOnSuppressedEVBComms = 522,
            LampOnSuppressedInterlocks = 523,
            LampOnSuppressedBallastComms = 524,
            LampOnSuppressedDCBlowerAnode = 525,
            LampOnSuppressedDCBlowerCathode = 526,
            LampOnSuppressedRedDMDTemp = 527,
            LampOnSuppressedGreenDMDTemp = 528,
            LampOnSuppressedBlueDMDTemp = 529,
            ExpectedLampOffEstop = 530,
            ExpectedLampOffEVBCritical = 531,

            //Lamp Robustness
            LightIntensityWarning = 532,
            NtpServerWarning = 533,
            NtpDeviceWarning = 534,

            //Power Monitor
            PowerGoodVID = 535,
            PowerGood12V = 536,
            PowerGood1v22v5 = 537,
            PowerGood1v83v3 = 538,
            PowerGood24VEXT = 539,
            PowerGood24VSTBY = 540,
            PowerGoodVREG5 = 541,

            //Generic Errors
            GenericError = 1000,
            UnknownCommand = 1001,
            UnsupportedCommand = 1002,
            InsufficientPermission = 1003,
            UnknownAttribute = 1004,
            MessageParseError = 1005,
            GenericExceptionError = 1006,
            GenericCommunicationError = 1007,
            NiosBusyError = 1008,
            NiosFlashMemoryError = 1009,
 
            //I2C Result Status
            I2C_Result_OK = 1100,
            I2C_Result_Error = 1101,
            I2C_Result_Timeout = 1102,
            I2C_Result_FIFO_Full = 1103,

            //Security Errors
            SecurityError = 2000,
            InvalidUsername = 2001,
            InvalidPermission = 2002,
            InvalidPassword = 2003,
            FailedLogOn = 2004,
            SystemAccountNoDelete = 2005,
            IllegalSystemAccountChange = 2006,
            UserLoggedInIllegalDelete = 2007,
            DuplicateUsername = 2008,

            //ILS Errors
            ILSRangesBad = 2300,

            //Upgrade Errors
            UpgradeFileExtractionError = 2400,
            UpgradeInProgressError = 2401,
            UpgradeRequiresLampOff = 2402,
            UpgradeInstallFailure = 2403,

            // Enclosure Alarms
            MarriageAlarm = 2404,
            LowBatteryAlarm = 2405,
            SecurityLidTamperAlarm = 2406,
            PhysicalTamperAlarm = 2407,
            LogicalTamperAlarm = 2408,
            BottomEnclosureOpenAlarm = 2409,
            TopEnclosureOpenAlarm = 2410,
            LogWarningAlarm = 2411,
            LogErrorAlarm = 2412,
            SecurityTamperAlarm = 2413,

            // IMB 
            ICPConnectionFailure = 2414,
            EnigmaConnectionFailure = 2415,
            PibConnectionFailure = 2416,
            InvalidSerialNumber = 2417,
            EnigmaOffline = 2418,
            ICPOffline = 2419,
            SotwareZeroizationAlarm = 2420,
            FMTSatelliteConfigError = 2421,
            FMTBootConfigError = 2422,
            FMTNormalConfigError = 2423,
            ICPBootConfigError = 2424,
            ICPNormalConfigError = 2425,
            FMTFPGATempOutOfRange = 2426,
            ICPFPGATempOutOfRange = 2427,
            V33OutOfRange = 2428,
            V25OutOfRange = 2429,
            V18OutOfRange = 2430,
            V12OutOfRange = 2431,
            ICPFlashUpdateError = 2432,
            FMTFlashUpdateError = 2433,
            SatelliteHardwareMismatch = 2434,
            FMTFlashChecksumDMDDataError = 2435,
            FMTFlashChecksumSequenceDataError = 2436,
            FMTDMDFileMismatch = 2437,
            FMTSequenceFileMismatch = 2438,
            RedDAD1000ThermalShutdownError = 2439,
            RedDAD1000OffsetUnderVoltageError = 2440,
            RedDAD1000ResetUnderVoltageError = 2441,
            RedDAD1000BiasUnderVoltageError = 2442,
            RedSatelliteFirmwareConfigError = 2443,
            RedSatelliteSerialLinkError = 2444,
            RedSatelliteReportsReset = 2445,
            GreenDAD1000ThermalShutdownError = 2446,
            GreenDAD1000OffsetUnderVoltageError = 2447,
            GreenDAD1000ResetUnderVoltageError = 2448,
            GreenDAD1000BiasUnderVoltageError = 2449,
            GreenSatelliteFirmwareConfigError = 2450,
            GreenSatelliteSerialLinkError = 2451,
            GreenSatelliteReportsReset = 2452,
            BlueDAD1000ThermalShutdownError = 2453,
            BlueDAD1000OffsetUnderVoltageError = 2454,
            BlueDAD1000ResetUnderVoltageError = 2455,
            BlueDAD1000BiasUnderVoltageError = 2456,
            BlueSatelliteFirmwareConfigError = 2457,
            BlueSatelliteSerialLinkError = 2458,
            BlueSatelliteReportsReset = 2459,

            // Boot Failure Codes
            InvalidParameter = 2460,
            SHAAlgoIntegrityError = 2461,
            HMACAlgoIntegrityError = 2462,
            AESAlgoIntegrityError = 2463,
            RSAAlgoIntegrityError = 2464,
            DRNGAlgoIntegrityError = 2465,
            RNGAlgoIntegrityError = 2466,
            MainAppIntegrityError = 2467,
            UserLoaderAlgoIntegrityError = 2468,
            FPGACineLinkDecryptionIntegrityError = 2469,
            FPGAConfigurationIntegrityError = 2470,
            TLSIntegrityError = 2471,
            DRNGAlgoDuplicateOutputError = 2472,
            RNGHardwareDuplicateOutputError = 2473,
            FPGATempOutOfRange = 2474,
            FPGAConfigurationError = 2475,
            RegulatorOutOfRange33v = 2476,
            SupplyOutOfRange25v = 2477,
            SupplyOutOfRange18v = 2478,
            SupplyOutOfRange12v = 2479,
            ServiceDoorTamper = 2480,
            ILSXSensor = 2481,
            ILSYSensor = 2482,
            ILSFocusSensor = 2483,
            ILSZoomSensor = 2484,
            LampLocXSensor = 2485,
            LampLocYSensor = 2486,
            LampLocZSensor = 2487,
            SecurityEnclosureArmedAlarm = 2488,

            LDKeyCertError = 2489,
            LDICPConnectionError = 2490,
            SOInstallError = 2491,
            LoginListInstallError = 2492,
            LoadReleasePkgError = 2493,
            InstallReleasePkgError = 2494,
            LDSelfTestError = 2495,
            LDSystemError = 2496,
            LDFPGALink1StatusNoSource = 2497,
            LDFPGALink1DecryptionNotActive = 2498,
            LDFPGALink1DecryptionActive = 2499,
            LDFPGALink1DecryptionError = 2500,
            LDFPGALink2StatusNoSource = 2501,
            LDFPGALink2DecryptionNotActive = 2502,
            LDFPGALink2DecryptionActive = 2503,
            LDFPGALink2DecryptionError = 2504,
            LDFPGALink3StatusNoSource = 2505,
            LDFPGALink3DecryptionNotActive = 2506,
            LDFPGALink3DecryptionActive = 2507,
            LDFPGALink3DecryptionError = 2508,
            LDFPGALink0StatusNoSource = 2509,
            LDFPGALink0DecryptionNotActive = 2510,
            LDFPGALink0DecryptionActive = 2511,
            LDFPGALink0DecryptionError = 2512,

            ICPKeyError = 2513,
            ICPSystemError = 2514,
            ICPSelfTestError = 2515,
            ICPRTCError = 2516,
            EnigmaRTCError = 2517,
            CardNotSeated = 2518,
            RouterConnectionFailure = 2519,
            LampLocFSensor = 2520,
            LVPS_AC_OK_Error = 2521,
            LVPS_DC_OK_Error = 2522,
            HardwareMismatch4K = 2523,
            HardwareMismatchICPSat = 2524,
            LampLocCrcFail = 2525,
            IlsCrcFail = 2526,
            EvbCrcFail = 2527,
            ComponentVersionMisMatch = 2528,
            FailureReadingRouterConfig = 2600,
            FailureWritingRouterConfig = 2601,
            BallastLocked = 2602,
            PibConnectionFailureOnStartUp = 2603,

            // Diagnostics
            DiagnosticError = 3000,
            SerialLoopbackDataMismatch = 3001,
            SerialLoopbackReadError = 3002,
            SerialLoopbackWriteFailed = 3003,
            SerialLoopbackUARTCleanup = 3004,
            ThreeDLoopbackSecondPassFail = 3005,
            ThreeDLoopbackBypassValueNotPresent = 3006,
            UnknownLoopbackID = 3007,

            // IMB Control
            IMBSecurityEnclosureArmedAlarm = 3008,            
            IMBKeyCertError = 3009,              
            IMBICPConnectionError = 3010,             
            IMBSOInstallError = 3011,                  
            IMBLoginListInstallError = 3012,            
            IMBLoadReleasePkgError = 3013, 
            IMBInstallReleasePkgError = 3014,     
            IMBSelfTestError = 3015,                    
            IMBSystemError = 3016,                 
            IMBRTCError = 3017,
            IMBMarriageAlarm = 3018,
            IMBLowBatteryAlarm = 3019,
            /// <summary>
            /// 3020 has no member between IMBLowBatteryAlarm and IMBPhysicalTamperAlarm, so
            /// IsDefined(3020) is false.
            /// </summary>
            IMBPhysicalTamperAlarm = 3021,
            IMBLogicalTamperAlarm = 3022,
            IMBBottomEnclosureOpenAlarm = 3023,
            IMBTopEnclosureOpenAlarm = 3024,
            IMBLogWarningAlarm = 3025,
            IMBLogErrorAlarm = 3026,
            IMBSecurityTamperAlarm = 3027,
            IMBServiceDoorTamper = 3028,
            IMBConnectionFailureAlarm = 3029,
            IMBServiceDoorArmed = 3030,
        
            // Version MisMatch
            EVBBootVersionMisMatch = 3100,
            EVBMainVersionMisMatch = 3101,
            IMCBLampBootVersionMisMatch = 3102,
            IMCBLampMainVersionMisMatch = 3103,
            ICPVersionMisMatch = 3104,
            LDCSPVersionMisMatch = 3105,
            LDProductionVersionMisMatch = 3106,
            PackageVersionMisMatch = 3107,
            PIBNiosBootLoaderVersionMisMatch = 3108,
            PIBNiosFPGAFactoryVersionMisMatch = 3109,
            PIBNiosFPGAVersionMisMatch = 3110,
            PIBNiosMainFactoryVersionMisMatch = 3111,
            PIBNiosMainVersionMisMatch = 3112,
            PIBCPLDVersionMisMatch = 3113,
            PIBLVDSVersionMisMatch = 3114,
            SysCfgVersionMisMatch = 3115,
            TPCSoftwareVersionMisMatch = 3116,
            UBootVersionMisMatch = 3117,
            LDLoginListVersionMisMatch = 3118,
            IMCBILSBootVersionMisMatch = 3119,
            IMCBILSMainVersionMisMatch = 3120,
            RouterKernelVersionMisMatch = 3121,
            InstallPkgTooOld = 3122,
            InstallPkgICPIncompatible = 3123,
            InstallPkgICPIncompatibleFlash = 3124,
            InstallPkgIncompatibleTPC = 3125,
            SecurityEnclosureBatteryEvent = 3126,
            InstallPkgIMCBIncompatible = 3127,
            InstallPkgTooOldfor4K = 3128,
            InterrogatorLDConnectionFailure = 3129,
            InstallPkgICPIncompatible_ICP1_5 = 3130,
            InstallPkgTooOld20orNewer = 3131,
            PIBVIVersionMisMatch = 3132,
            OptionCard3GicVersionMisMatch = 3133,
            OptionCardThicVersionMisMatch = 3134,
            InstallPkgTooOld30orNewer = 3135,
            InstallPkgTooOldForModel = 3136,
            InstallPkgTooOldForIMBType = 3137,
            InstallPkgTooOldForPib3G = 3138,
            
            // MB Generic Error
            ZenrolioMBGenericError = 4000,
            MyNewError = 8000,
            ChannelChangeError = 8001,

            // TI Error Codes
            ReceiveChecksumError = 10000,
            SentChecksumError = 10001,
            SystemBusy = 10002,
            UnknownTICommand = 10003,
            FunctionNotAvailable = 10004,
            SoftOverrun = 10005,
            InvalidPrivileges = 10006,
            MessageTimeout = 10007,
            ParityError = 10008,
            OverrunTIError = 10009,
            FramingError = 10010,
            UnknownTIError = 10011,
            TIOperationFailed = 10012,
            TIInvalidParameter = 10013,
            
            // Active File Error Codes
            SettingFileActiveFailed = 10014,
            SettingFileActiveScreenFailed = 10015,
            SettingFileActiveSourceFailed = 10016,
            SettingFileActiveMCGDFailed = 10017,
            SettingFileActiveTCGDFailed = 10018,
            SettingFileActiveLUTCLUTFailed = 10019,
            SettingFileActiveColorspaceFailed = 10020,
            SettingFileActiveGammaFailed = 10021,
            SettingFileActivePCFFailed = 10022,
            InvalidActiveFileName = 10023,
            InvalidActiveScreenFileName = 10024,
            InvalidActiveSourceFileName = 10025,
            InvalidActiveMCGDFileName = 10026,
            InvalidActiveTCGDFileName = 10027,
            InvalidActiveLUTCLUTFileName = 10028,
            InvalidActiveColorspaceFileName = 10029,
            InvalidActiveGammaFileName = 10030,
            InvalidActivePCFFileName = 10031,
            InvalidActiveFileData = 10032,
            InvalidActiveScreenFileData = 10033,
            InvalidActiveSourceFileData = 10034,
            InvalidActiveMCGDFileData = 10035,
            InvalidActiveTCGDFileData = 10036,
            InvalidActiveLUTCLUTFileData = 10037,
            InvalidActiveColorspaceFileData = 10038,
            InvalidActiveGammaFileData = 10039,
            InvalidActivePCFFileData = 10040,
            ActiveFileNotFound = 10041,
            ActiveScreenFileNotFound = 10042,
            ActiveSourceFileNotFound = 10043,
            ActivePCFFileNotFound = 10044,
            ActiveMCGDFileNotFound = 10045,
            ActiveTCGDFileNotFound = 10046,
            ActiveGammaFileNotFound = 10047,
            ActiveLUTCLUTFileNotFound = 10048,
            ActiveColorspaceFileNotFound = 10049,
            ReadOnlyFile = 10050,
            MetadataURINotFound = 10051,
            SubtitleURINotFound = 10052,
            EnigmaRTCFaliure = 10053,
            SettingFileActivePCTFailed = 10054,
            InvalidActivePCTFileData = 10055,
            ActivePCTFileNotFound = 10056,
            FileSystemFull = 10057,
            FileAlreadyExists = 10058,
            InvalidFileSize = 10059,
            InvalidArgument = 10060,
            ArgumentNull = 10061,
            PathTooLong = 10062,
            DirectoryNotFound = 10063,
            IOError = 10064,
            UnauthorizedAccess = 10065,
            ArgumentOutOfRange = 10066,
            FileNotFound = 10067,
            OperationNotSupported = 10068,
            ObjectDisposed = 10069,
            TIInvalidFileName = 10070,
            InvalidActivePCTFileName = 10071,
            InvalidActiveMCGD2FileName = 10072,
            InvalidActiveMCGD2FileData = 10073,
            SettingFileActiveMCGD2Failed = 10074,
            /// <summary>
            /// This member is the largest value, 10075, which is well inside the 32767 limit that
            /// the two-byte conversions impose.
            /// </summary>
            ActiveMCGD2FileNotFound = 10075
        }
        /// <summary>
        /// Returns the numeric code with no narrowing, e.g. TIInvalidParameter gives 10013.
        /// </summary>
        public static int ToInt(ErrorCode inErrorCode)
        {
            return (int)inErrorCode;
        }

        /// <summary>
        /// Packs a code into the two-byte form that ToErrorCode and IsDefined(byte[]) read back.
        /// </summary>
        public static byte[] ToByte(ErrorCode inErrorCode)
        {
            // The narrowing cast to short keeps the value only while it is at most 32767; a larger
            // member would wrap to a different, possibly negative, number in the two bytes.
            short thisErrorCode = (short)inErrorCode;
            // BitConverter writes in the machine's byte order, so on a little-endian machine 10000
            // (ReceiveChecksumError, 0x2710) becomes {0x10, 0x27}; the reading side must use the
            // same order.
            return (BitConverter.GetBytes(thisErrorCode));
        }

        /// <summary>
        /// Reads the first two bytes of the array as a signed 16-bit code and returns the matching
        /// member; the array needs at least two bytes, and any further bytes are ignored.
        /// </summary>
        public static ErrorCode ToErrorCode(byte[] inErrorCode)
        {
            // Kept as the result unless the decoded number is a defined member.
            ErrorCode retErrorCode = ErrorCode.UnknownError;

            // IsDefined(byte[]) decodes the same two bytes, so they are decoded once to validate
            // and again below to convert. Example on a little-endian machine: {0x06, 0x00} gives
            // 6, which has no member, so UnknownError is returned; {0x15, 0x00} gives 21,
            // FileErrorFileDoesNotExist.
            if (MessageTable.IsDefined(inErrorCode))
            {
                int tempErrorCode = BitConverter.ToInt16(inErrorCode, 0);
                retErrorCode = (ErrorCode)tempErrorCode;
            }

            return (retErrorCode);
        }

        /// <summary>
        /// Same conversion as the single-argument overload, but reads the two bytes starting at
        /// inPosition, so a code can be taken from inside a larger buffer; inPosition + 1 must
        /// still lie inside the array.
        /// </summary>
        public static ErrorCode ToErrorCode(byte[] inErrorCode, int inPosition)
        {
            ErrorCode retErrorCode = ErrorCode.UnknownError;
            // Decodes before validating, then checks the decoded int directly with IsDefined(int).
            int tempErrorCode = BitConverter.ToInt16(inErrorCode, inPosition);

            if (MessageTable.IsDefined(tempErrorCode))
            {
                retErrorCode = (ErrorCode)tempErrorCode;
            } // else return ErrorCode.UnknownError

            // Either a defined member or UnknownError; an undefined number is never cast through.
            return (retErrorCode);
        }

        /// <summary>
        /// Looks up the message text for a code in the given culture through the converter that
        /// TypeDescriptor finds for ErrorCode. The text comes back as stored, with any
        /// composite-format placeholders still in it; FormatedToString fills them. Only the four
        /// exception types caught below are turned into a fallback message, and any other exception
        /// propagates to the caller.
        /// </summary>
        public static string ToString(ErrorCode inErrorCode, CultureInfo inCulture)
        {
            string retMessage = null;

            try
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(ErrorCode));
                // The type-descriptor context is null; inCulture is what selects the localized
                // text.
                retMessage = converter.ConvertToString(null, inCulture, inErrorCode);
            }
            catch (System.NotSupportedException notSupportedExc)
            {
                StringBuilder tempBuilder = new StringBuilder();
                // Falls back to the Alarm_UnknownError resource read directly from
                // Properties.Resources, with the numeric code as argument {0} and the full
                // exception text as {1}; the three catch blocks below build the same string from
                // their own exception.
                tempBuilder.AppendFormat(BrimstoneCore.Properties.Resources.Alarm_UnknownError, (int)inErrorCode, notSupportedExc.ToString());
                retMessage = tempBuilder.ToString();
            }
            catch (System.ArgumentNullException argumentExc)
            {
                StringBuilder tempBuilder = new StringBuilder();
                tempBuilder.AppendFormat(BrimstoneCore.Properties.Resources.Alarm_UnknownError, (int)inErrorCode, argumentExc.ToString());
                retMessage = tempBuilder.ToString();
            }
            catch (System.InvalidOperationException invOperationExc)
            {
                StringBuilder tempBuilder = new StringBuilder();
                tempBuilder.AppendFormat(BrimstoneCore.Properties.Resources.Alarm_UnknownError, (int)inErrorCode, invOperationExc.ToString());
                retMessage = tempBuilder.ToString();
            }
            catch (System.Resources.MissingManifestResourceException manifestExc)
            {
                StringBuilder tempBuilder = new StringBuilder();
                tempBuilder.AppendFormat(BrimstoneCore.Properties.Resources.Alarm_UnknownError, (int)inErrorCode, manifestExc.ToString());
                retMessage = tempBuilder.ToString();
            }

            return (retMessage);
        }

        /// <summary>
        /// Produces finished message text by using ToString's result for inCulture as a composite
        /// format string filled from args. AppendFormat without a format provider formats the
        /// arguments with the current thread culture, not inCulture, and the CA1305 suppression on
        /// this method covers that call.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Text.StringBuilder.AppendFormat(System.String,System.Object[])")]
        private static string FormatedToString(ErrorCode inErrorCode, CultureInfo inCulture, params object[] args)
        {
            StringBuilder builder = new StringBuilder();

            try
            {
                // Throws FormatException when the text refers to an argument index that args does
                // not supply, e.g. a message containing {0} called with no arguments.
                builder.AppendFormat(ToString(inErrorCode, inCulture), args);
            }
            catch (System.FormatException)
            {
                // On retry, ten empty strings are appended to the arguments, so placeholders up to
                // index args.Length + 9 resolve to empty text. Example: the text "User {0} exists
                // ({1})" with args {"bob"} fails above, then succeeds with 11 arguments and gives
                // "User bob exists ()". A higher index or malformed braces make the second
                // AppendFormat throw FormatException out of this method.
                int size = args.Length + 10;

                object[] tempArgs = new object[size];

                for (int i = 0; i < size; i++)
                {
                    if (i < args.Length)
                    {
                        tempArgs[i] = args[i];
                    }
                    else
                    {
                        tempArgs[i] = string.Empty;
                    }
                }

                // A fresh builder drops any text the failed AppendFormat had appended before
                // throwing, and ToString is called again to get the format text.
                builder = new StringBuilder();
                builder.AppendFormat(ToString(inErrorCode, inCulture), tempArgs);
            }

            return (builder.ToString());
        }

        /// <summary>
        /// True only when inError equals a named member's value; gaps such as 6 to 8, 11 or 3020
        /// give false, and so does any negative number.
        /// </summary>
        public static bool IsDefined(int inError)
        {
            return Enum.IsDefined(typeof(ErrorCode), (ErrorCode)inError);
        }

        /// <summary>
        /// Validates the two-byte form by reading the first two bytes as a signed Int16 in machine
        /// byte order, so {0xFF, 0xFF} is -1 and gives false.
        /// </summary>
        public static bool IsDefined(byte[] inError)
        {
            return Enum.IsDefined(typeof(ErrorCode), (ErrorCode)BitConverter.ToInt16(inError, 0));
        }

        /// <summary>
        /// Formats the UnknownError text in inCulture with genericErrorMessage as argument {0}.
        /// </summary>
        public static string ErrorCodeUnknownErrorToString(string genericErrorMessage, CultureInfo inCulture)
        {
            return FormatedToString(ErrorCode.UnknownError, inCulture, genericErrorMessage);
        }

        /// <summary>
        /// Passes no arguments, so any placeholder in the InsufficientPermission text is filled
        /// with an empty string by FormatedToString's retry.
        /// </summary>
        public static string ErrorCodeInsufficientPermissionToString(CultureInfo inCulture)
        {
            return FormatedToString(ErrorCode.InsufficientPermission, inCulture);
        }

        /// <summary>
        /// Formats the InvalidUsername text with userName as argument {0}.
        /// </summary>
        public static string ErrorCodeInvalidUserNameToString(string userName, CultureInfo inCulture)
        {
            return FormatedToString(ErrorCode.InvalidUsername, inCulture, userName);
        }

        /// <summary>
        /// Formats the DuplicateUsername text with userName as argument {0}.
        /// </summary>
        public static string ErrorCodeDuplicateUserNameToString(string userName, CultureInfo inCulture)
        {
            return FormatedToString(ErrorCode.DuplicateUsername, inCulture, userName);
        }

        /// <summary>
        /// Takes no password argument and passes an empty string as {0}, so any {0} in the
        /// InvalidPassword text renders as nothing.
        /// </summary>
        public static string ErrorCodeInvalidPasswordToString(CultureInfo inCulture)
        {
            return FormatedToString(ErrorCode.InvalidPassword, inCulture, string.Empty);
        }

        /// <summary>
        /// Formats the SecurityError text in cultureInfo with errorMessage as argument {0}.
        /// </summary>
        public static string ErrorCodeSecurityErrorToString(string errorMessage, CultureInfo cultureInfo)
        {
            return MessageTable.FormatedToString(ErrorCode.SecurityError, cultureInfo, errorMessage);
        }

        /// <summary>
        /// Formats the alarm text in the current UI culture with an empty string as {0}; a message
        /// using only {0} formats on the first attempt, while {1} or higher goes through the retry.
        /// </summary>
        public static string AlarmToString(ErrorCode inAlarmID)
        {
            return FormatedToString(inAlarmID, CultureInfo.CurrentUICulture, string.Empty);
        }

        /// <summary>
        /// Formats in the current UI culture with no arguments, so every placeholder is filled with
        /// an empty string by FormatedToString's retry; for text using {0}, the result matches the
        /// single-argument overload.
        /// </summary>
        public static string AlarmToString(ErrorCode inAlarmID, AlarmEncoder.AlarmState inAlarmState)
        {
            return FormatedToString(inAlarmID, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Same formatting as the overload above, but selects the invariant-culture text, so the
        /// result does not depend on the current UI culture.
        /// </summary>
        public static string AlarmToInvariantString(ErrorCode inAlarmID, AlarmEncoder.AlarmState inAlarmState)
        {
            return FormatedToString(inAlarmID, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Casts the sensor number directly to ErrorCode, so 50 yields the RedDMDTemperature text
        /// and 80 the MainInlet2Fan text. There is no IsDefined check, and the text goes through
        /// ToString only, so any placeholders come back unfilled.
        /// </summary>
        public static string EnvironmentalSensorNumberToString(int inSensorNumber)
        {
            return ToString((ErrorCode)inSensorNumber, CultureInfo.CurrentUICulture);
        }
    }
}

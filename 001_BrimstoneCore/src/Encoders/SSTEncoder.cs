/*
 * Encodes and decodes status items carried in KLV messages. Each item is stored as a property
 * keyed by its SSTItems id, and its bytes are the ASCII value text followed by three trailer bytes
 * for group, id and state. UpdateItem and BuildUpdateMsg write items through SSTItem.ToBytes, and
 * GetItem reads them back through SSTItem.FromBytes, so both directions share the encoding field
 * and the trailer layout. Static lists sort ids into groups and cross-group subsets; the static
 * constructor, which runs after those field initializers, builds the upgrade-component map and the
 * sorted UI and SNMP lists. Alarm messages are written and read with one shared set of private
 * attribute keys.
 */
namespace BrimstoneCore.Encoders {
    #region Using directives

    using BrimstoneCore.ErrorCodes;
    using static BrimstoneCore.ErrorCodes.MessageTable;
    using BrimstoneCore.Messaging;
    using Common.ComponentModel;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Text;
    using Common;
    using System.Globalization;
    using System.Reflection;

    #endregion



    /// <summary>
    /// Message, property and command handling come from BaseEncoder. Every instance stamps the
    /// shared object key in its constructor, and the static builders below return fresh instances
    /// already set to the Update or Get command.
    /// </summary>
    public class SSTEncoder : BaseEncoder {
        #region Inner Classes

        /// <summary>
        /// Item ids are one byte each because ToBytes writes the id as a single trailer byte, so
        /// every value must stay within 0x00–0xFF and remain unique; changing a value changes what
        /// already-built messages decode to. The TypeConverter attribute is what
        /// TypeDescriptor.GetConverter returns in GetResourceString when turning a member into
        /// display text. Numeric order also matters: the three comparison methods fall back to
        /// value order, so values decide display order within a group.
        /// </summary>
        [TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        [EnumResourcePrefix("SST_", "BrimstoneCore.Properties.Resources", "BrimstoneCore.dll")]
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum SSTItems : byte {
            #region CONF

            /// <summary>
            /// CONF ids run 0x00–0x13 and CONFItems lists all twenty in value order. Zero is also
            /// the enum default, so an SSTItem whose bytes fail to parse in FromBytes reports
            /// CONF_ProjectorModel.
            /// </summary>
            CONF_ProjectorModel         = 0x00,
            CONF_ProjectorSerial        = 0x01,
            CONF_DateOfManufacture      = 0x02,
            CONF_ProjectorSubType       = 0x03,
            CONF_ProjectorSubTypeID     = 0x04,
            CONF_NativeResolution       = 0x05, // Native Resolution
            CONF_BallastID              = 0x06,
            CONF_IPAddress              = 0x07,
            CONF_SubnetMask             = 0x08,
            CONF_Gateway                = 0x09,
            CONF_MACAddress             = 0x0A,
            CONF_DMDType                = 0x0B,
            CONF_ICPBoardType           = 0x0C,
            CONF_RedSatBoardType        = 0x0D,
            CONF_GreenSatBoardType      = 0x0E,
            CONF_BlueSatBoardType       = 0x0F,
            CONF_TPCModelID             = 0x10,
            CONF_IMBDeviceName          = 0x11,
            CONF_IMB4KMode              = 0x12,
            CONF_NTPStatus              = 0x13,

            #endregion

            #region SYST

            /// <summary>
            /// SYST ids run 0x14–0x27; together with the two SYST_EXTRA power-good ids they make up
            /// the twenty-two entries of SYSTItems.
            /// </summary>
            SYST_HoursOnProjector       = 0x14,
            SYST_ICPState               = 0x15,
            SYST_LDState                = 0x16,
            SYST_LampHours              = 0x17,
            SYST_BallastState           = 0x18,
            SYST_ICP_33VRail            = 0x19,
            SYST_ICP_25VRail            = 0x1A,
            SYST_ICP_18VRail            = 0x1B,
            SYST_ICP_12VRail            = 0x1C,
            SYST_AvailableDiskSpace     = 0x1D,
            SYST_DiskSpaceUsed          = 0x1E,
            SYST_AvailableMemory        = 0x1F,
            SYST_PowerGoodVID           = 0x20,
            SYST_PowerGood1v22v5        = 0x21,
            SYST_PowerGood1v83v3        = 0x22,
            SYST_PowerGood24VEXT        = 0x23,
            SYST_PowerGood24VSTBY       = 0x24,
            SYST_ICPFreeDiskspace       = 0x25,
            SYST_ICPTotalDiskspace      = 0x26,
            SYST_IMBState               = 0x27,
            #endregion

            #region SIGN

            /// <summary>
            /// SIGN ids run 0x28–0x2E and SIGNItems lists all seven; the four LD link states also
            /// appear in EnigmaItems and PowerItems.
            /// </summary>
            SIGN_InputPort              = 0x28,
            SIGN_InputFrequency         = 0x29,
            SIGN_DataFormat             = 0x2A,
            SIGN_LDLink0State           = 0x2B,
            SIGN_LDLink1State           = 0x2C,
            SIGN_LDLink2State           = 0x2D,
            SIGN_LDLink3State           = 0x2E,

            #endregion

            #region LAMP

            /// <summary>
            /// LAMP ids run 0x2F–0x39; LAMPItems also takes LAMP_LampHalfLifeWarning from the
            /// SYST_EXTRA region, so membership in a group list follows the list, not the value
            /// range.
            /// </summary>
            LAMP_LampID                 = 0x2F,
            LAMP_LampSerialNumber       = 0x30,
            LAMP_LampPower              = 0x31,
            LAMP_LampCurrent            = 0x32,
            LAMP_LampVoltage            = 0x33,
            LAMP_Luminance              = 0x34,
            LAMP_LampIntensity          = 0x35,
            LAMP_LampExpiredStatus      = 0x36,
            LAMP_LightIntensityWarning  = 0x37,
            LAMP_TotalHoursonInstalledLamp = 0x38,
            LAMP_LampState              = 0x39,

            #endregion

            #region INTE

            /// <summary>
            /// INTE ids run 0x3A–0x3E. INTEItems holds four of them plus
            /// INTE_LampDoorThermalOrFireAlarminterlock, while PowerItems holds all six INTE ids,
            /// so a new interlock must be added to each list that should carry it.
            /// </summary>
            INTE_FireAlarminterlock     = 0x3A,
            INTE_Lampdoorinterlock      = 0x3B,
            INTE_Extractorfaninterlock  = 0x3C,
            INTE_ACBlowerinterlock      = 0x3D,
            INTE_LampdoorThermalinterlock =0x3E,

            #endregion

            #region SECU

            /// <summary>
            /// SECU ids run 0x3F–0x55 and SECUItems lists all twenty-three in value order. The
            /// first fourteen, up to 0x4C, form the SECU part of EnigmaItems, and the last nine,
            /// from 0x4D, are all in IMBItems.
            /// </summary>
            SECU_Securityenclosurearmed = 0x3F,
            SECU_Securityenclosuretamper= 0x40,
            SECU_Securityenclosurebatterylow    = 0x41,
            SECU_BottomEnclosureOpen    = 0x42,
            SECU_TopEnclosureOpen       = 0x43,
            SECU_LogError               = 0x44,
            SECU_LogWarning             = 0x45,
            SECU_LogicalMarriageTamper  = 0x46,
            SECU_PhysicalMarriageTamper = 0x47,
            SECU_LowBattery             = 0x48,
            SECU_MarriageActive         = 0x49,
            SECU_ProjectorSecurityLidTamper = 0x4A,
            SECU_ThecertificatesontheLDhavebeenzeroized    = 0x4B,
            SECU_ICP_LDCommunicationError   = 0x4C,
            SECU_IMBSecurityEnclosureArmed  = 0x4D,
            SECU_IMBSecurityTamper          = 0x4E,
            SECU_IMBBatteryLow              = 0x4F,
            SECU_IMBPhysicalMarriageTamper  = 0x50,
            SECU_IMBLogicalMarriageTamper   = 0x51,
            SECU_IMBMarriageActive          = 0x52,
            SECU_IMBServiceDoorArmed        = 0x53,
            SECU_IMBServiceDoorTamper       = 0x54,
            SECU_IMB_ICPCommunicationError  = 0x55,
            #endregion

            #region VERS

            /// <summary>
            /// VERS ids run 0x56–0x8B, fifty-four in all. VERSItems lists every one except
            /// VERS_ICPPre_Install, which only SnmpVersionItems and ComponentToItemMap use.
            /// </summary>
            VERS_PackageVersion     = 0x56,
            VERS_TPCSoftware        = 0x57,
            VERS_TPCOS              = 0x58,
            VERS_EVBMain            = 0x59,
            VERS_EVBBoot            = 0x5A,
            VERS_EVBHardware        = 0x5B,
            VERS_IMCBILSMain        = 0x5C,
            VERS_IMCBILSBoot        = 0x5D,
            VERS_IMCBILSHardware    = 0x5E,
            VERS_IMCBLampBoot       = 0x5F,
            VERS_IMCBLampMain       = 0x60,
            VERS_IMCBLampHardware   = 0x61,
            VERS_PIBLVDSFPGA        = 0x62,
            VERS_PIBFPGAFactory     = 0x63,
            VERS_PIBMainProduction  = 0x64,
            VERS_PIBMainFactory     = 0x65,
            VERS_PIBBootloader      = 0x66,
            VERS_PIBCPLD            = 0x67,
            VERS_PIBFPGAActive      = 0x68,
            VERS_RouterBootloader   = 0x69,
            VERS_RouterKernel       = 0x6A,
            VERS_RouterSysfs        = 0x6B,
            VERS_LDSecurityList     = 0x6C,
            VERS_LDSoftware         = 0x6D,
            VERS_LDLoginList        = 0x6E,
            VERS_ICPPre_Install     = 0x6F,
            VERS_ICPSoftware        = 0x70,
            VERS_ICPOS              = 0x71,
            VERS_ICPKernel          = 0x72,
            VERS_ICPRAMDisk         = 0x73,
            VERS_ICPSoftwareBoot    = 0x74,
            VERS_ICPFirmwareBoot    = 0x75,
            VERS_ICPSoftwareMain    = 0x76,
            VERS_ICPFirmwareMain    = 0x77,
            VERS_ICPFirmwareFPGAConfig = 0x78,
            VERS_ICPSecureProcessor    = 0x79,
            VERS_FormatterSoftwareBoot = 0x7A,
            VERS_FormatterFirmwareBoot = 0x7B,
            VERS_FormatterSoftwareMain = 0x7C,
            VERS_FormatterFirmwareMain = 0x7D,
            VERS_FormatterSatellite    = 0x7E,
            VERS_FormatterFPGAConfig   = 0x7F,
            VERS_FormatterSequenceData = 0x80,
            VERS_FormatterDMDData      = 0x81,
            VERS_PIBModID_Rev_Level    = 0x82,
            VERS_BackplaneModID_Rev_Level = 0x83,
            VERS_FaceplateModID_Rev_Level = 0x84,
            VERS_IMBMain            = 0x85,
            VERS_SFBRedRevisions    = 0x86,
            VERS_SFBBlueRevisions   = 0x87,
            VERS_SFBGreenRevisions  = 0x88,
            VERS_PIBVIFPGA          = 0x89,
            VERS_OptionCardHw       = 0x8A,
            VERS_OptionCard3GIC     = 0x8B,


            #endregion

            #region TEMP

            /// <summary>
            /// TEMP ids run 0x8C–0xA4 plus TEMP_InternalTempBoard. TEMPItems leaves out the six SFB
            /// temperatures and the internal board, which TEMP4230Items adds.
            /// </summary>
            TEMP_Local              = 0x8C,
            TEMP_RedDMD             = 0x8D,
            TEMP_GreenDMD           = 0x8E,
            TEMP_BlueDMD            = 0x8F,
            TEMP_Prism              = 0x90,
            TEMP_Integrator         = 0x91,
            TEMP_FilteredAirIntake  = 0x92,
            TEMP_LampExhaust        = 0x93,
            TEMP_CardCageExhaust    = 0x94,
            TEMP_EVBBoardTemperature = 0x95,
            TEMP_BallastTemperature = 0x96,
            TEMP_LampLOCBoardTemperature = 0x97,
            TEMP_PIBTemperature     = 0x98,
            TEMP_BackplaneTemperature = 0x99,
            TEMP_FMTFPGATemperature = 0x9A,
            TEMP_ICPFPGATemperature = 0x9B,
            TEMP_ICPBoardMAX6656    = 0x9C,
            TEMP_ILSBoardTemperature= 0x9D,
            TEMP_SFBRedBoardTemperature  = 0x9E,
            TEMP_SFBRedFpgaTemperature   = 0x9F,
            TEMP_SFBBlueBoardTemperature = 0xA0,
            TEMP_SFBBlueFpgaTemperature  = 0xA1,
            TEMP_SFBGreenBoardTemperature= 0xA2,
            TEMP_SFBGreenFpgaTemperature = 0xA3,
            TEMP_OptionCardTemperature  = 0xA4,
            /// <summary>
            /// Numerically this id falls between SYST_PowerGood12V and
            /// INTE_LampDoorThermalOrFireAlarminterlock, away from the other TEMP ids; of the lists
            /// here only TEMP4230Items contains it.
            /// </summary>
            TEMP_InternalTempBoard      = 0xEF,

            #endregion

            #region COOL

            COOL_CardCageExhaustOperatorside        = 0xA5,
            COOL_CardCageExhaustNon_Operatorside    = 0xA6,
            COOL_RadiatorFan                        = 0xA7,
            COOL_LADFan                             = 0xA8,
            COOL_IntakeFanpacktopleft               = 0xA9,
            COOL_IntakeFanpacktopright              = 0xAA,
            COOL_IntakeFanpackbottomleft            = 0xAB,
            COOL_IntakeFanpackbottomright           = 0xAC,
            COOL_CardCageFanpacktopright            = 0xAD,
            COOL_CardCageFanpackbottomright         = 0xAE,
            COOL_CardCageFanpacktopLeft             = 0xAF,
            COOL_CardCageFanpackbottomLeft          = 0xB0,
            COOL_CoolingPump                        = 0xB1,
            COOL_BallastFan                         = 0xB2,
            COOL_LightEngineFan                     = 0xB3,
            COOL_DCBlowerCathode                    = 0xB4,
            COOL_DCBlowerAnode                      = 0xB5,
            COOL_LampAnodeBlower                    = 0xB6,
            COOL_LampCathodeBlower                  = 0xB7,
            COOL_LEBottomFan                        = 0xB8,
            COOL_LETopBlower                        = 0xB9,

            #endregion

            #region PERF
            
            /// <summary>
            /// PERI ids run 0xBA–0xC8 and PERIItems lists all fifteen in value order; IMCBILSItems
            /// reuses the twelve ILS ones and AuxiliaryLensItems the first two.
            /// </summary>
            PERI_AuxiliaryLensInstallStatus = 0xBA,
            PERI_AuxiliaryLensType          = 0xBB,
            PERI_ILSInstallStatus           = 0xBC,
            PERI_ILSMainCode_CRC            = 0xBD,
            PERI_ILSTemperature             = 0xBE,
            PERI_ILSBoardID                 = 0xBF,
            PERI_ILSBootVersion             = 0xC0,
            PERI_ILSSoftwareVersion         = 0xC1,
            PERI_ILSHardwareVersion         = 0xC2,
            PERI_ILSXSensorStatus           = 0xC3,
            PERI_ILSYSensorStatus           = 0xC4,
            PERI_ILSFocusSensorStatus       = 0xC5,
            PERI_ILSZoomSensorStatus        = 0xC6,
            PERI_ILSState                   = 0xC7,
            PERI_PrimaryLensType            = 0xC8,

            #endregion

            #region HLTH

            /// <summary>
            /// HLTH ids run 0xC9–0xDE and HLTHItems lists all twenty-two in value order; only the C
            /// and D SMPTE counters are also in PowerItems.
            /// </summary>
            HLTH_292_ATotalSMPTEErrorCount      = 0xC9,
            HLTH_292_ARecentSMPTEErrorCount     = 0xCA,
            HLTH_292_BTotalSMPTEErrorCount      = 0xCB,
            HLTH_292_BRecentSMPTEErrorCount     = 0xCC,

            HLTH_CPLDSelfTest                   = 0xCD,
            HLTH_PIBoardSeatedProperly          = 0xCE,
            HLTH_RAMSelfTest                    = 0xCF,
            HLTH_FlashSelfTest                  = 0xD0,
            HLTH_LVDSSelfTest                   = 0xD1,
            HLTH_LampLOCMainCode_CRC            = 0xD2,
            HLTH_LampLOCState                   = 0xD3,
            HLTH_LampLOCXSensor                 = 0xD4,
            HLTH_LampLOCYSensor                 = 0xD5,
            HLTH_LampLOCZSensor                 = 0xD6,
            HLTH_EVBMainCode_CRC                = 0xD7,
            HLTH_EVBState                       = 0xD8,
            HLTH_LVPSACOK                       = 0xD9,
            HLTH_LVPSDCOK                       = 0xDA,
            HLTH_292_CTotalSMPTEErrorCount      = 0xDB,
            HLTH_292_CRecentSMPTEErrorCount     = 0xDC,
            HLTH_292_DTotalSMPTEErrorCount      = 0xDD,
            HLTH_292_DRecentSMPTEErrorCount     = 0xDE,

            #endregion

            #region SERI

            /// <summary>
            /// SERI ids run 0xDF–0xEC and SERIItems lists all fourteen in value order.
            /// </summary>
            SERI_IMBSerial                      = 0xDF,
            SERI_LD                             = 0xE0,
            SERI_TIICPBoardSerialNumber         = 0xE1,
            SERI_Projectorserialnumber          = 0xE2,
            SERI_BackplaneBoardSerialNumber     = 0xE3,
            SERI_PIBBoardSerialNumber           = 0xE4,
            SERI_EVBBoardserialnumber           = 0xE5,
            SERI_LampLOCBoardserialnumber       = 0xE6,
            SERI_ILSBoardserialnumber           = 0xE7,
            SERI_PrimaryLensserialnumber        = 0xE8,
            SERI_AuxiliaryLensserialnumber      = 0xE9,
            SERI_LampSerialNumber               = 0xEA,
            SERI_BallastSerialNumber            = 0xEB,
            SERI_OptionCardSerialNumber         = 0xEC,

            #endregion

            #region SYST_EXTRA
            /// <summary>
            /// These two belong to SYSTItems and Pib3GItems despite their high values, so in
            /// UISystemItems they sort after every other SYST id.
            /// </summary>
            SYST_PowerGoodVREG5                 = 0xED,
            SYST_PowerGood12V                   = 0xEE,
            /// <summary>
            /// Listed in INTEItems and PowerItems; its value places it after TEMP_InternalTempBoard
            /// rather than beside the other INTE ids.
            /// </summary>
            INTE_LampDoorThermalOrFireAlarminterlock  = 0xF0,
            /// <summary>
            /// Listed in LAMPItems between LAMP_LampExpiredStatus and
            /// LAMP_TotalHoursonInstalledLamp; the list order, not the value, puts it there.
            /// </summary>
            LAMP_LampHalfLifeWarning                = 0xF1,
            #endregion
        }

        /// <summary>
        /// The group is written as the first of the three trailer bytes in ToBytes, BracketedValue
        /// tests it for VERS, and RequestSST uses a group as the property key of a Get request.
        /// Values run from 0 to 13 with no gaps.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum SSTGroup : byte {
            /// <summary>
            /// Zero is the default group, which FromBytes leaves in place when the bytes cannot be
            /// parsed.
            /// </summary>
            ALL  = 0,
            ALRM = 1,
            CONF = 2,
            SYST = 3,
            SIGN = 4,
            LAMP = 5,
            INTE = 6,
            SECU = 7,
            VERS = 8,
            TEMP = 9,
            COOL = 10,
            PERI = 11,
            HLTH = 12,
            SERI = 13
        }

        /// <summary>
        /// Private keys for the four fields of an alarm message. CreateAlarmMsg writes all four and
        /// SSTAlarmItem reads them back, so both sides must use these same members; the implicit
        /// values are 0 to 3 in declaration order.
        /// </summary>
        private enum SSTAlarmAttribute : int {
            id = 0,
            date,
            state,
            formatedDate
        }

        /// <summary>
        /// REMOVE is given 0x2710 explicitly, so ALARMUpdate and ALARMRemove take 0x2711 and 0x2712
        /// by implicit increment. CreateRemoveMessage uses REMOVE as the key under which the
        /// wrapped message is stored.
        /// </summary>
        public enum SSTAction {
            REMOVE = 0x2710,
            ALARMUpdate,
            ALARMRemove
        }

        /// <summary>
        /// Read-only view over an alarm message built by CreateAlarmMsg. No property caches its
        /// result; each reads one attribute from the wrapped message on every access.
        /// </summary>
        public class SSTAlarmItem {
            #region Fields
            /// <summary>
            /// BrimstoneCore.Messaging message
            /// </summary>
            private KlvMessage msg;
            #endregion

            #region Properties
            /// <summary>
            /// Gets the error ID.
            /// </summary>
            /// <value>The id.</value>
            public ErrorCode ID {
                // The id is stored as an Int32 and cast back to ErrorCode, matching the (int)ID
                // cast in CreateAlarmMsg.
                get { return (ErrorCode)msg.GetInt32(SSTAlarmAttribute.id); }
            }

            /// <summary>
            /// Gets the current state of the alarm.
            /// </summary>
            /// <value>The state.</value>
            public AlarmEncoder.AlarmState State {
                // State travels as one byte through the (byte) cast in CreateAlarmMsg, so only
                // AlarmState values from 0 to 255 come back unchanged.
                get { return (AlarmEncoder.AlarmState)msg.GetByte(SSTAlarmAttribute.state); }
            }

            /// <summary>
            /// Gets the time when this alarm was generated or last updated
            /// </summary>
            /// <value>The date.</value>
            public string Date {
                // Formats the stored DateTime with the parameterless ToString, which uses the
                // current thread culture; FormattedDate instead returns the text the sender
                // supplied.
                get { return msg.GetDateTime(SSTAlarmAttribute.date).ToString(); }
            }

            /// <summary>
            /// Gets the formatted date.
            /// </summary>
            /// <value>The date.</value>
            public string FormattedDate {
                get {
                     // Returns the caller-supplied string from CreateAlarmMsg as stored; nothing
                     // here derives it from the date attribute, so the two can differ.
                     return msg.GetString(SSTAlarmAttribute.formatedDate);
                }
            }
            #endregion

            /// <summary>
            /// Initializes a new instance of the <see cref="SSTAlarmItem"/> class.
            /// </summary>
            /// <param name="msg">The MSG.</param>
            public SSTAlarmItem(KlvMessage msg) {
                // Only the reference is kept; nothing is read or checked at construction, each
                // property reads its attribute when accessed.
                this.msg = msg;
            }

        }

        /// <summary>
        /// One status entry: group, id, ASCII text value and state. ToBytes and FromBytes define
        /// its wire form as the value bytes followed by group, id and state bytes, the layout that
        /// UpdateItem stores and GetItem parses.
        /// </summary>
        public class SSTItem {
            #region Properties
            /// <summary>
            /// Resolves the display name of Name for the given culture through GetResourceString,
            /// which returns String.Empty if lookup or conversion throws.
            /// </summary>
            public String GetStringName(CultureInfo info) {
                return GetResourceString(Name, info);
            }
            /// <summary>
            /// Gets or sets the item's group
            /// </summary>
            /// <value>The group.</value>
            public SSTGroup Group { get; set; }

            /// <summary>
            /// Gets or sets the item's identifier
            /// </summary>
            /// <value>The id.</value>
            public SSTItems Name { get; set; }

            /// <summary>
            /// Gets or sets the value.
            /// </summary>
            /// <value>The value.</value>
            public string Value { get; set; }

            /// <summary>
            /// Gets the value and if its appropriate a bracketed value.
            /// Software Version and firmware versions get bracketed.
            /// </summary>
            /// <value>The bracketed value.</value>
            public string BracketedValue {
                // Only items whose Group is VERS and whose Name is not in VERSHardwareItems go
                // through ConvertToBracketedVersion; everything else, hardware versions included,
                // comes back as the raw Value. The test reads the Group field, so a VERS_ id
                // stored under another group is returned unchanged.
                get {
                    if (Group == SSTGroup.VERS &&
                        (!VERSHardwareItems.Contains(Name))) {
                        return Common.Helpers.ConvertToBracketedVersion(Value);
                    }
                    return Value;
                }
            }


            /// <summary>
            /// Gets or sets the state.
            /// </summary>
            /// <value>The state.</value>
            public SSTState State { get; set; }
            #endregion

            #region Constructors
            /// <summary>
            /// Initializes a new instance of the <see cref="SSTItem"/> class.
            /// </summary>
            private SSTItem() {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="SSTItem"/> class.
            /// </summary>
            /// <param name="group">The group.</param>
            /// <param name="item">The item.</param> 
            /// <param name="value">The value.</param>
            /// <param name="state">The state.</param>
            public SSTItem(SSTGroup group, SSTItems item, string value, SSTState state) {
                // Stores all four fields as given; nothing checks that the group matches the id's
                // prefix, so callers must pass a matching pair for BracketedValue and group
                // filtering to behave.
                Name = item;
                Value = value;
                State = state;
                Group = group;
            }
            #endregion

            #region Methods
            /// <summary>
            /// Updates the item.
            /// </summary>
            /// <param name="value">The value.</param>
            /// <param name="state">The state.</param>
            /// <returns></returns>
            public void UpdateItem(string value, SSTState state) {
                // Changes only this object; stored message bytes stay as they were until ToBytes
                // output is written again, which the encoder's UpdateItem does by building a fresh
                // SSTItem.
                Value = value;
                State = state;
            }

            /// <summary>
            /// Return the object serialized into a byte array
            /// </summary>
            /// <returns></returns>
            public byte[] ToBytes() {
                // Value must be non-null because its length is read first. With ASCII each
                // character becomes one byte, so the text fills the first Value.Length bytes and
                // three trailer bytes follow. Example: Value "1.2", group VERS (8), id
                // VERS_ICPSoftware (0x70) and state OK (1) give six bytes: '1', '.', '2', 8, 0x70,
                // 1.
                int valueLength = Value.Length;
                byte[] array = new byte[valueLength + 3];
                Array.Copy(encoding.GetBytes(Value), array, valueLength);
                array[valueLength] = (byte)Group;
                array[valueLength + 1] = (byte)Name;
                array[valueLength + 2] = (byte)State;
                return array;
            }


            /// <summary>
            /// Creates a copy of the SSTItem and then 
            /// Deserializes this object instance during KLV decoding
            /// </summary>
            /// <param name="data">The data.</param>
            /// <returns></returns>
            public static SSTItem FromBytes(byte[] data) {
                // Parses from the end: the last byte is state, the one before it the id, the third
                // from last the group, and everything earlier the ASCII value. Tracing the six
                // bytes from ToBytes: length 6 gives the value from bytes 0–2, state 1, id 0x70,
                // group 8. Null input or fewer than three bytes throws inside the GetString line
                // before any field is set; the catch swallows it and the item keeps its defaults:
                // null value, group ALL, id CONF_ProjectorModel, state Unknown.
                SSTItem sstItem = new SSTItem();
                try {
                    sstItem.Value = encoding.GetString(data, 0, data.Length - 3);
                    sstItem.State = (SSTState)data[data.Length - 1];
                    sstItem.Name = (SSTItems)data[data.Length - 2];
                    sstItem.Group = (SSTGroup)data[data.Length - 3];
                }
                catch (Exception) {
                }
                return sstItem;
            }

            #endregion
        }

        /// <summary>
        /// Written as the last trailer byte by ToBytes; Unknown is zero and is therefore what a
        /// failed FromBytes leaves.
        /// </summary>
        public enum SSTState : byte {
            Unknown = 0x00,
            OK = 0x01,
            Warning = 0x02,
            Critical = 0x03,
            SensorFail = 0x04
        }


        #endregion


        #region Fields

        /// <summary>
        /// Equals the number of SSTGroup members after ALL, ALRM (1) through SERI (13), which is
        /// also the highest group value.
        /// </summary>
        public const int numSSTGroups = 13;

        /// <summary>
        /// Shared by ToBytes and FromBytes through the nested class; both directions must use the
        /// same encoding for the value text to round-trip. ASCII maps characters outside 0–127 to
        /// '?', so such text does not come back as written.
        /// </summary>
        private static Encoding encoding = Encoding.ASCII;

        /// <summary>
        /// Cross-group subset of ids from CONF, SERI, SYST, TEMP and VERS; unlike most lists here
        /// it is a bare array rather than a ReadOnlyCollection.
        /// </summary>
        public static readonly SSTItems[] ICPItems = new SSTItems[] {
                                                                        SSTItems.CONF_BlueSatBoardType,
                                                                        SSTItems.CONF_DMDType,
                                                                        SSTItems.CONF_GreenSatBoardType,
                                                                        SSTItems.CONF_ICPBoardType,
                                                                        SSTItems.CONF_NativeResolution,
                                                                        SSTItems.CONF_RedSatBoardType,
                                                                        SSTItems.SERI_TIICPBoardSerialNumber,
                                                                        SSTItems.SYST_ICP_12VRail,                            
                                                                        SSTItems.SYST_ICP_18VRail,
                                                                        SSTItems.SYST_ICP_25VRail,
                                                                        SSTItems.SYST_ICP_33VRail,
                                                                        SSTItems.SYST_ICPFreeDiskspace,
                                                                        SSTItems.SYST_ICPTotalDiskspace,
                                                                        SSTItems.TEMP_BlueDMD,
                                                                        SSTItems.TEMP_GreenDMD,
                                                                        SSTItems.TEMP_ICPBoardMAX6656,
                                                                        SSTItems.TEMP_ICPFPGATemperature,
                                                                        SSTItems.TEMP_RedDMD,
                                                                        SSTItems.VERS_ICPFirmwareBoot,
                                                                        SSTItems.VERS_ICPFirmwareFPGAConfig,
                                                                        SSTItems.VERS_ICPFirmwareMain,
                                                                        SSTItems.VERS_ICPKernel,
                                                                        SSTItems.VERS_ICPOS,
                                                                        SSTItems.VERS_ICPRAMDisk,
                                                                        SSTItems.VERS_ICPSecureProcessor,
                                                                        SSTItems.VERS_ICPSoftware,
                                                                        SSTItems.VERS_ICPSoftwareBoot,
                                                                        SSTItems.VERS_ICPSoftwareMain,
                                                                        SSTItems.VERS_FormatterSoftwareMain,
                                                                        SSTItems.VERS_FormatterSoftwareBoot,
                                                                        SSTItems.VERS_FormatterSequenceData,
                                                                        SSTItems.VERS_FormatterSatellite,
                                                                        SSTItems.VERS_FormatterFPGAConfig,
                                                                        SSTItems.VERS_FormatterFirmwareMain,
                                                                        SSTItems.VERS_FormatterFirmwareBoot,
                                                                        SSTItems.VERS_FormatterDMDData

                                                                    };

        /// <summary>
        /// Cross-group subset drawn from SECU, SERI, SIGN, SYST and VERS; its SECU entries are
        /// exactly the fourteen non-IMB security ids, 0x3F–0x4C.
        /// </summary>
        public static readonly SSTItems[] EnigmaItems = new SSTItems[] {
                                                                            SSTItems.SECU_ICP_LDCommunicationError,
                                                                            SSTItems.SECU_LogError,
                                                                            SSTItems.SECU_LogicalMarriageTamper,
                                                                            SSTItems.SECU_LogWarning,
                                                                            SSTItems.SECU_LowBattery,
                                                                            SSTItems.SECU_MarriageActive,
                                                                            SSTItems.SECU_PhysicalMarriageTamper,
                                                                            SSTItems.SECU_ProjectorSecurityLidTamper,
                                                                            SSTItems.SECU_Securityenclosurearmed,
                                                                            SSTItems.SECU_Securityenclosurebatterylow,
                                                                            SSTItems.SECU_Securityenclosuretamper,
                                                                            SSTItems.SECU_ThecertificatesontheLDhavebeenzeroized,
                                                                            SSTItems.SECU_TopEnclosureOpen,
                                                                            SSTItems.SECU_BottomEnclosureOpen,
                                                                            SSTItems.SERI_LD,
                                                                            SSTItems.SIGN_LDLink0State,                       
                                                                            SSTItems.SIGN_LDLink1State,
                                                                            SSTItems.SIGN_LDLink2State,
                                                                            SSTItems.SIGN_LDLink3State,
                                                                            SSTItems.SYST_LDState,
                                                                            SSTItems.VERS_LDSoftware,
                                                                            SSTItems.VERS_LDSecurityList,
                                                                            SSTItems.VERS_LDLoginList
                                                                    };

        /// <summary>
        /// All nine SECU_IMB ids plus SERI_IMBSerial, CONF_IMB4KMode, CONF_IMBDeviceName and
        /// SYST_IMBState, thirteen entries in all.
        /// </summary>
        public static readonly SSTItems[] IMBItems = new SSTItems[] {
                                                                        SSTItems.SECU_IMB_ICPCommunicationError,
                                                                        SSTItems.SECU_IMBBatteryLow,
                                                                        SSTItems.SECU_IMBLogicalMarriageTamper,
                                                                        SSTItems.SECU_IMBMarriageActive,
                                                                        SSTItems.SECU_IMBPhysicalMarriageTamper,
                                                                        SSTItems.SECU_IMBSecurityEnclosureArmed,
                                                                        SSTItems.SECU_IMBSecurityTamper,
                                                                        SSTItems.SECU_IMBServiceDoorArmed,
                                                                        SSTItems.SECU_IMBServiceDoorTamper,
                                                                        SSTItems.SERI_IMBSerial,
                                                                        SSTItems.CONF_IMB4KMode,
                                                                        SSTItems.CONF_IMBDeviceName,
                                                                        SSTItems.SYST_IMBState
                                                                    };
        /// <summary>
        /// Cross-group subset spanning SECU, SERI, SIGN, LAMP, CONF, SYST, TEMP, INTE, VERS and
        /// HLTH, wrapped in a ReadOnlyCollection so callers cannot alter its entries through it.
        /// </summary>
        public static ReadOnlyCollection<SSTItems> PowerItems = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                                                        SSTItems.SECU_ICP_LDCommunicationError,
                                                        SSTItems.SECU_LogError,
                                                        SSTItems.SECU_LogicalMarriageTamper,
                                                        SSTItems.SECU_LogWarning,
                                                        SSTItems.SECU_LowBattery,
                                                        SSTItems.SECU_BottomEnclosureOpen,
                                                        SSTItems.SECU_MarriageActive,
                                                        SSTItems.SECU_PhysicalMarriageTamper,
                                                        SSTItems.SECU_ProjectorSecurityLidTamper,
                                                        SSTItems.SECU_Securityenclosurearmed,
                                                        SSTItems.SECU_Securityenclosurebatterylow,
                                                        SSTItems.SECU_Securityenclosuretamper,
                                                        SSTItems.SECU_ThecertificatesontheLDhavebeenzeroized,
                                                        SSTItems.SECU_TopEnclosureOpen,

                                                        SSTItems.SERI_LD,
                                                        SSTItems.SIGN_InputPort,
                                                        SSTItems.SIGN_InputFrequency,
                                                        SSTItems.SIGN_DataFormat,
                                                        SSTItems.SIGN_LDLink0State,

                                                        SSTItems.SIGN_LDLink1State,
                                                        SSTItems.SIGN_LDLink2State,
                                                        SSTItems.SIGN_LDLink3State,
                                                        // IMB IN
                                                        SSTItems.SECU_IMB_ICPCommunicationError,
                                                        SSTItems.SECU_IMBBatteryLow,
                                                        SSTItems.SECU_IMBLogicalMarriageTamper,
                                                        SSTItems.SECU_IMBMarriageActive,
                                                        SSTItems.SECU_IMBPhysicalMarriageTamper,
                                                        SSTItems.SECU_IMBSecurityEnclosureArmed,
                                                        SSTItems.SECU_IMBSecurityTamper,
                                                        SSTItems.SECU_IMBServiceDoorArmed,
                                                        SSTItems.SECU_IMBServiceDoorTamper,
                                                        SSTItems.SERI_IMBSerial,
                                                        SSTItems.LAMP_Luminance,
                                                        SSTItems.LAMP_LampIntensity,
                                                        SSTItems.CONF_BallastID,
                                                        SSTItems.CONF_IMB4KMode,
                                                        SSTItems.CONF_IMBDeviceName,
                                                        SSTItems.CONF_DMDType,
                                                        SSTItems.CONF_BlueSatBoardType,
                                                        SSTItems.CONF_ICPBoardType,
                                                        SSTItems.CONF_NativeResolution,
                                                        SSTItems.CONF_RedSatBoardType,
                                                        SSTItems.CONF_GreenSatBoardType,
                                                        SSTItems.CONF_NTPStatus,
                                                        SSTItems.SERI_BallastSerialNumber,
                                                        SSTItems.SERI_TIICPBoardSerialNumber,
                                                        SSTItems.SIGN_InputFrequency,
                                                        SSTItems.SYST_LDState,
                                                        SSTItems.SYST_ICP_12VRail,
                                                        SSTItems.SYST_ICP_18VRail,
                                                        SSTItems.SYST_ICP_25VRail,
                                                        SSTItems.SYST_ICP_33VRail,
                                                        SSTItems.SYST_ICPFreeDiskspace,
                                                        SSTItems.SYST_ICPTotalDiskspace,                          

                                                        SSTItems.TEMP_FMTFPGATemperature, 
                                                        SSTItems.TEMP_BlueDMD,
                                                        SSTItems.TEMP_GreenDMD,
                                                        SSTItems.TEMP_ICPBoardMAX6656,
                                                        SSTItems.TEMP_ICPFPGATemperature,
                                                        SSTItems.TEMP_RedDMD,
                                                        SSTItems.TEMP_BallastTemperature,
                                                        SSTItems.TEMP_SFBRedBoardTemperature,
                                                        SSTItems.TEMP_SFBBlueBoardTemperature,
                                                        SSTItems.TEMP_SFBGreenBoardTemperature,
                                                        SSTItems.TEMP_SFBRedFpgaTemperature,
                                                        SSTItems.TEMP_SFBBlueFpgaTemperature,
                                                        SSTItems.TEMP_SFBGreenFpgaTemperature,

                                                        SSTItems.INTE_Extractorfaninterlock,
                                                        SSTItems.INTE_FireAlarminterlock,
                                                        SSTItems.INTE_Lampdoorinterlock,
                                                        SSTItems.INTE_ACBlowerinterlock,
                                                        SSTItems.INTE_LampdoorThermalinterlock,
                                                        SSTItems.INTE_LampDoorThermalOrFireAlarminterlock,
                                                        SSTItems.VERS_OptionCardHw,
                                                        SSTItems.HLTH_292_CTotalSMPTEErrorCount,
                                                        SSTItems.HLTH_292_CRecentSMPTEErrorCount,
                                                        SSTItems.HLTH_292_DTotalSMPTEErrorCount,
                                                        SSTItems.HLTH_292_DRecentSMPTEErrorCount,
                                                        SSTItems.TEMP_OptionCardTemperature,
                                                        SSTItems.SERI_OptionCardSerialNumber

                                                        });

        #region Auxiliary items list

        /// <summary>
        /// Groups the two PERI auxiliary-lens ids with the matching SERI serial id.
        /// </summary>
        public static readonly ReadOnlyCollection<SSTItems> AuxiliaryLensItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.PERI_AuxiliaryLensInstallStatus,
                      SSTItems.PERI_AuxiliaryLensType,
                      SSTItems.SERI_AuxiliaryLensserialnumber
                });

        #endregion

        #region IMCBILS

        /// <summary>
        /// Every PERI_ILS id plus the ILS board serial number and the three VERS_IMCBILS ids,
        /// sixteen entries across PERI, SERI and VERS.
        /// </summary>
        public static readonly ReadOnlyCollection<SSTItems> IMCBILSItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.SERI_ILSBoardserialnumber,                   
                      SSTItems.VERS_IMCBILSMain,
                      SSTItems.VERS_IMCBILSBoot,
                      SSTItems.VERS_IMCBILSHardware,
                      SSTItems.PERI_ILSInstallStatus,
                      SSTItems.PERI_ILSMainCode_CRC,
                      SSTItems.PERI_ILSTemperature,
                      SSTItems.PERI_ILSBoardID, 
                      SSTItems.PERI_ILSBootVersion, 
                      SSTItems.PERI_ILSSoftwareVersion,
                      SSTItems.PERI_ILSHardwareVersion,    
                      SSTItems.PERI_ILSXSensorStatus,
                      SSTItems.PERI_ILSYSensorStatus,
                      SSTItems.PERI_ILSFocusSensorStatus,
                      SSTItems.PERI_ILSZoomSensorStatus,
                      SSTItems.PERI_ILSState
                });
        #endregion

        #region Pib3G items
        /// <summary>
        /// The two SYST_EXTRA power-good ids and VERS_PIBVIFPGA; that version id is mapped only
        /// from Pib3gVIFirmware, so TryGetComponent resolves it only when that component is not
        /// filtered out.
        /// </summary>
        public static readonly ReadOnlyCollection<SSTItems> Pib3GItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.SYST_PowerGoodVREG5,
                      SSTItems.SYST_PowerGood12V,
                      SSTItems.VERS_PIBVIFPGA
                });

        #endregion

        #region Option Card Group
        /// <summary>
        /// The option card's serial and two version ids. VERS_OptionCardHw is also in
        /// VERSHardwareItems, so its BracketedValue stays raw while VERS_OptionCard3GIC goes
        /// through the bracketed conversion.
        /// </summary>
        public static readonly ReadOnlyCollection<SSTItems> OptionCardItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.SERI_OptionCardSerialNumber,
                      SSTItems.VERS_OptionCardHw,
                      SSTItems.VERS_OptionCard3GIC
                });
        #endregion
       
        #region Group Lists

        /// <summary>
        /// Gets the list of items required for CONF.
        /// </summary>
        /// <value>The CONF items.</value>
        public static readonly ReadOnlyCollection<SSTItems> CONFItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.CONF_ProjectorModel,
                      SSTItems.CONF_ProjectorSerial,
                      SSTItems.CONF_DateOfManufacture,
                      SSTItems.CONF_ProjectorSubType,
                      SSTItems.CONF_ProjectorSubTypeID,
                      SSTItems.CONF_NativeResolution,
                      SSTItems.CONF_BallastID,
                      SSTItems.CONF_IPAddress,
                      SSTItems.CONF_SubnetMask,
                      SSTItems.CONF_Gateway,
                      SSTItems.CONF_MACAddress,
                      SSTItems.CONF_DMDType,
                      SSTItems.CONF_ICPBoardType,
                      SSTItems.CONF_RedSatBoardType,
                      SSTItems.CONF_GreenSatBoardType,
                      SSTItems.CONF_BlueSatBoardType,
                      SSTItems.CONF_TPCModelID,
                      SSTItems.CONF_IMBDeviceName,
                      SSTItems.CONF_IMB4KMode,
                      SSTItems.CONF_NTPStatus
                  });

        /// <summary>
        /// Gets the list of items required for SYST.
        /// </summary>
        /// <value>The SYST items.</value>
        public static readonly ReadOnlyCollection<SSTItems> SYSTItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.SYST_HoursOnProjector,
                      SSTItems.SYST_ICPState,
                      SSTItems.SYST_LDState,
                      SSTItems.SYST_LampHours,
                      SSTItems.SYST_BallastState,
                      SSTItems.SYST_ICP_33VRail,
                      SSTItems.SYST_ICP_25VRail,
                      SSTItems.SYST_ICP_18VRail,
                      SSTItems.SYST_ICP_12VRail,
                      SSTItems.SYST_AvailableDiskSpace,
                      SSTItems.SYST_DiskSpaceUsed,
                      SSTItems.SYST_AvailableMemory,
                      SSTItems.SYST_PowerGoodVID,
                      SSTItems.SYST_PowerGood1v22v5,
                      SSTItems.SYST_PowerGood1v83v3,
                      SSTItems.SYST_PowerGood24VEXT,
                      SSTItems.SYST_PowerGood24VSTBY,
                      SSTItems.SYST_ICPFreeDiskspace,
                      SSTItems.SYST_ICPTotalDiskspace,
                      SSTItems.SYST_IMBState,
                      SSTItems.SYST_PowerGoodVREG5,
                      SSTItems.SYST_PowerGood12V
                   });

        /// <summary>
        /// Gets the list of items required for SIGN.
        /// </summary>
        /// <value>The SIGN items.</value>
        public static readonly ReadOnlyCollection<SSTItems> SIGNItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.SIGN_InputPort,
                      SSTItems.SIGN_InputFrequency,
                      SSTItems.SIGN_DataFormat,
                      SSTItems.SIGN_LDLink0State,
                      SSTItems.SIGN_LDLink1State,
                      SSTItems.SIGN_LDLink2State,
                      SSTItems.SIGN_LDLink3State
                  });

        /// <summary>
        /// Gets the list of items required for LAMP.
        /// </summary>
        /// <value>The LAMP items.</value>
        public static readonly ReadOnlyCollection<SSTItems> LAMPItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.LAMP_LampID,
                      SSTItems.LAMP_LampSerialNumber,
                      SSTItems.LAMP_LampPower,
                      SSTItems.LAMP_LampCurrent,
                      SSTItems.LAMP_LampVoltage,
                      SSTItems.LAMP_Luminance,
                      SSTItems.LAMP_LampIntensity,
                      SSTItems.LAMP_LampExpiredStatus,
                      SSTItems.LAMP_LampHalfLifeWarning,
                      SSTItems.LAMP_TotalHoursonInstalledLamp,
                      SSTItems.LAMP_LampState,
                      SSTItems.LAMP_LightIntensityWarning
                  });

        /// <summary>
        /// Gets the list of items required for INTE.
        /// </summary>
        /// <value>The INTE items.</value>
        public static ReadOnlyCollection<SSTItems> INTEItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.INTE_ACBlowerinterlock,
                      SSTItems.INTE_Extractorfaninterlock,
                      SSTItems.INTE_Lampdoorinterlock,
                      SSTItems.INTE_FireAlarminterlock,
                      SSTItems.INTE_LampDoorThermalOrFireAlarminterlock
                });

        /// <summary>
        /// Gets the list of items required for SECU.
        /// </summary>
        /// <value>The SECU items.</value>
        public static readonly ReadOnlyCollection<SSTItems> SECUItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.SECU_Securityenclosurearmed,
                      SSTItems.SECU_Securityenclosuretamper,
                      SSTItems.SECU_Securityenclosurebatterylow,
                      SSTItems.SECU_BottomEnclosureOpen,
                      SSTItems.SECU_TopEnclosureOpen,
                      SSTItems.SECU_LogError,
                      SSTItems.SECU_LogWarning,
                      SSTItems.SECU_LogicalMarriageTamper,
                      SSTItems.SECU_PhysicalMarriageTamper,
                      SSTItems.SECU_LowBattery,
                      SSTItems.SECU_MarriageActive,
                      SSTItems.SECU_ProjectorSecurityLidTamper,
                      SSTItems.SECU_ThecertificatesontheLDhavebeenzeroized,
                      SSTItems.SECU_ICP_LDCommunicationError,
                      SSTItems.SECU_IMBSecurityEnclosureArmed,
                      SSTItems.SECU_IMBSecurityTamper,
                      SSTItems.SECU_IMBBatteryLow,
                      SSTItems.SECU_IMBPhysicalMarriageTamper,
                      SSTItems.SECU_IMBLogicalMarriageTamper,
                      SSTItems.SECU_IMBMarriageActive,
                      SSTItems.SECU_IMBServiceDoorArmed,
                      SSTItems.SECU_IMBServiceDoorTamper,
                      SSTItems.SECU_IMB_ICPCommunicationError
                  });

        /// <summary>
        /// Gets the list of items required for VERS.
        /// </summary>
        /// <value>The VERS items.</value>
        public static readonly ReadOnlyCollection<SSTItems> VERSItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {                      
                      SSTItems.VERS_PackageVersion,
                      SSTItems.VERS_TPCSoftware,
                      SSTItems.VERS_TPCOS, 
                      SSTItems.VERS_EVBMain,
                      SSTItems.VERS_EVBBoot,
                      SSTItems.VERS_EVBHardware,
                      SSTItems.VERS_IMCBLampBoot,
                      SSTItems.VERS_IMCBLampMain,
                      SSTItems.VERS_IMCBLampHardware,
                      SSTItems.VERS_PIBLVDSFPGA,
                      SSTItems.VERS_PIBFPGAFactory,
                      SSTItems.VERS_PIBMainProduction,
                      SSTItems.VERS_PIBMainFactory,
                      SSTItems.VERS_PIBBootloader,
                      SSTItems.VERS_PIBCPLD,
                      SSTItems.VERS_PIBFPGAActive,
                      SSTItems.VERS_RouterBootloader,
                      SSTItems.VERS_RouterKernel,
                      SSTItems.VERS_RouterSysfs,
                      SSTItems.VERS_LDSecurityList,
                      SSTItems.VERS_LDSoftware,
                      SSTItems.VERS_LDLoginList,
                      SSTItems.VERS_ICPSoftware,
                      SSTItems.VERS_ICPOS,
                      SSTItems.VERS_ICPKernel,
                      SSTItems.VERS_ICPRAMDisk,
                      SSTItems.VERS_ICPSoftwareBoot,
                      SSTItems.VERS_ICPFirmwareBoot,
                      SSTItems.VERS_ICPSoftwareMain,
                      SSTItems.VERS_ICPFirmwareMain,
                      SSTItems.VERS_ICPFirmwareFPGAConfig,
                      SSTItems.VERS_ICPSecureProcessor,
                      SSTItems.VERS_FormatterSoftwareBoot,
                      SSTItems.VERS_FormatterFirmwareBoot,
                      SSTItems.VERS_FormatterSoftwareMain,
                      SSTItems.VERS_FormatterFirmwareMain,
                      SSTItems.VERS_FormatterSatellite,
                      SSTItems.VERS_FormatterFPGAConfig,
                      SSTItems.VERS_FormatterSequenceData,
                      SSTItems.VERS_FormatterDMDData,
                      SSTItems.VERS_PIBModID_Rev_Level,
                      SSTItems.VERS_BackplaneModID_Rev_Level,
                      SSTItems.VERS_FaceplateModID_Rev_Level,
                      SSTItems.VERS_IMBMain,
                      SSTItems.VERS_SFBRedRevisions,
                      SSTItems.VERS_SFBBlueRevisions,
                      SSTItems.VERS_SFBGreenRevisions,
                      SSTItems.VERS_IMCBILSBoot,
                      SSTItems.VERS_IMCBILSMain,
                      SSTItems.VERS_IMCBILSHardware,
                      SSTItems.VERS_PIBVIFPGA,
                      SSTItems.VERS_OptionCardHw,
                      SSTItems.VERS_OptionCard3GIC
                   });

        /// <summary>
        /// Gets the list of items that are read only hardware versions
        /// </summary>
        /// <value>The hardware items.</value>
        private static readonly ReadOnlyCollection<SSTItems> VERSHardwareItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                                                            SSTItems.VERS_EVBHardware,
                                                            SSTItems.VERS_IMCBILSHardware,
                                                            SSTItems.VERS_IMCBLampHardware,
                                                            SSTItems.VERS_PIBModID_Rev_Level,
                                                            SSTItems.VERS_BackplaneModID_Rev_Level,
                                                            SSTItems.VERS_FaceplateModID_Rev_Level,
                                                            SSTItems.VERS_OptionCardHw
                                            });

       
        /// <summary>
        /// Gets the list of items required for TEMP.
        /// </summary>
        /// <value>The TEMP items.</value>
        public static ReadOnlyCollection<SSTItems> TEMPItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.TEMP_Local,
                      SSTItems.TEMP_RedDMD,
                      SSTItems.TEMP_GreenDMD,
                      SSTItems.TEMP_BlueDMD,
                      SSTItems.TEMP_Prism,
                      SSTItems.TEMP_Integrator,
                      SSTItems.TEMP_FilteredAirIntake,
                      SSTItems.TEMP_LampExhaust,
                      SSTItems.TEMP_CardCageExhaust,
                      SSTItems.TEMP_EVBBoardTemperature,
                      SSTItems.TEMP_BallastTemperature,
                      SSTItems.TEMP_LampLOCBoardTemperature,
                      SSTItems.TEMP_PIBTemperature,
                      SSTItems.TEMP_BackplaneTemperature,
                      SSTItems.TEMP_FMTFPGATemperature,
                      SSTItems.TEMP_ICPFPGATemperature,
                      SSTItems.TEMP_ICPBoardMAX6656,
                      SSTItems.TEMP_ILSBoardTemperature,
                      SSTItems.TEMP_OptionCardTemperature
                   });

        /// <summary>
        /// A superset of TEMPItems: the same first eighteen ids, then the six SFB board and FPGA
        /// temperatures, TEMP_OptionCardTemperature, and TEMP_InternalTempBoard last, twenty-six
        /// entries in all. The order is kept as written, not sorted by value.
        /// </summary>
        public static readonly ReadOnlyCollection<SSTItems> TEMP4230Items
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.TEMP_Local,
                      SSTItems.TEMP_RedDMD,
                      SSTItems.TEMP_GreenDMD,
                      SSTItems.TEMP_BlueDMD,
                      SSTItems.TEMP_Prism,
                      SSTItems.TEMP_Integrator,
                      SSTItems.TEMP_FilteredAirIntake,
                      SSTItems.TEMP_LampExhaust,
                      SSTItems.TEMP_CardCageExhaust,
                      SSTItems.TEMP_EVBBoardTemperature,
                      SSTItems.TEMP_BallastTemperature,
                      SSTItems.TEMP_LampLOCBoardTemperature,
                      SSTItems.TEMP_PIBTemperature,
                      SSTItems.TEMP_BackplaneTemperature,
                      SSTItems.TEMP_FMTFPGATemperature,
                      SSTItems.TEMP_ICPFPGATemperature,
                      SSTItems.TEMP_ICPBoardMAX6656,
                      SSTItems.TEMP_ILSBoardTemperature,
                      SSTItems.TEMP_SFBRedBoardTemperature,
                      SSTItems.TEMP_SFBRedFpgaTemperature,
                      SSTItems.TEMP_SFBBlueBoardTemperature,
                      SSTItems.TEMP_SFBBlueFpgaTemperature,
                      SSTItems.TEMP_SFBGreenBoardTemperature,
                      SSTItems.TEMP_SFBGreenFpgaTemperature,
                      SSTItems.TEMP_OptionCardTemperature,
                      SSTItems.TEMP_InternalTempBoard
                   });

        /// <summary>
        /// Gets the list of items required for COOL.
        /// </summary>
        /// <value>The COOL items.</value>
        public static ReadOnlyCollection<SSTItems> COOLItems = new ReadOnlyCollection<SSTItems>(new SSTItems[] { 
                                                                            });

        /// <summary>
        /// Gets the list of items required for PERI.
        /// </summary>
        /// <value>The PERI items.</value>
        public static ReadOnlyCollection<SSTItems> PERIItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {                      
                      SSTItems.PERI_AuxiliaryLensInstallStatus,
                      SSTItems.PERI_AuxiliaryLensType,
                      SSTItems.PERI_ILSInstallStatus,
                      SSTItems.PERI_ILSMainCode_CRC,
                      SSTItems.PERI_ILSTemperature,
                      SSTItems.PERI_ILSBoardID, 
                      SSTItems.PERI_ILSBootVersion, 
                      SSTItems.PERI_ILSSoftwareVersion,
                      SSTItems.PERI_ILSHardwareVersion,    
                      SSTItems.PERI_ILSXSensorStatus,
                      SSTItems.PERI_ILSYSensorStatus,
                      SSTItems.PERI_ILSFocusSensorStatus,
                      SSTItems.PERI_ILSZoomSensorStatus,
                      SSTItems.PERI_ILSState,
                      SSTItems.PERI_PrimaryLensType
            });

        /// <summary>
        /// Gets the list of items required for HLTH.
        /// </summary>
        /// <value>The HLTH items.</value>
        public static ReadOnlyCollection<SSTItems> HLTHItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.HLTH_292_ATotalSMPTEErrorCount,
                      SSTItems.HLTH_292_ARecentSMPTEErrorCount,
                      SSTItems.HLTH_292_BTotalSMPTEErrorCount,
                      SSTItems.HLTH_292_BRecentSMPTEErrorCount,
                      SSTItems.HLTH_CPLDSelfTest,
                      SSTItems.HLTH_PIBoardSeatedProperly,
                      SSTItems.HLTH_RAMSelfTest,
                      SSTItems.HLTH_FlashSelfTest,
                      SSTItems.HLTH_LVDSSelfTest,
                      SSTItems.HLTH_LampLOCMainCode_CRC,
                      SSTItems.HLTH_LampLOCState,
                      SSTItems.HLTH_LampLOCXSensor,
                      SSTItems.HLTH_LampLOCYSensor,
                      SSTItems.HLTH_LampLOCZSensor,
                      SSTItems.HLTH_EVBMainCode_CRC,
                      SSTItems.HLTH_EVBState,
                      SSTItems.HLTH_LVPSACOK,
                      SSTItems.HLTH_LVPSDCOK,
                      SSTItems.HLTH_292_CTotalSMPTEErrorCount,
                      SSTItems.HLTH_292_CRecentSMPTEErrorCount,
                      SSTItems.HLTH_292_DTotalSMPTEErrorCount,
                      SSTItems.HLTH_292_DRecentSMPTEErrorCount
                   });

        /// <summary>
        /// Gets the list of items required for SERI.
        /// </summary>
        /// <value>The SERI items.</value>
        public static readonly ReadOnlyCollection<SSTItems> SERIItems
            = new ReadOnlyCollection<SSTItems>(new SSTItems[] {
                      SSTItems.SERI_IMBSerial,
                      SSTItems.SERI_LD,
                      SSTItems.SERI_TIICPBoardSerialNumber,
                      SSTItems.SERI_Projectorserialnumber,
                      SSTItems.SERI_BackplaneBoardSerialNumber,
                      SSTItems.SERI_PIBBoardSerialNumber,
                      SSTItems.SERI_EVBBoardserialnumber,
                      SSTItems.SERI_LampLOCBoardserialnumber,
                      SSTItems.SERI_ILSBoardserialnumber,
                      SSTItems.SERI_PrimaryLensserialnumber,
                      SSTItems.SERI_AuxiliaryLensserialnumber,
                      SSTItems.SERI_LampSerialNumber,   
                      SSTItems.SERI_BallastSerialNumber,
                      SSTItems.SERI_OptionCardSerialNumber
                  });

        /// <summary>
        /// Gets the list of items required for display in the UI ordered according 
        /// to the expected UI.
        /// </summary>
        /// <value>The UI system items.</value>
        public static readonly ReadOnlyCollection<SSTItems> UISystemItems;

        /// <summary>
        /// Gets the list of items required for display in the UI ordered according 
        /// to the expected UI.
        /// </summary>
        /// <value>The UI system items.</value>
        public static readonly ReadOnlyCollection<SSTItems> UIVersionItems;

        /// <summary>
        /// Gets the list of items required for display in the UI ordered according 
        /// to the expected UI.
        /// </summary>
        /// <value>The UI system items.</value>
        public static readonly ReadOnlyCollection<SSTItems> SnmpVersionItems;
        #endregion
        #endregion

        /// <summary>
        /// Comparison the static constructor uses to build UISystemItems from SYSTItems: value
        /// order, except that SYST_IMBState (0x27) sorts right after SYST_ICPState (0x15). Example:
        /// against SYST_LDState (0x16), which exceeds 0x15, the IMB state returns -1 and goes
        /// first; against SYST_ICPState the test fails and value order puts it after. The result
        /// starts HoursOnProjector, ICPState, IMBState, LDState.
        /// </summary>
        private static int CompareUISystemItem(SSTItems x, SSTItems y) {
            // The IMB State is displayed right after the ICP State
            if (x == SSTItems.SYST_IMBState && (byte)y > (byte)SSTItems.SYST_ICPState) {
                return -1;
            }
            // Mirror of the first case with the operands swapped, so for two different ids the
            // answer stays consistent whichever side Array.Sort passes the IMB state on.
            if (y == SSTItems.SYST_IMBState && (byte)x > (byte)SSTItems.SYST_ICPState) {
                return 1;
            }
            // Enum.CompareTo compares underlying values, so all remaining ids keep value order,
            // which ends with SYST_PowerGoodVREG5 and SYST_PowerGood12V.
            return x.CompareTo(y);
        }

        /// <summary>
        /// Same scheme for UIVersionItems: VERS_PIBVIFPGA (0x89) is pulled up to sit right after
        /// VERS_PIBLVDSFPGA (0x62). Example: against VERS_PIBFPGAFactory (0x63) it returns -1, so
        /// the order reads PIBLVDSFPGA, PIBVIFPGA, PIBFPGAFactory; every other pair compares by
        /// value.
        /// </summary>
        private static int CompareUIVersionItem(SSTItems x, SSTItems y) {
            // The PIB VIF FPGA is displayed right after the PIB LVDS FPGA
            if (x == SSTItems.VERS_PIBVIFPGA && (byte)y > (byte)SSTItems.VERS_PIBLVDSFPGA) {
                return -1;
            }
            // Swapped-operand case, returning 1 so the placement holds whichever side the sort
            // puts the VIF id on.
            if (y == SSTItems.VERS_PIBVIFPGA && (byte)x > (byte)SSTItems.VERS_PIBLVDSFPGA) {
                return 1;
            }
            return x.CompareTo(y);
        }

        /// <summary>
        /// Plain value order with no exceptions, used only to build SnmpVersionItems.
        /// </summary>
        private static int CompareSnmpVersionItem(SSTItems x, SSTItems y) {
            return x.CompareTo(y);
        }

        /// <summary>
        /// Maps each upgrade component to the VERS id that reports its version; filled once in the
        /// static constructor. Several components share one id, for example PIBCPLDFirmware,
        /// PibS1CPLDFirmware and Pib3gCPLDFirmware all map to VERS_PIBCPLD, which is why
        /// TryGetComponent needs a board type to choose among them.
        /// </summary>
        public static readonly Dictionary<UpgradeEncoder.Component, SSTItems> ComponentToItemMap;

        /// <summary>
        /// Static field initializers run before this body in textual order, so SYSTItems and
        /// VERSItems are already filled when they are copied below. The readonly UI and SNMP lists
        /// can only be assigned here.
        /// </summary>
        static SSTEncoder() {
            // The collection initializer calls Add for each pair, which throws on a repeated key,
            // so each component may appear once even though an id may appear under many
            // components.
            ComponentToItemMap = new Dictionary<UpgradeEncoder.Component, SSTItems>() {
                { UpgradeEncoder.Component.BackplaneHardwareInfo, SSTItems.VERS_BackplaneModID_Rev_Level },
                { UpgradeEncoder.Component.EnigmaLoginList, SSTItems.VERS_LDLoginList },
                { UpgradeEncoder.Component.EnigmaSecurityList, SSTItems.VERS_LDSecurityList },
                { UpgradeEncoder.Component.EnigmaSoftware, SSTItems.VERS_LDSoftware },
                { UpgradeEncoder.Component.EVBBoot, SSTItems.VERS_EVBBoot },
                { UpgradeEncoder.Component.EVBHardware, SSTItems.VERS_EVBHardware },
                { UpgradeEncoder.Component.EVBMain, SSTItems.VERS_EVBMain },
                { UpgradeEncoder.Component.FaceplateHardwareInfo, SSTItems.VERS_FaceplateModID_Rev_Level },
                { UpgradeEncoder.Component.ICPBootstrap, SSTItems.VERS_ICPPre_Install },
                { UpgradeEncoder.Component.ICPFirmwareBootVersion, SSTItems.VERS_ICPFirmwareBoot },
                { UpgradeEncoder.Component.ICPFirmwareFPGAConfigVersion, SSTItems.VERS_ICPFirmwareFPGAConfig },
                { UpgradeEncoder.Component.ICPFirmwareMainVersion, SSTItems.VERS_ICPFirmwareMain },
                { UpgradeEncoder.Component.ICPFormatterTIDMDDataVersion, SSTItems.VERS_FormatterDMDData },
                { UpgradeEncoder.Component.ICPFormatterTIFirmwareBootVersion, SSTItems.VERS_FormatterFirmwareBoot },
                { UpgradeEncoder.Component.ICPFormatterTIFirmwareFPGAConfigVersion, SSTItems.VERS_FormatterFPGAConfig },
                { UpgradeEncoder.Component.ICPFormatterTIFirmwareMainVersion, SSTItems.VERS_FormatterFirmwareMain },
                { UpgradeEncoder.Component.ICPFormatterTIFirmwareSatelliteVersion, SSTItems.VERS_FormatterSatellite },
                { UpgradeEncoder.Component.ICPFormatterTISequenceDataVersion, SSTItems.VERS_FormatterSequenceData },
                { UpgradeEncoder.Component.ICPFormatterTISoftwareBootVersion, SSTItems.VERS_FormatterSoftwareBoot },
                { UpgradeEncoder.Component.ICPFormatterTISoftwareMainVersion, SSTItems.VERS_FormatterSoftwareMain },
                { UpgradeEncoder.Component.ICPKernelVersion, SSTItems.VERS_ICPKernel },
                { UpgradeEncoder.Component.ICPOSVersion, SSTItems.VERS_ICPOS },
                { UpgradeEncoder.Component.ICPRamDiskVersion, SSTItems.VERS_ICPRAMDisk },
                { UpgradeEncoder.Component.ICPSecureProcessorVersion, SSTItems.VERS_ICPSecureProcessor },
                { UpgradeEncoder.Component.ICPSoftwareBootVersion, SSTItems.VERS_ICPSoftwareBoot },
                { UpgradeEncoder.Component.ICPSoftwareMainVersion, SSTItems.VERS_ICPSoftwareMain },
                { UpgradeEncoder.Component.ICPWorkingVersion, SSTItems.VERS_ICPSoftware },
                { UpgradeEncoder.Component.IMBMainVersion, SSTItems.VERS_IMBMain },
                { UpgradeEncoder.Component.IMCBILSBoot, SSTItems.VERS_IMCBILSBoot },
                { UpgradeEncoder.Component.IMCBILSHardware, SSTItems.VERS_IMCBILSHardware },
                { UpgradeEncoder.Component.IMCBILSMain, SSTItems.VERS_IMCBILSMain },
                { UpgradeEncoder.Component.IMCBLampBoot, SSTItems.VERS_IMCBLampBoot },
                { UpgradeEncoder.Component.IMCBLampHardware, SSTItems.VERS_IMCBLampHardware },
                { UpgradeEncoder.Component.IMCBLampMain, SSTItems.VERS_IMCBLampMain },
                { UpgradeEncoder.Component.PackageVersion, SSTItems.VERS_PackageVersion },
                { UpgradeEncoder.Component.Pib3gCPLDFirmware, SSTItems.VERS_PIBCPLD },
                { UpgradeEncoder.Component.PIBCPLDFirmware, SSTItems.VERS_PIBCPLD },
                { UpgradeEncoder.Component.PibS1CPLDFirmware, SSTItems.VERS_PIBCPLD },
                { UpgradeEncoder.Component.PIBHardwareInfo, SSTItems.VERS_PIBModID_Rev_Level },
                { UpgradeEncoder.Component.PibLVDSFirmware, SSTItems.VERS_PIBLVDSFPGA },
                { UpgradeEncoder.Component.Pib3gLVDSFirmware, SSTItems.VERS_PIBLVDSFPGA },
                { UpgradeEncoder.Component.PibS1LVDSFirmware, SSTItems.VERS_PIBLVDSFPGA },
                { UpgradeEncoder.Component.Pib3gVIFirmware, SSTItems.VERS_PIBVIFPGA },
                { UpgradeEncoder.Component.PibNIOSActiveFirmware, SSTItems.VERS_PIBFPGAActive },
                { UpgradeEncoder.Component.PibNIOSBootLoader, SSTItems.VERS_PIBBootloader },
                { UpgradeEncoder.Component.PibNIOSFirmwareFactory, SSTItems.VERS_PIBFPGAFactory },
                { UpgradeEncoder.Component.PibNIOSMainFactory, SSTItems.VERS_PIBMainFactory },
                { UpgradeEncoder.Component.PibNIOSMainProduction, SSTItems.VERS_PIBMainProduction },
                { UpgradeEncoder.Component.PibS1NIOSActiveFirmware, SSTItems.VERS_PIBFPGAActive },
                { UpgradeEncoder.Component.PibS1NIOSFirmwareFactory, SSTItems.VERS_PIBFPGAFactory },
                { UpgradeEncoder.Component.PibS1NIOSMainFactory, SSTItems.VERS_PIBMainFactory },
                { UpgradeEncoder.Component.PibS1NIOSMainProduction, SSTItems.VERS_PIBMainProduction },
                { UpgradeEncoder.Component.Pib3gNIOSActiveFirmware, SSTItems.VERS_PIBFPGAActive },
                { UpgradeEncoder.Component.Pib3gNIOSBootLoader, SSTItems.VERS_PIBBootloader },
                { UpgradeEncoder.Component.Pib3gNIOSFirmwareFactory, SSTItems.VERS_PIBFPGAFactory },
                { UpgradeEncoder.Component.Pib3gNIOSMainFactory, SSTItems.VERS_PIBMainFactory },
                { UpgradeEncoder.Component.Pib3gNIOSMainProduction, SSTItems.VERS_PIBMainProduction },
                { UpgradeEncoder.Component.RouterBootLoader, SSTItems.VERS_RouterBootloader },
                { UpgradeEncoder.Component.RouterKernel, SSTItems.VERS_RouterKernel },
                { UpgradeEncoder.Component.RouterSysfs, SSTItems.VERS_RouterSysfs },
                { UpgradeEncoder.Component.Pib3gRouterKernel, SSTItems.VERS_RouterKernel },
                { UpgradeEncoder.Component.Pib3gRouterBootLoader, SSTItems.VERS_RouterBootloader },
                { UpgradeEncoder.Component.Pib3gRouterSysfs, SSTItems.VERS_RouterSysfs },
                { UpgradeEncoder.Component.TPCOS, SSTItems.VERS_TPCOS },
                { UpgradeEncoder.Component.TPCSoftware, SSTItems.VERS_TPCSoftware },
                { UpgradeEncoder.Component.SFBRedHwInfo, SSTItems.VERS_SFBRedRevisions },
                { UpgradeEncoder.Component.SFBBlueHwInfo, SSTItems.VERS_SFBBlueRevisions },
                { UpgradeEncoder.Component.SFBGreenHwInfo, SSTItems.VERS_SFBGreenRevisions },
                { UpgradeEncoder.Component.PibNIOS_OptionCardHw, SSTItems.VERS_OptionCardHw },
                { UpgradeEncoder.Component.PibNIOS_3GIC_Card, SSTItems.VERS_OptionCard3GIC }
            };

            // Copies SYSTItems into a fresh array because a ReadOnlyCollection cannot be sorted in
            // place; SYSTItems keeps its written order while UISystemItems gets the comparer's
            // order.
            SSTItems[] systemItems = new SSTItems[SYSTItems.Count];
            SYSTItems.CopyTo(systemItems, 0);
            // Array.Sort is not stable, but the comparer never returns zero for two different ids
            // and the list holds no duplicates, so the resulting order is fully determined.
            Array.Sort(systemItems, new Comparison<SSTItems>(CompareUISystemItem));
            UISystemItems = new ReadOnlyCollection<SSTItems>(systemItems);

            // Same copy-and-sort step for versions; UIVersionItems holds the same fifty-three ids
            // as VERSItems, reordered by CompareUIVersionItem.
            SSTItems[] versionItems = new SSTItems[VERSItems.Count];
            VERSItems.CopyTo(versionItems, 0);
            Array.Sort(versionItems, new Comparison<SSTItems>(CompareUIVersionItem));
            UIVersionItems = new ReadOnlyCollection<SSTItems>(versionItems);

            // One extra slot is reserved for VERS_ICPPre_Install, the only VERS id missing from
            // VERSItems. After the value sort it lands between VERS_LDLoginList (0x6E) and
            // VERS_ICPSoftware (0x70), so SnmpVersionItems holds all fifty-four VERS ids in value
            // order.
            versionItems = new SSTItems[VERSItems.Count + 1];
            versionItems[0] = SSTItems.VERS_ICPPre_Install;
            VERSItems.CopyTo(versionItems, 1);
            Array.Sort(versionItems, new Comparison<SSTItems>(CompareSnmpVersionItem));
            SnmpVersionItems = new ReadOnlyCollection<SSTItems>(versionItems);
        }

        /// <summary>
        /// Reverse lookup from a VERS id to the upgrade component for a PIB board type. It walks
        /// ComponentToItemMap, skips components belonging to other board families, and returns the
        /// first remaining entry whose id equals item; without a match it returns false with
        /// component left as Unknown. Example: VERS_PIBCPLD with PIB skips Pib3gCPLDFirmware and
        /// PibS1CPLDFirmware, leaving PIBCPLDFirmware; with PIB3G only Pib3gCPLDFirmware survives.
        /// </summary>
        public static bool TryGetComponent(SSTItems item, out UpgradeEncoder.Component component, ProjectorEncoder.PIBBoardType inBoardType) {
            bool found = false;
            // An out parameter must be assigned on every path, so it starts as Unknown and is
            // replaced only on a match.
            component = UpgradeEncoder.Component.Unknown;
            foreach (KeyValuePair<UpgradeEncoder.Component, SSTItems> kvp in ComponentToItemMap) {

                // For PIB the Pib3g, PibS1 and option-card components are skipped, so ids
                // reachable only through them, such as VERS_PIBVIFPGA, VERS_OptionCardHw and
                // VERS_OptionCard3GIC, yield false.
                if ((inBoardType == BrimstoneCore.Encoders.ProjectorEncoder.PIBBoardType.PIB)
                    && (kvp.Key == UpgradeEncoder.Component.Pib3gCPLDFirmware
                        || kvp.Key == UpgradeEncoder.Component.Pib3gLVDSFirmware
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSActiveFirmware
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSBootLoader
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSFirmwareFactory
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSFirmwareProduction
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSMainFactory
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSMainProduction
                        || kvp.Key == UpgradeEncoder.Component.Pib3gRouterBootLoader
                        || kvp.Key == UpgradeEncoder.Component.Pib3gRouterKernel
                        || kvp.Key == UpgradeEncoder.Component.Pib3gRouterKernelExtended
                        || kvp.Key == UpgradeEncoder.Component.Pib3gRouterSysfs
                        || kvp.Key == UpgradeEncoder.Component.Pib3gVIFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibNIOS_3GIC_Card
                        || kvp.Key == UpgradeEncoder.Component.PibNIOS_OptionCardHw
                        || kvp.Key == UpgradeEncoder.Component.PibS1CPLDFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibS1LVDSFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSFirmwareFactory
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSFirmwareProduction
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSMainFactory
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSMainProduction
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSActiveFirmware)) {
                    // continue moves to the next map entry without testing its id, so a skipped
                    // component can never be returned.
                    continue;
                }
                else if ((inBoardType == BrimstoneCore.Encoders.ProjectorEncoder.PIBBoardType.PIBS1)
                    && (kvp.Key == UpgradeEncoder.Component.Pib3gCPLDFirmware
                        || kvp.Key == UpgradeEncoder.Component.Pib3gLVDSFirmware
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSActiveFirmware
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSBootLoader
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSFirmwareFactory
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSFirmwareProduction
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSMainFactory
                        || kvp.Key == UpgradeEncoder.Component.Pib3gNIOSMainProduction
                        || kvp.Key == UpgradeEncoder.Component.Pib3gRouterBootLoader
                        || kvp.Key == UpgradeEncoder.Component.Pib3gRouterKernel
                        || kvp.Key == UpgradeEncoder.Component.Pib3gRouterKernelExtended
                        || kvp.Key == UpgradeEncoder.Component.Pib3gRouterSysfs
                        || kvp.Key == UpgradeEncoder.Component.Pib3gVIFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibNIOS_3GIC_Card
                        || kvp.Key == UpgradeEncoder.Component.PibNIOS_OptionCardHw
                        || kvp.Key == UpgradeEncoder.Component.PIBCPLDFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibLVDSFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSFirmwareFactory
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSFirmwareProduction
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSMainFactory
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSMainProduction
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSActiveFirmware)) {
                    // The PIBS1 branch drops the Pib3g, option-card and plain Pib components, so
                    // the PibS1 variants answer for the ids those families share.
                    continue;
                }
                else if ((inBoardType == BrimstoneCore.Encoders.ProjectorEncoder.PIBBoardType.PIB3G)
                    && (kvp.Key == UpgradeEncoder.Component.PIBCPLDFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibLVDSFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSBootLoader
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSFirmwareFactory
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSFirmwareProduction
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSMainFactory
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSMainProduction
                        || kvp.Key == UpgradeEncoder.Component.RouterBootLoader
                        || kvp.Key == UpgradeEncoder.Component.RouterKernel
                        || kvp.Key == UpgradeEncoder.Component.RouterKernelExtended
                        || kvp.Key == UpgradeEncoder.Component.RouterSysfs
                        || kvp.Key == UpgradeEncoder.Component.PibNIOSActiveFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibS1CPLDFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibS1LVDSFirmware
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSFirmwareFactory
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSFirmwareProduction
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSMainFactory
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSMainProduction
                        || kvp.Key == UpgradeEncoder.Component.PibS1NIOSActiveFirmware)) {
                    // The PIB3G branch drops the plain Pib, Router and PibS1 components but keeps
                    // the option-card ones, so VERS_OptionCardHw and VERS_OptionCard3GIC resolve
                    // for PIB3G but not for PIB or PIBS1. Any other board type skips nothing, and
                    // the first entry with a matching id wins.
                    continue;
                }
                // Equals boxes both enum values and compares type and value; on a match the key is
                // copied out and break stops the scan at the first hit.
                if (item.Equals(kvp.Value)) {
                    component = kvp.Key;
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Builds a plain KlvMessage, not an SSTEncoder, holding the four alarm fields under the
        /// SSTAlarmAttribute keys; SSTAlarmItem wraps such a message to read them. The formatted
        /// date is stored as given, independent of date, and the state is narrowed to a byte.
        /// </summary>
        public static KlvMessage CreateAlarmMsg(ErrorCode ID, DateTime date, string FormatedDate, AlarmEncoder.AlarmState state) {
            KlvMessage msg = new KlvMessage();
            msg.SetInt32(SSTAlarmAttribute.id, (int)ID);
            msg.SetDateTime(SSTAlarmAttribute.date, date);
            msg.SetString(SSTAlarmAttribute.formatedDate, FormatedDate);
            msg.SetByte(SSTAlarmAttribute.state, (byte)state);
            return msg;
        }

        /// <summary>
        /// Places msg as a nested message under the SSTAction.REMOVE key in a new encoder set to
        /// the Update command; the encoder itself is returned, typed as a KlvMessage.
        /// </summary>
        public static KlvMessage CreateRemoveMessage(KlvMessage msg) {
            SSTEncoder sstMessage = new SSTEncoder();
            sstMessage.Command = KlvMessageCommandId.Update;
            sstMessage.SetMessage(SSTAction.REMOVE, msg);
            return sstMessage;
        }

        /// <summary>
        /// Key that the constructor writes into the inherited ObjectKey; the static property below
        /// exposes the same value so callers can read it without creating an instance.
        /// </summary>
        private static byte s_ObjectKey = 208;
        public static byte ObjectKey { get { return SSTEncoder.s_ObjectKey; } }


        public SSTEncoder() {
            // Every construction path, the static builders included, runs this, so each instance
            // carries s_ObjectKey. base. selects the inherited instance member, since ObjectKey
            // inside this class names the static property.
            base.ObjectKey = SSTEncoder.s_ObjectKey;
        }

        /// <summary>
        /// Gets the converter that the TypeConverter attribute on SSTItems names and asks it for
        /// culture-specific text with no type-descriptor context. Any exception, from lookup or
        /// conversion, is swallowed and String.Empty returned, so callers see an empty name rather
        /// than an error.
        /// </summary>
        private static string GetResourceString(SSTItems item, System.Globalization.CultureInfo inCulture) {
            String retstringval = String.Empty;
            try {
                System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(SSTEncoder.SSTItems));
                retstringval = converter.ConvertToString(null, inCulture, (SSTEncoder.SSTItems)item);
            } catch (Exception) {
            }
            return retstringval;
        }


        /// <summary>
        /// Reads the raw bytes stored under id and parses them with FromBytes; null bytes or fewer
        /// than three yield an item with default fields rather than an exception. The parameter
        /// accepts any Enum, but only an SSTItems key matches what UpdateItem stores.
        /// </summary>
        public SSTItem GetItem(Enum id) {
            return SSTItem.FromBytes(this.GetProperty(id));
        }


        /// <summary>
        /// Serialises a new SSTItem and stores it under itemID, so the id appears twice: as the
        /// property key and inside the trailer bytes. value must be non-null because ToBytes reads
        /// its length.
        /// </summary>
        public void UpdateItem(SSTGroup group, SSTItems itemID, string value, SSTState state) {
            // Build SST Item
            SSTItem sstItem = new SSTItem(group, itemID, value, state);
            // Add to SSTMessage
            this.SetProperty(itemID, sstItem.ToBytes());
        }

        /// <summary>
        /// Builds an <see cref="T:BrimstoneCore.Messaging.KlvMessage">KlvMessage</see> that updates an SST.
        /// </summary>
        /// <param name="group">The Status group id.</param>
        /// <param name="id">The <see cref="SSTItems">SSTItem</see> to update.</param>
        /// <param name="value">The <see cref="SSTItem"/> value.</param>
        /// <param name="state">The <see cref="SSTItem"/> state.</param>
        /// <returns>A message to update the specified <see cref="SSTItem">SSTItem</see>.</returns>
        public static SSTEncoder BuildUpdateMsg(SSTGroup group, SSTItems id, string value, SSTState state)
        {
            // Returns a fresh encoder holding one item under the Update command; callers needing
            // several items can call UpdateItem again on the result before sending it.
            SSTEncoder sstMessage = new SSTEncoder();
            sstMessage.UpdateItem(group, id, value, state);
            sstMessage.Command = KlvMessageCommandId.Update;
            return sstMessage;
        }

        /// <summary>
        /// Builds an <see cref="T:BrimstoneCore.Messaging.KlvMessage">KlvMessage</see> that subscribes for the specified <see cref="SSTGroup">SSTGroup</see>.
        /// </summary>
        /// <param name="group">The Status group id of the SSTGroup.</param>
        /// <returns>A message to subscribe/get a status group's items.</returns>
        public static KlvMessage RequestSST(SSTGroup group, byte item) {
            // Stores item as a single byte under the group key and sets the Get command. Nothing
            // goes through SSTItem, so there is no value text or trailer, only that one byte.
            SSTEncoder sstMessage = new SSTEncoder();
            sstMessage.SetByte(group, item);
            sstMessage.Command = KlvMessageCommandId.Get;
            return sstMessage;
        }

        /// <summary>
        /// Builds a new list on each call containing only the SSTGroup type; SSTItems, SSTState and
        /// the other nested enums are not included.
        /// </summary>
        public static IList<Type> GetEnumAttributes() {
            IList<Type> enums = new List<Type>();
            enums.Add(typeof(SSTEncoder.SSTGroup));
            return enums;
        }
    }
}

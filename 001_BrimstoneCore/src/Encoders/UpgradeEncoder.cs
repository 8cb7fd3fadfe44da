using System.Collections.Generic;
using Common.ComponentModel;
using BrimstoneCore.Messaging;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Upgrade;
using System.Globalization;
using System;

namespace BrimstoneCore.Encoders
{
    ////////////////////////////////////////////////////////////////////////
    //
    // Implementation
    //
    /// <summary>
    /// Upgrade encoder - list of component version information
    /// </summary>
    public class UpgradeEncoder : BaseEncoder
    {
        /// <summary>
        /// Status byte used to mark an unresolved component; it is the base of Component.Unknown,
        /// so it must stay within the byte range of that enum.
        /// </summary>
        private const byte LocalErrorStatus = 255;
        /// <summary>
        /// 50 MiB (50 * 1024 * 1024 = 52428800) of free disk space, the level that warns before an
        /// upgrade.
        /// </summary>
        public const long s_DiskSpaceWarningLevel = 52428800;
        /// <summary>
        /// 25 MiB (25 * 1024 * 1024 = 26214400), half the warning level; the critical threshold
        /// must stay below the warning one.
        /// </summary>
        public const long s_DiskSpaceCriticalLevel = 26214400;

        /// <summary>
        /// Key that identifies upgrade messages; the constructor copies it into the base encoder so
        /// every instance is routed under this key.
        /// </summary>
        private static byte s_ObjectKey = 30;

        /// <summary>
        /// Object key
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        #region Enumerations

        /// <summary>
        /// Message attributes
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>list of available upgrade package files - list - PIB->client</summary>
            AvailableUpgradeList = 0,
            /// <summary>upgrade package file to extract - S->C</summary>
            ExtractUpgradePackage = 1,
            /// <summary>upgrade package extraction PCT progress (1-99) - G->C</summary>
            [CacheDataType(typeof(byte), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ExtractUpgradeProgress = 2,
            /// <summary>upgrade package extraction state - G->C</summary>
            [CacheDataType(typeof(byte), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ExtractUpgradeState = 3,
            /// <summary>component version information - list - PIB->client</summary>
            [CacheDataType(typeof(KlvMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ComponentList = 4,
            /// <summary>install upgrade package command - SetByte</summary>
            InstallUpgrade = 5,
            /// <summary>component install progress information - list - PIB->client</summary>
            InstallProgressList = 6,
            /// <summary>upgrade installation state - G->C</summary>
            [CacheDataType(typeof(byte), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            InstallProgressState = 7,
            /// <summary>clean-up OS after installation - S->PIB</summary>
            Cleanup = 8,
            /// <summary>reboot system command - S->PIB</summary>
            RebootSystem = 9,
            /// <summary>available memory space on disk - G->PIB</summary>
            [CacheDataType(typeof(Int64), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            DiskSpaceAvailable = 10,
            /// <summary>remaining memory space on disk - G->PIB</summary>
            [CacheDataType(typeof(Int64), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            DiskSpaceRemaining = 11,
            /// <summary>file to remove - S->PIB</summary>
            RemoveUpgradePackage = 12,
            /// <summary>upgrade failure (bool: true no false no error) - G->PIB/S->GUI</summary>
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            UpgradeFailure = 13,
            /// <summary>remaining memory space on upgrade - G->PIB</summary>
            [CacheDataType(typeof(Int64), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            MemoryRemaining = 14,
            /// <summary>name of the file after the upgrade pkg has been extracted</summary>
            [CacheDataType(typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ExtractedUpgradePkgFileName = 15,
            /// <summary>specifies the rpc startup mode</summary>
            [CacheDataType(typeof(byte), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            StartupMode = 16,
            /// <summary>specifies the information for the user to continue the upgrade at the next startup</summary>
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ContinueUpgrade = 17
        }

        /// <summary>Components with version information</summary>
        [System.ComponentModel.TypeConverter(typeof(EnumConverter))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
        public enum Component : byte
        {
            /// <summary>
            /// Unknown takes the out-of-band value 255 so it can never collide with a real
            /// component ID read from a message.
            /// </summary>
            Unknown = LocalErrorStatus,
            /// <summary>Version of the package</summary>
            PackageVersion = 0x00,

            #region TPC (TI Platform Controller)
            /// <summary>TI Platform Controller software</summary>
            TPCSoftware = 0x01,
            /// <summary>TP Platform Controller operating system</summary>
            TPCOS = 0x02,
            /// <summary>Factory defaults</summary>
            FactoryDefaults = 0x03,
            #endregion

            #region EP (Enigma Processor)
            /// <summary>Enigma Processor software</summary>
            EnigmaSoftware = 0x0A,
            /// <summary>The security list allows access to protected attributes in the Enigma XML</summary>
            EnigmaSecurityList = 0x0C,
            /// <summary>The login list allows access to the Brimstone API</summary>
            EnigmaLoginList = 0x0D,
            #endregion

            #region PIB (Peripheral Interface Board)

            /// <summary>Event Monitor and Board Supervision main file</summary>
            EVBMain = 0x14,
            /// <summary>Event Monitor and Board Supervision boot file</summary>
            EVBBoot = 0x15,
            /// <summary>Illuminate LED board main application</summary>
            IMCBILSMain = 0x19,
            /// <summary>Illuminate LED board boot loader</summary>
            IMCBILSBoot = 0x1A,
            /// <summary>3DL LED board main application</summary>
            IMCBLampMain = 0x1B,
            /// <summary>3DL LED board boot loader</summary>
            IMCBLampBoot = 0x1C,
            /// <summary>PIB CPLD firmware</summary>
            PIBCPLDFirmware = 0x1E,
            /// <summary>PIB LVDS firmware</summary>
            PibLVDSFirmware = 0x1F,
            /// <summary>PIB NIOS firmware - production</summary>
            PibNIOSFirmwareProduction = 0x20,
            /// <summary>PIB NIOS firmware - factory</summary>
            PibNIOSFirmwareFactory = 0x21,
            /// <summary>PIB NIOS main app - production</summary>
            PibNIOSMainProduction = 0x22,
            /// <summary>PIB NIOS main app - factory</summary>
            PibNIOSMainFactory = 0x23,
            /// <summary>PIB NIOS boot loader</summary>
            PibNIOSBootLoader = 0x24,
            /// <summary>active firmware is either factory or production when performing an upgrade</summary>
            PibNIOSActiveFirmware = 0x25,

            /// <summary>PIB router kernel</summary>
            RouterKernel = 0x28,
            /// <summary>Arbiter router sysfs</summary>
            RouterSysfs = 0x29,
            /// <summary>Arbiter router boot loader</summary>
            RouterBootLoader = 0x2A,
            /// <summary>PIB NIOS router kernel extended</summary>
            RouterKernelExtended = 0x2B,
            // OptionCard HW mod
            /// <summary>PIB NIOS OptionCard HW Version</summary>
            PibNIOS_OptionCardHw = 0x2C,
            /// <summary>PIB NIOS 3ic Version</summary>
            PibNIOS_3GIC_Card = 0x2D,
            /// <summary>PIB NIOS THIC Version</summary>
            PibNIOS_THIC_Card = 0x2E,
            #endregion

            #region ICP - Image Control Processor
            /// <summary>ICP software and NIOS firmware version</summary>
            ICPWorkingVersion = 0x32,
            /// <summary>Versions of the ICP linux software</summary>
            ICPOSVersion = 0x33,
            /// <summary>Linux Kernel Version</summary>
            ICPKernelVersion = 0x34,
            /// <summary>Linux RamDisk Version</summary>
            ICPRamDiskVersion = 0x35,
            /// <summary>ICP Software Boot Image Version</summary>
            ICPSoftwareBootVersion = 0x36,
            /// <summary>ICP Firmware Boot Image Version</summary>
            ICPFirmwareBootVersion = 0x37,
            /// <summary>ICP Software Main Image Version</summary>
            ICPSoftwareMainVersion = 0x38,
            /// <summary>ICP Firmware Main Image Version</summary>
            ICPFirmwareMainVersion = 0x39,
            /// <summary>ICP Firmware Config Image Version</summary>
            ICPFirmwareFPGAConfigVersion = 0x3A,
            /// <summary>ICP Formatter TI Software Boot Image Version</summary>
            ICPFormatterTISoftwareBootVersion = 0x3B,
            /// <summary>ICP Formatter TI Firmware Boot Image Version</summary>
            ICPFormatterTIFirmwareBootVersion = 0x3C,
            /// <summary>ICP Formatter TI Software Main Image Version</summary>
            ICPFormatterTISoftwareMainVersion = 0x3D,
            /// <summary>ICP Formatter TI Firmware Main Image Version</summary>
            ICPFormatterTIFirmwareMainVersion = 0x3E,
            /// <summary>ICP Formatter TI Firmware Satellite Image Version</summary>
            ICPFormatterTIFirmwareSatelliteVersion = 0x3F,
            /// <summary>ICP Formatter TI Firmware Config Image Version</summary>
            ICPFormatterTIFirmwareFPGAConfigVersion = 0x40,
            /// <summary>ICP Formatter TI Sequence Data File Version</summary>
            ICPFormatterTISequenceDataVersion = 0x41,
            /// <summary>ICP Formatter TI DMD Data File Version</summary>
            ICPFormatterTIDMDDataVersion = 0x42,
            /// <summary>ICP Formatter TI Secure Processor Image Version</summary>
            ICPSecureProcessorVersion = 0x43,
            /// <summary>ICP boot status</summary>
            ICPBootstrap = 0x4B,
            #endregion

            #region SFBs (Saves From Blast)
            /// <summary>Optical Engine</summary>
            SFBRedHwInfo = 0x4C,
            /// <summary>Optical Engine</summary>
            SFBBlueHwInfo = 0x4D,
            /// <summary>Optical Engine</summary>
            SFBGreenHwInfo = 0x4E,
            /// <summary>ILS LED Light Engine</summary>
            IMCBILSHardware = 0x44,
            /// <summary>3DL LED Light Engine</summary>
            IMCBLampHardware = 0x45,
            /// <summary>EVB hardware info</summary>
            EVBHardware = 0x46,
            /// <summary>PIB hardware info</summary>
            PIBHardwareInfo = 0x47,
            /// <summary>Backplane info</summary>
            BackplaneHardwareInfo = 0x48,
            /// <summary>Faceplate info</summary>
            FaceplateHardwareInfo = 0x49,
            /// <summary>Imb Main file version</summary>
            IMBMainVersion = 0x4A,
            #endregion

            #region New 3G - PIB hw mod
            /// <summary>PIB 3G (with STBs support) CPLD firmware</summary>
            Pib3gCPLDFirmware = 0x82,
            /// <summary>PIB 3G LVDS firmware</summary>
            Pib3gLVDSFirmware = 0x83,
            /// <summary>PIB 3G NIOS firmware - production</summary>
            Pib3gNIOSFirmwareProduction = 0x84,
            /// <summary>PIB 3G NIOS firmware - STB or factory (production software as loaded by router when upgrading or booting STB)</summary>
            Pib3gNIOSFirmwareFactory = 0x85,
            /// <summary>PIB 3G NIOS main app - production</summary>
            Pib3gNIOSMainProduction = 0x86,
            /// <summary>PIB 3G NIOS main app - STB or factory (production software as loaded by router when upgrading or booting STB)</summary>
            Pib3gNIOSMainFactory = 0x87,
            /// <summary>PIB 3G NIOS boot loader</summary>
            Pib3gNIOSBootLoader = 0x88,
            /// <summary>active 3G firmware is either factory or production when performing an upgrade</summary>
            Pib3gNIOSActiveFirmware = 0x89,
            /// <summary>Virtual input firmware + optional Excalibur manager</summary>
            Pib3gVIFirmware = 0x8A,


            /// <summary>PIB Quake router kernel</summary>
            Pib3gRouterKernel = 0x8C,
            /// <summary>Quake router sysfs</summary>
            Pib3gRouterSysfs = 0x8D,
            /// <summary>Quake router boot loader</summary>
            Pib3gRouterBootLoader = 0x8E,
            /// <summary>PIB NIOS router kernel extended</summary>
            Pib3gRouterKernelExtended = 0x8F,

            /// <summary>PIB Sidewinder CPLD firmware</summary>
            PibS1CPLDFirmware = 0x90,
            /// <summary>PIB Sidewinder LVDS firmware</summary>
            PibS1LVDSFirmware = 0x91,
            /// <summary>PIB Sidewinder NIOS firmware - production</summary>
            PibS1NIOSFirmwareProduction = 0x92,
            /// <summary>PIB Sidewinder NIOS firmware - STB or factory (production software as loaded by router when upgrading or booting STB)</summary>
            PibS1NIOSFirmwareFactory = 0x93,
            /// <summary>PIB Sidewinder NIOS main app - production</summary>
            PibS1NIOSMainProduction = 0x94,
            /// <summary>PIB Sidewinder NIOS main app - STB or factory (production software as loaded by router when upgrading or booting STB)</summary>
            PibS1NIOSMainFactory = 0x95,
            /// <summary>active Sidewinder firmware is either factory or production when performing an upgrade</summary>
            PibS1NIOSActiveFirmware = 0x96,

            #endregion
        }

        /// <summary>
        /// Version determination data file
        /// </summary>
        public enum ComponentAttribute
        {
            /// <summary>
            /// Attribute keys of one component entry inside a ComponentList message;
            /// CreateUpgradeMessage writes all six, so the numbering must match what the reader
            /// expects.
            /// </summary>
            Type = 0x00,
            Name = 0x01,
            FileName = 0x02,
            CurrentVersion = 0x03,
            NewVersion = 0x04,
            VersionInfoVersion = 0x05
        }

        /// <summary>
        /// Version determination data file
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(EnumConverter))]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
        public enum VersionGroup : byte
        {
            TPC = 0x00,

            LD = 0x01,

            EVB = 0x02,

            IMCBILS = 0x03,

            IMCBLAMP = 0x04,

            /// <summary>nios</summary>
            NIOS = 0x05,

            /// <summary>0 = boot, 1 = main, 2 = rootfs, 3 = ramdisk, 4 = fpgaboot, 5 = fpga</summary>
            ICP = 0x06,

            /// <summary>ROUTER</summary>
            ROUTER = 0x07
        }

        /// <summary>
        /// ExtractState
        /// </summary>
        public enum ExtractState
        {
            Idle = 0x00,
            Extracting = 0x01,
            Decrypting = 0x02,
            Verifying = 0x03,
            Failure = 0x04,
            Complete = 0x05,
            Copying = 0x06,
            Expanding = 0x07,
            Incomplete = 0x08
        }

        /// <summary>
        /// InstallUpgradeMode
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(EnumConverter))]
        public enum InstallUpgradeMode
        {
            ChangedOnly = 0x00,
            FullUpgrade = 0x01,
            FactoryInstall = 0x02,
            ICPInstall = 0x03,
            Unknown = 0x14
        }

        /// <summary>
        /// InstallProgressState
        /// </summary>
        public enum InstallProgressState
        {
            Idle = 0x00,
            Installing = 0x01,
            Failure = 0x02,
            Complete = 0x03
        }

        /// <summary>
        /// Attribute keys of one entry inside an InstallProgressList message.
        /// </summary>
        public enum InstallProgressAttribute
        {
            Type = 0x00,
            Name = 0x01,
            NewVersion = 0x02,
            Progress = 0x03,
            Status = 0x04
        }

        /// <summary>
        /// Values carried as a byte by the StartupMode attribute; Normal is 0 and Upgrade is 1, so
        /// reordering changes the wire value.
        /// </summary>
        public enum StartupMode
        {
            Normal,
            Upgrade,
        }
        #endregion

        #region Classes

        /// <summary>
        /// InstallProgressInfo
        /// </summary>
        public class InstallProgressInfo : ComponentInformation
        {
            /// <summary>
            /// Progress defaults to 0 and State to Stopped until the first progress entry fills
            /// them in.
            /// </summary>
            public byte Progress { get; set; }
            public UpgradeBase.UpgradeState State { get; set; }

            /// <summary>
            /// Starts with Component.Unknown and empty strings, so an entry that was never filled
            /// in reads back as Unknown rather than a real component.
            /// </summary>
            public InstallProgressInfo()
                : base(Component.Unknown, string.Empty, string.Empty, string.Empty)
            {
                Progress = 0;
                State = UpgradeBase.UpgradeState.Stopped;
            }
        }

        /// <summary>
        /// ComponentInformation with getter and setter
        /// </summary>
        public class ComponentInformation
        {
            /// <summary>Name of component</summary>
            private string m_ComponentName;

            public string ComponentName
            {
                // The name is always rebuilt from ComponentID in invariant culture, so a value
                // given to the setter is overwritten on the next read and the name cannot drift
                // from the ID.
                get 
                {
                    m_ComponentName = EnumConverter.GetEnumStringForCulture(this.ComponentID, CultureInfo.InvariantCulture);
                    return m_ComponentName;
                }
                set 
                {
                    m_ComponentName = value;
                }
            }

            /// <summary>Expected file name of component</summary>
            public string ExpectedFileName { get; set; }
            /// <summary>Currently installed version</summary>
            public string CurrentVersion { get; set; }
            /// <summary>New version installed from upgrade</summary>
            public string NewVersion { get; set; }
            /// <summary>VersionInfo Version installed from upgrade</summary>
            public string VersionInfoVersion { get; set; }
            /// <summary>ID of component</summary>
            public Component ComponentID { get; set; }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="component"></param>
            /// <param name="fileName"></param>
            /// <param name="currentVersion"></param>
            /// <param name="versionInfoVersion"></param>
            public ComponentInformation(Component component, string fileName, string currentVersion, string versionInfoVersion)
            {
                ComponentID = component;
                ExpectedFileName = fileName;
                CurrentVersion = currentVersion;
                // NewVersion stays empty until an upgrade package supplies one; an empty string is
                // sent rather than null.
                NewVersion = String.Empty;
                VersionInfoVersion = versionInfoVersion;
            }
        }

        /// <summary>
        /// Container that holds information for all components
        /// </summary>
        public class ComponentInfo : IDictionary<Component, ComponentInformation>
        {
            /// <summary>Dictionary to hold all component information</summary>
            private Dictionary<Component, ComponentInformation> m_dict;

            /// <summary>
            /// Wrapper over a Dictionary keyed by component; a duplicate key on Add throws, while
            /// the indexer setter replaces the entry.
            /// </summary>
            public ComponentInfo()
            {
                m_dict = new Dictionary<Component, ComponentInformation>();
            }

            #region IDictionary<Component,ComponentInformation> Members

            public bool ContainsKey(Component key)
            {
                return m_dict.ContainsKey(key);
            }

            /// <summary>
            /// Uses the ComponentID stored in the object as the key, so the key and the entry's own
            /// ID always match.
            /// </summary>
            public void Add(ComponentInformation inComponentInformation)
            {
                Add(inComponentInformation.ComponentID, inComponentInformation);
            }

            public void Add(Component key, ComponentInformation value)
            {
                m_dict.Add(key, value);
            }

            public ICollection<Component> Keys
            {
                get { return m_dict.Keys; }
            }

            public bool Remove(Component key)
            {
                return m_dict.Remove(key);
            }

            public bool TryGetValue(Component key, out ComponentInformation value)
            {
                return m_dict.TryGetValue(key, out value);
            }

            public ICollection<ComponentInformation> Values
            {
                get { return m_dict.Values; }
            }

            public ComponentInformation this[Component key]
            {
                get
                {
                    return m_dict[key];
                }
                set
                {
                    m_dict[key] = value;
                }
            }

            #endregion

            #region ICollection<KeyValuePair<Component,ComponentInformation>> Members

            public void Add(KeyValuePair<Component, ComponentInformation> item)
            {
                m_dict.Add(item.Key, item.Value);
            }

            public void Clear()
            {
                m_dict.Clear();
            }

            public bool Contains(KeyValuePair<Component, ComponentInformation> item)
            {
                // Compares by reference, so an equal but separate ComponentInformation object is
                // not treated as contained.
                return (m_dict.ContainsKey(item.Key) && m_dict[item.Key] == item.Value);
            }

            public void CopyTo(KeyValuePair<Component, ComponentInformation>[] array, int arrayIndex)
            {
                ((ICollection<KeyValuePair<Component, ComponentInformation>>)m_dict).CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get { return m_dict.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            /// <summary>
            /// Removes only when the same object is stored under the key; a different value under
            /// that key leaves it in place.
            /// </summary>
            public bool Remove(KeyValuePair<Component, ComponentInformation> item)
            {
                if (Contains(item))
                {
                    return m_dict.Remove(item.Key);
                }

                return false;
            }

            #endregion

            #region IEnumerable<KeyValuePair<Component,ComponentInformation>> Members

            public IEnumerator<KeyValuePair<Component, ComponentInformation>> GetEnumerator()
            {
                return m_dict.GetEnumerator();
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return m_dict.GetEnumerator();
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public UpgradeEncoder()
        {
            // Stamps the shared object key on the base encoder so every message built here is
            // routed to the upgrade handler.
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// GetEnumAttributes - Get a list of enumerations that this class uses
        /// </summary>
        /// <returns>a list of enumerations in this class</returns>
        public static IList<Type> GetEnumAttributes()
        {
            // Used to turn numeric keys into names; the global attribute names are listed too so
            // shared keys also resolve.
            IList<Type> enumList = new List<Type>();
            enumList.Add(typeof(AttributeName));
            enumList.Add(typeof(GlobalAttributeName));
            return enumList;
        }

        #region Message creation functions -S

        /// <summary>
        /// RequestAvailableUpgradeFileList
        /// </summary>
        /// <returns></returns>
        public bool RequestAvailableUpgradeFileList()
        {
            bool result = false;
            // The 0 is only a placeholder that names the attribute; with the List command the
            // receiver fills in the package file list.
            result = SetByte((int)AttributeName.AvailableUpgradeList, 0);
            Command = KlvMessageCommandId.List;

            return result;
        }

        public bool RequestComponentInfoList()
        {
            bool result = false;
            // Placeholder value; the reply carries the component list as nested messages.
            result = SetByte((int)AttributeName.ComponentList, 0);
            Command = KlvMessageCommandId.List;


            return result;
        }

        /// <summary>
        /// RequestInstallProgressList
        /// </summary>
        /// <returns></returns>
        public bool RequestInstallProgressList()
        {
            bool result = false;
            result = SetByte((int)AttributeName.InstallProgressList, 0);
            Command = KlvMessageCommandId.List;

            return result;
        }

        /// <summary>
        /// RequestInstallProgressState
        /// </summary>
        /// <returns></returns>
        public bool RequestInstallProgressState()
        {
            bool result = false;
            // Get requests send a zero placeholder of the attribute's own type; the cached value
            // comes back in the reply.
            result = SetByte((int)AttributeName.InstallProgressState, 0);
            Command = KlvMessageCommandId.Get;

            return result;
        }

        /// <summary>
        /// RequestUpgradeExtractProgress
        /// </summary>
        /// <returns></returns>
        public bool RequestUpgradeExtractProgress()
        {
            bool result = false;
            result = SetByte((int)AttributeName.ExtractUpgradeProgress, 0);
            Command = KlvMessageCommandId.Get;

            return result;
        }

        /// <summary>
        /// RequestUpgradeExtractState
        /// </summary>
        /// <returns></returns>
        public bool RequestUpgradeExtractState()
        {
            bool result = false;
            result = SetByte((int)AttributeName.ExtractUpgradeState, 0);
            Command = KlvMessageCommandId.Get;

            return result;
        }

        public bool RequestExtractedUpgradePkgFileName()
        {
            bool result = false;
            result = SetByte((int)AttributeName.ExtractedUpgradePkgFileName, 0);
            Command = KlvMessageCommandId.Get;

            return result;
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        /// <returns></returns>
        public bool Cleanup()
        {
            bool result = false;
            // The value is ignored; the Set command alone asks for the clean-up.
            result = SetByte((int)AttributeName.Cleanup, 0);
            Command = KlvMessageCommandId.Set;

            return result;
        }

        /// <summary>
        /// ExtractUpgradePackage
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool ExtractUpgradePackage(string file)
        {
            bool result = false;
            // The file name is sent as-is; no check is made here that the package exists.
            result = SetString((int)AttributeName.ExtractUpgradePackage, file);
            Command = KlvMessageCommandId.Set;

            return result;
        }

        /// <summary>
        /// RemoveUpgradePackage
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool RemoveUpgradePackage(string file)
        {
            bool result = false;
            result = SetString((int)AttributeName.RemoveUpgradePackage, file);
            Command = KlvMessageCommandId.Set;

            return result;
        }

        /// <summary>
        /// CreateUpgradeMessage
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static UpgradeEncoder CreateUpgradeMessage(Component key, ComponentInformation value)
        {
            UpgradeEncoder upgradeComponentData = new UpgradeEncoder();
            // Type is written as the component's byte value, so it decodes only while Component
            // stays backed by byte.
            upgradeComponentData.SetByte(UpgradeEncoder.ComponentAttribute.Type, (byte)key);
            // ComponentName is derived from the ID by its getter, so any name set earlier is not
            // what gets sent.
            upgradeComponentData.SetString(UpgradeEncoder.ComponentAttribute.Name, value.ComponentName);
            upgradeComponentData.SetString(UpgradeEncoder.ComponentAttribute.FileName, value.ExpectedFileName);
            upgradeComponentData.SetString(UpgradeEncoder.ComponentAttribute.CurrentVersion, value.CurrentVersion);
            upgradeComponentData.SetString(UpgradeEncoder.ComponentAttribute.NewVersion, value.NewVersion);
            upgradeComponentData.SetString(UpgradeEncoder.ComponentAttribute.VersionInfoVersion, value.VersionInfoVersion);

            return upgradeComponentData;
        }

        /// <summary>
        /// UpdateComponentList
        /// </summary>
        /// <param name="list"></param>
        public void UpdateComponentList(KlvMessage list)
        {
            // Marks this as a successful List reply from source 0, with the whole component list
            // nested under ComponentList.
            Command = KlvMessageCommandId.List;
            SetMessage(AttributeName.ComponentList, list);
            ErrorState = ErrorCode.Ok;
            SetSourceId(0);
        }

        /// <summary>
        /// Each entry becomes a nested message under keys 0, 1, 2, ... in dictionary enumeration
        /// order; an empty dictionary gives a message with no entries.
        /// </summary>
        public static UpgradeEncoder CreateUpgradeList(IDictionary<Component, ComponentInformation> dict)
        {
            UpgradeEncoder message = new UpgradeEncoder();

            int index = 0;
            foreach (KeyValuePair<Component, ComponentInformation> pair in dict)
            {
                UpgradeEncoder upgradeComponentData = CreateUpgradeMessage(pair.Key, pair.Value);
                // The index is the key of the nested message, so the receiver must iterate the
                // keys and not expect component IDs as keys.
                message.SetMessage(index, upgradeComponentData);
                index++;
            }

            return message;
        }
        #endregion

        #region Message creation functions (Only called in pib)

        /// <summary>
        /// UpdateExtractUpgradeProgress
        /// </summary>
        /// <param name="progress"></param>
        /// <returns></returns>
        public bool UpdateExtractUpgradeProgress(byte progress)
        {
            Command = KlvMessageCommandId.Update;
            // Progress is sent unchecked; the attribute documents 1-99, so callers must keep it in
            // that range.
            return SetByte((int)AttributeName.ExtractUpgradeProgress, progress);
        }

        /// <summary>
        /// UpdateExtractUpgradeState
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool UpdateExtractUpgradeState(ExtractState state)
        {
            Command = KlvMessageCommandId.Update;
            // The enum is cast to a byte, so ExtractState values must stay below 256.
            return SetByte((int)AttributeName.ExtractUpgradeState, (byte)state);
        }

        public bool UpdateExtractedUpgradePkgFileName(string extractedPkgFileName)
        {
            Command = KlvMessageCommandId.Update;
            return SetString((int)AttributeName.ExtractedUpgradePkgFileName, extractedPkgFileName);
        }
        
        /// <summary>
        /// UpdateInstallProgressState
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public bool UpdateInstallProgressState(InstallProgressState state)
        {
            Command = KlvMessageCommandId.Update;
            return SetByte((int)AttributeName.InstallProgressState, (byte)state);
        }

        /// <summary>
        /// UpdateDiskSpaceAvailable
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public bool UpdateDiskSpaceAvailable(long space)
        {
            Command = KlvMessageCommandId.Update;
            return SetInt64((int)AttributeName.DiskSpaceAvailable, space);
        }

        /// <summary>
        /// UpdateDiskSpaceRemaining
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public bool UpdateDiskSpaceRemaining(long space)
        {
            Command = KlvMessageCommandId.Update;
            return SetInt64((int)AttributeName.DiskSpaceRemaining, space);
        }

        public bool UpdateMemoryRemaining(long space)
        {
            Command = KlvMessageCommandId.Update;
            return SetInt64((int)AttributeName.MemoryRemaining, space);
        }

        /// <summary>
        /// InstallUpgradePackage
        /// </summary>
        /// <param name="mode"></param>
        /// <returns></returns>
        public bool InstallUpgradePackage(InstallUpgradeMode mode)
        {
            bool result = false;
            // The mode travels as a byte; InstallUpgradeMode.Unknown is 0x14 (20), which still
            // fits.
            result = SetByte((int)AttributeName.InstallUpgrade, (byte)mode);
            Command = KlvMessageCommandId.Set;

            return result;
        }

        /// <summary>
        /// RequestDiskSpaceAvailable
        /// </summary>
        /// <returns></returns>
        public bool RequestDiskSpaceAvailable()
        {
            bool result = false;
            // Long zero so the placeholder matches the Int64 type cached for this attribute.
            result = SetInt64((int)AttributeName.DiskSpaceAvailable, (long)0);
            Command = KlvMessageCommandId.Get;

            return result;
        }

        /// <summary>
        /// RequestDiskSpaceRemaining
        /// </summary>
        /// <returns></returns>
        public bool RequestDiskSpaceRemaining()
        {
            bool result = false;
            result = SetInt64((int)AttributeName.DiskSpaceRemaining, (long)0);
            Command = KlvMessageCommandId.Get;

            return result;
        }

        public bool RequestMemoryRemaining()
        {
            bool result = false;
            result = SetInt64((int)AttributeName.MemoryRemaining, (long)0);
            Command = KlvMessageCommandId.Get;

            return result;
        }
        
        public bool RequestStartupMode()
        {
            bool result = false;
            // The byte cast keeps the placeholder the same type as the cached StartupMode value.
            result = SetByte((int)AttributeName.StartupMode, (byte)0);
            Command = KlvMessageCommandId.Get;

            return result;
        }

        /// <summary>
        /// RebootSystem
        /// </summary>
        /// <returns></returns>
        public bool RebootSystem()
        {
            bool result = false;
            // Placeholder value; the Set command on RebootSystem triggers the reboot.
            result = SetByte((int)AttributeName.RebootSystem, (byte)0);
            Command = KlvMessageCommandId.Set;

            return result;
        }
        #endregion
    }
}

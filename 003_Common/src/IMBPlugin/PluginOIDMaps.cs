/*
 * Maps named status items to the integer indices a plugin instance reports them under, and records
 * the value type of each item. Static arrays list every named item and every error/cleared
 * notification pair. During type initialization two dictionaries are built from the item array, so
 * items can be looked up by name or by index, while notifications are found by a linear scan.
 * Separate name-to-type dictionaries describe per-device table rows for NAS, hard drive, RAID and
 * network entries, whose names are not in the item array. Private helpers read counts from the
 * plugin through PluginManager, working out per-NAS indices from a fixed block layout.
 */
namespace Common.IMBPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Net;

    /// <summary>
    /// All members are static, and the maps are built once by the type's static initializers, so no
    /// instance is ever needed.
    /// </summary>
    internal class PluginOIDMaps
    {
        /// <summary>
        /// Reads the status value at KeyNumConfiguredNAS (610), the index c_oids names
        /// cdmbStorageNumConfiguredNASDevices, and casts it to int. The cast assumes the plugin
        /// reports that item as a value the int cast accepts.
        /// </summary>
        private static int GetNumConfiguredNAS()
        {
            return (int)PluginManager.GetInstance().GetPluginInstance().GetStatusValue(PluginOIDMaps.KeyNumConfiguredNAS);
        }

        /// <summary>
        /// Reads the plugin's status value at KeyNumContentDrives (612) and casts it to int in the
        /// same way as GetNumConfiguredNAS.
        /// </summary>
        private static int GetNumConfiguredDAS()
        {
            return (int)PluginManager.GetInstance().GetPluginInstance().GetStatusValue(PluginOIDMaps.KeyNumContentDrives);
        }

        private static int GetNumHarddrives(int nasNum)
        {
            // Every NAS has its own block of indices, and the count sits at KeyHDCount inside that
            // block. For nasNum 2 the index is 4000 + 1000 * 2 + 25 = 6025, and for nasNum 0 it is
            // 4025.
            int index = PluginOIDMaps.NASStart + (PluginOIDMaps.NASOffset * nasNum) + PluginOIDMaps.KeyHDCount;
            return (int)PluginManager.GetInstance().GetPluginInstance().GetStatusValue(index);
        }

        private static int GetNumRAIDs(int nasNum)
        {
            return (int)PluginManager.GetInstance().GetPluginInstance().GetStatusValue(KeyNumConfiguredNAS);
        }

        /// <summary>
        /// Public and not readonly, so a change made from elsewhere moves every index built from
        /// it. Its value matches the c_oids entry for cdmbStorageNumConfiguredNASDevices.
        /// </summary>
        public static int KeyNumConfiguredNAS = 610;
        private static int KeyNumContentDrives = 612;

        /// <summary>
        /// A NAS numbered n has its block base at NASStart + NASOffset * n, so NAS 0 starts at 4000
        /// and NAS 1 at 5000. Per-NAS keys such as KeyHDCount are added to that base.
        /// </summary>
        public static int NASOffset = 1000;
        public static int NASStart = 4000;
        public static int KeyHDStart = 10;
        /// <summary>
        /// Offset of the hard-drive count inside a NAS block. It is private, unlike most of the
        /// offsets next to it.
        /// </summary>
        private static int KeyHDCount = 25;
        public static int KeyHDInc = 10;

        public static int KeyRAIDsFoundCount = 400;
        public static int KeyRAIDStart = 410;
        private static int KeyRAIDCount = 25;
        public static int KeyRAIDInc = 10;

        /// <summary>
        /// Immutable record that ties one item name to its plugin index and to the .NET type its
        /// value is expected to have. The same instance is stored under both the name key and the
        /// index key.
        /// </summary>
        private class OIDData
        {
            private string m_name;
            private int m_index;
            private Type m_itemType;

            public OIDData(string name, int index, Type itemType)
            {
                m_name = name;
                m_index = index;
                m_itemType = itemType;
            }

            public string GetName()
            {
                return m_name;
            }

            public int GetIndex()
            {
                return m_index;
            }

            public Type GetItemType()
            {
                return m_itemType;
            }
        }

        /// <summary>
        /// Holds the error name and the cleared name for one item index. GetNotificationOIDError
        /// returns the first name and GetNotificationOIDClear returns the second.
        /// </summary>
        private class NotificationData
        {
            private string m_errorName;
            private string m_clearedName;
            private int m_index;

            public NotificationData(string errorName, string clearedName, int index)
            {
                m_errorName = errorName;
                m_clearedName = clearedName;
                m_index = index;
            }

            public string GetErrorName()
            {
                return m_errorName;
            }

            public string GetClearedName()
            {
                return m_clearedName;
            }

            public int GetIndex()
            {
                return m_index;
            }
        }

        /// <summary>
        /// Both lookup dictionaries are filled from this array with Dictionary.Add, so every name
        /// and every index in it must be unique. A duplicate makes the type's initialization throw,
        /// and every later use of the class then fails.
        /// </summary>
        private static OIDData[] c_oids =
        {
            // System
            new OIDData("cdmbSystemModelName", 1, typeof(string)),
            new OIDData("cdmbSystemModelId", 2, typeof(int)),
            new OIDData("cdmbSystemSerial", 3, typeof(string)),
            new OIDData("cdmbSystemTimezone", 4, typeof(string)),
            new OIDData("cdmbSystemTimeUTC", 5, typeof(string)),

            // Security
            new OIDData("cdmbSecuritySMSecureConnection", 6, typeof(bool)),
            new OIDData("cdmbSecuritySMStatusConnection", 7, typeof(bool)),
            new OIDData("cdmbSecuritySMCryptoState", 8, typeof(bool)),

            // Additional System
            new OIDData("cdmbSystemModelSubType", 9, typeof(string)),
            new OIDData("cdmbSystemModelSubTypeId", 10, typeof(int)),
            new OIDData("cdmbSystemManufactureDate", 11, typeof(string)),
            new OIDData("cdmbSystemUpgradeState", 12, typeof(int)),
            new OIDData("cdmbSystemFPGA1TempC", 13, typeof(int)),
            new OIDData("cdmbSystemFPGA2TempC", 14, typeof(int)),
            new OIDData("cdmbSystemBoardTempC", 15, typeof(int)),

            // Additional Security
            new OIDData("cdmbSecuritySMTamper", 16, typeof(string)),
            new OIDData("cdmbSecuritySMMarriageOk", 17, typeof(string)),
            new OIDData("cdmbSecuritySMImageIntegrityOk", 18, typeof(string)),
            new OIDData("cdmbSecuritySMAlgoIntegrityOk", 19, typeof(string)),

            // Additional System
            new OIDData("cdmbSystemDSTEnabled", 20, typeof(int)),
            new OIDData("cdmbSystemSMSerial", 21, typeof(string)),
            new OIDData("cdmbSystemIntopixSerial", 22, typeof(string)),
            new OIDData("cdmbSystemCivolutionSerial", 23, typeof(string)),
            new OIDData("cdmbSystemEPMSerial", 24, typeof(string)),

            // More security
            new OIDData("cdmbSecurityZeroization", 25, typeof(string)),
            new OIDData("cdmbSecurityLogSpaceWarning", 26, typeof(string)),
            new OIDData("cdmbSecurityTamperEnclosurePhysical", 28, typeof(string)),
            new OIDData("cdmbSecurityTamperMarriageRing", 29, typeof(string)),
            new OIDData("cdmbSecurityTamperServiceDoor", 30, typeof(string)),
            new OIDData("cdmbSecuritySMSecurity", 31, typeof(string)),
            new OIDData("cdmbSystemDolbyEnabled", 32, typeof(bool)),
            new OIDData("cdmbSystemRealD3DEQEnabled", 33, typeof(bool)),


            // Versions
            new OIDData("cdmbVersionsIMB", 200, typeof(string)),
            new OIDData("cdmbVersionsSMS", 201, typeof(string)),
            new OIDData("cdmbVersionsSM", 202, typeof(string)),
            new OIDData("cdmbVersionsSMX86", 203, typeof(string)),
            new OIDData("cdmbVersionsRouterKernel", 204, typeof(string)),
            new OIDData("cdmbVersionsRouterConfig", 205, typeof(string)),
            new OIDData("cdmbVersionsRouterUBoot", 206, typeof(string)),
            new OIDData("cdmbVersionsUI", 207, typeof(string)),
            new OIDData("cdmbVersionsOS", 208, typeof(string)),

            // Playback status
            new OIDData("cdmbPlaybackState", 300, typeof(int)),
            new OIDData("cdmbPlaybackLoadedContentUUID", 301, typeof(string)),
            new OIDData("cdmbPlaybackTimeCodeSec", 302, typeof(long)),
            new OIDData("cdmbPlaybackDurationSec", 303, typeof(long)),
            new OIDData("cdmbPlaybackVidBufferFullPercent", 304, typeof(int)),
            new OIDData("cdmbPlaybackAudBufferFullPercent", 305, typeof(int)),
            new OIDData("cdmbPlaybackLoadedState", 306, typeof(int)),
            new OIDData("cdmbPlaybackLoadedStage", 307, typeof(int)),
            new OIDData("cdmbPlaybackLoopMode", 308, typeof(bool)),
            new OIDData("cdmbPlaybackAudioDelayMS", 309, typeof(int)),
            new OIDData("cdmbPlaybackAudioSampleRate", 310, typeof(int)),
            new OIDData("cdmbPlaybackRealDConfigFile", 311, typeof(string)),
            new OIDData("cdmbPlaybackDolbyConfigFile", 312, typeof(string)),
            new OIDData("cdmbPlaybackCurrentCPLUUID", 313, typeof(string)),
            new OIDData("cdmbPlaybackCurrentCPLOffsetSec", 314, typeof(long)),
            new OIDData("cdmbPlaybackBufferUnderrunError", 330, typeof(bool)),
            new OIDData("cdmbPlaybackICPCommsError", 331, typeof(bool)),
            new OIDData("cdmbPlaybackContentProcessingError", 332, typeof(bool)),
            new OIDData("cdmbStoragePrimaryDiskTotalMBytes", 400, typeof(long)),
            new OIDData("cdmbStoragePrimaryDiskFreeMBytes", 401, typeof(long)),
            new OIDData("cdmbStorageActivePath", 402, typeof(string)),
            new OIDData("cdmbPlaybackScheduleActive", 450, typeof(bool)),
            new OIDData("cdmbPlaybackScheduleNextItemUUID", 451, typeof(string)),
            new OIDData("cdmbPlaybackScheduleNextTime", 452, typeof(string)),

            // Storage
            new OIDData("cdmbStoragePrimaryDriveAvailable", 600, typeof(string)),
            new OIDData("cdmbStorageNewDriveDetected", 601, typeof(int)),
            new OIDData("cdmbStorageNumConfiguredNASDevices", 610, typeof(int)),
            new OIDData("cdmbStorageNumConfiguredDASDevices", 611, typeof(int)),
            new OIDData("cdmbStorageNumContentDrives", 612, typeof(int)),
            new OIDData("cdmbStorageNumIngestDrives", 613, typeof(int)),
            new OIDData("cdmbStorageLocalDriveID", 614, typeof(string)),

            // System
            new OIDData("cdmbSystemSMSFreeMemMBytes", 3000, typeof(long)),
            new OIDData("cdmbSystemSMSTotalMemMBytes", 3001, typeof(long)),
            new OIDData("cdmbSystemCPULoadPercent", 3002, typeof(int)),
            new OIDData("cdmbSystemNumConnectedClients", 3003, typeof(int))
        };

        /// <summary>
        /// Each index occurs here only once, and each one is also an index in c_oids, so GetOID and
        /// getItemType accept any index this array uses.
        /// </summary>
        private static NotificationData[] c_notifications =
        {
            // Notifications
            new NotificationData("cdmbNotifySecuritySMSecureConnectionError", "cdmbNotifySecuritySMSecureConnectionErrorCleared", 6),
            new NotificationData("cdmbNotifySecuritySMStatusConnectionError", "cdmbNotifySecuritySMStatusConnectionErrorCleared", 7),
            new NotificationData("cdmbNotifySecuritySMCryptStateError", "cdmbNotifySecuritySMCryptStateErrorCleared", 8),

            // Additional System
            new NotificationData("cdmbNotifySystemUpgradeFailed", "cdmbNotifySystemUpgradeFailedCleared", 12),
            new NotificationData("cdmbNotifySystemFPGA1TempHigh", "cdmbNotifySystemFPGA1TempHighCleared", 13),
            new NotificationData("cdmbNotifySystemFPGA2TempHigh", "cdmbNotifySystemFPGA2TempHighCleared", 14),
            new NotificationData("cdmbNotifySystemBoardTempHigh", "cdmbNotifySystemBoardTempHighCleared", 15),

            // Additional Security
            new NotificationData("cdmbNotifySecuritySMTamperError", "cdmbNotifySecuritySMTamperErrorCleared", 16),
            new NotificationData("cdmbNotifySecuritySMMarriageError", "cdmbNotifySecuritySMMarriageErrorCleared", 17),
            new NotificationData("cdmbNotifySecuritySMImageIntegrityError", "cdmbNotifySecuritySMImageIntegrityErrorCleared", 18),
            new NotificationData("cdmbNotifySecuritySMAlgoIntegrityError", "cdmbNotifySecuritySMAlgoIntegrityErrorCleared", 19),

            // More Security
            new NotificationData("cdmbNotifySecurityZeroizationWarning", "cdmbNotifySecurityZeroizationWarningCleared", 25),
            new NotificationData("cdmbNotifySecurityLogSpaceWarning", "cdmbNotifySecurityLogSpaceWarningCleared", 26),
            new NotificationData("cdmbNotifySecurityTamperEnclosurePhysicalError", "cdmbNotifySecurityTamperEnclosurePhysicalErrorCleared", 28),
            new NotificationData("cdmbNotifySecurityTamperMarriageRingError", "cdmbNotifySecurityTamperMarriageRingErrorCleared", 29),
            new NotificationData("cdmbNotifySecurityTamperServiceDoorError", "cdmbNotifySecurityTamperServiceDoorErrorCleared", 30),
            new NotificationData("cdmbNotifySecuritySMSecurityError", "cdmbNotifySecuritySMSecurityErrorCleared", 31),

            // Playback
            new NotificationData("cdmbNotifyPlaybackLoadedStateError", "cdmbNotifyPlaybackLoadedStateErrorCleared", 306),
            new NotificationData("cdmbNotifyPlaybackBufferUnderrunError", "cdmbNotifyPlaybackBufferUnderrunErrorCleared", 330),
            new NotificationData("cdmbNotifyPlaybackICPCommsError", "cdmbNotifyPlaybackICPCommsErrorCleared", 331),
            new NotificationData("cdmbNotifyPlaybackContentProcessingError", "cdmbNotifyPlaybackContentProcessingErrorCleared", 332),

            // System Storage
            new NotificationData("cdmbNotifyStoragePrimaryDiskLow", "cdmbNotifyStoragePrimaryDiskLowCleared", 401),

            new NotificationData("cdmbNotifyStoragePrimaryDriveNotAvailable", "cdmbNotifyStoragePrimaryDriveNotAvailableCleared", 600),

            // System conditions
            new NotificationData("cdmbNotifySystemFreeMemLow", "cdmbNotifySystemFreeMemLowCleared", 3000),
            new NotificationData("cdmbNotifySystemCPULoadHigh", "cdmbNotifySystemCPULoadHighCleared", 3002)
        };

        /// <summary>
        /// Static field initializers run in textual order, so these two fields must stay below
        /// c_oids. If they were moved above it, the initializer methods would read a null array and
        /// type initialization would fail.
        /// </summary>
        private static Dictionary<string, OIDData> c_oidToIndexMap = initializeOIDToIndexMap();
        private static Dictionary<int, OIDData> c_indexToOIDMap = initializeIndexToOIDMap();

        /// <summary>
        /// Row-entry tables keyed by name. Their names are not in c_oids, so GetIndex and
        /// getItemType cannot resolve them.
        /// </summary>
        private static Dictionary<string, Type> c_nasTableEntries = initializeNASTableEntries();
        private static Dictionary<string, Type> c_hdTableEntries = initializeHDTableEntries();
        private static Dictionary<string, Type> c_raidTableEntries = initializeRAIDTableEntries();
        private static Dictionary<string, Type> c_networkTableEntries = initializeNetworkTableEntries();

        /// <summary>
        /// The collection initializer calls Add for each pair, so a repeated name here would also
        /// throw during type initialization.
        /// </summary>
        private static Dictionary<string, Type> initializeNASTableEntries()
        {
            return new Dictionary<string, Type>
            {
                { "cdmbNASIndex", typeof(int) },
                { "cdmbNASModel", typeof(string) },
                { "cdmbNASDesc", typeof(string) },
                { "cdmbNASSerial", typeof(string) },
                { "cdmbNASFirmware", typeof(string) },
                { "cdmbNASTemp", typeof(string) },
                { "cdmbNASAlive", typeof(string) },
                { "cdmbNASHDCount", typeof(string) },
                { "cdmbNASCPUUsage", typeof(string) }
            };
        }

        private static Dictionary<string, Type> initializeHDTableEntries()
        {
            return new Dictionary<string, Type>
            {
                { "cdmbHDIndex", typeof(int) },
                { "cdmbHDModel", typeof(string) },
                { "cdmbHDDesc", typeof(string) },
                { "cdmbHDCapacity", typeof(string) },
                { "cdmbHDTemp", typeof(string) },
                { "cdmbHDStatus", typeof(string) },
                { "cdmbHDSmartStatus", typeof(string) }
            };
        }

        private static Dictionary<string, Type> initializeRAIDTableEntries()
        {
            return new Dictionary<string, Type>
            {
                { "cdmbRAIDIndex", typeof(int) },
                { "cdmbRAIDDesc", typeof(string) },
                { "cdmbRAIDLevel", typeof(string) },
                { "cdmbRAIDFS", typeof(string) },
                { "cdmbRAIDTotalSize", typeof(string) },
                { "cdmbRAIDFreeSize", typeof(string) },
                { "cdmbRAIDStatus", typeof(string) }
            };
        }

        /// <summary>
        /// Call the is... check before the matching get... accessor. The accessor uses the
        /// dictionary indexer, which throws KeyNotFoundException for an unknown name and
        /// ArgumentNullException for null.
        /// </summary>
        public static bool isNASTableEntry(string name) { return c_nasTableEntries.ContainsKey(name); }
        public static Type getNASTableEntryType(string name) { return c_nasTableEntries[name]; }

        public static bool isHDTableEntry(string name) { return c_hdTableEntries.ContainsKey(name); }
        public static Type getHDTableEntryType(string name) { return c_hdTableEntries[name]; }

        public static bool isRAIDTableEntry(string name) { return c_raidTableEntries.ContainsKey(name); }
        public static Type getRAIDTableEntryType(string name) { return c_raidTableEntries[name]; }

        /// <summary>
        /// Unlike the other row tables, two of these entries are typed as IPAddress instead of int
        /// or string.
        /// </summary>
        private static Dictionary<string, Type> initializeNetworkTableEntries()
        {
            return new Dictionary<string, Type>
            {
                { "cdmbNetworkIndex", typeof(int) },
		        { "cdmbNetworkConfig", typeof(string) },
                { "cdmbNetworkIP", typeof(IPAddress) },
                { "cdmbNetworkNetMask", typeof(IPAddress) },
		        { "cdmbNetworkMAC", typeof(string) }
            };
        }

        public static bool isNetworkTableEntry(string name) { return c_networkTableEntries.ContainsKey(name); }
        public static Type getNetworkTableEntryType(string name) { return c_networkTableEntries[name]; }

        /// <summary>
        /// Keys each entry by its name. A repeated name throws ArgumentException from Add while the
        /// type is being initialized.
        /// </summary>
        private static Dictionary<string, OIDData> initializeOIDToIndexMap()
        {
            Dictionary<string, OIDData> dictionary = new Dictionary<string, OIDData>();

            for (int i = 0; i < c_oids.Length; i++)
            {
                dictionary.Add(c_oids[i].GetName(), c_oids[i]);
            }
            return dictionary;
        }

        /// <summary>
        /// Keys the same OIDData instances by index, so this map is the inverse of the name map and
        /// both lookups return the same record.
        /// </summary>
        private static Dictionary<int, OIDData> initializeIndexToOIDMap()
        {
            Dictionary<int, OIDData> dictionary = new Dictionary<int, OIDData>();

            for (int i = 0; i < c_oids.Length; i++)
            {
                dictionary.Add(c_oids[i].GetIndex(), c_oids[i]);
            }
            return dictionary;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that is not in c_oids. For example,
        /// "cdmbPlaybackState" gives 300.
        /// </summary>
        public static int GetIndex(string oid)
        {
            return c_oidToIndexMap[oid].GetIndex();
        }

        /// <summary>
        /// Inverse of GetIndex: 300 gives "cdmbPlaybackState". An index with no entry, such as 27,
        /// throws KeyNotFoundException rather than returning null.
        /// </summary>
        public static string GetOID(int index)
        {
            return c_indexToOIDMap[index].GetName();
        }

        /// <summary>
        /// Walks the array in order and returns the error name of the first entry whose index
        /// matches. An index with no notification, such as 1, gives null instead of throwing, while
        /// 13 gives cdmbNotifySystemFPGA1TempHigh.
        /// </summary>
        public static string GetNotificationOIDError(int index)
        {
            for (int i = 0; i < c_notifications.Length; i++)
            {
                NotificationData note = c_notifications[i];
                if (note.GetIndex() == index)
                {
                    return note.GetErrorName();
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan as GetNotificationOIDError, but returns the cleared name. For example, 13
        /// gives cdmbNotifySystemFPGA1TempHighCleared, and any index without a notification gives
        /// null.
        /// </summary>
        public static string GetNotificationOIDClear(int index)
        {
            for (int i = 0; i < c_notifications.Length; i++)
            {
                NotificationData note = c_notifications[i];
                if (note.GetIndex() == index)
                {
                    return note.GetClearedName();
                }
            }
            return null;
        }

        /// <summary>
        /// Looks the index up in the same way as GetOID and throws for any index that is not in
        /// c_oids. For example, 302 gives long and 6 gives bool.
        /// </summary>
        public static Type getItemType(int itemIndex)
        {
            return c_indexToOIDMap[itemIndex].GetItemType();
        }
    }
}

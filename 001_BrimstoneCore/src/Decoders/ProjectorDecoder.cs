/*
 * Wraps a projector KlvMessage and exposes each attribute as a typed property by casting a
 * ProjectorEncoder.AttributeName to the integer key it is stored under. List-valued attributes are
 * stored either as raw bytes, which are parsed with KlvMessage.FromBytes, or as nested messages,
 * and are then flattened through GetList or GetIntList. Most list properties return an empty list
 * when the data is absent. Static helpers read the clock, time-zone and daylight-saving fields
 * from any KlvMessage, and the matching TPC instance properties delegate to them. A packed
 * hardware-info integer is split into three 5-bit fields by the mask constants and formatted as a
 * dotted version string.
 */
using System.Net;
using System.Collections.Generic;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using System;
using System.Globalization;
using System.Linq;

namespace BrimstoneCore.Decoders
{
    public class ProjectorDecoder : BaseDecoder
    {
        /// <summary>
        /// Bit masks that will be used to break out Hardware Info.
        /// </summary>
        private const Int32 bitsHardwareLevel = 0x0000001f;
        /// <summary>
        /// Bits 5–9 hold the module ID and bits 10–14 the PCB revision, next to bits 0–4 for the
        /// hardware level above. Any bits from 15 upward belong to no field and are dropped when
        /// splitting.
        /// </summary>
        private const Int32 bitsModuleID      = 0x000003e0;
        private const Int32 bitsPCBRevision   = 0x00007c00;

        /// <summary>
        /// Returns the key ProjectorEncoder defines, so this decoder and the encoder use one object
        /// key.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return ProjectorEncoder.ObjectKey;
        }
        public ProjectorDecoder(KlvMessage message)
            : base(message)
        {
        }

        #region attributes
        public ProjectorEncoder.PowerState Power
        {
            get
            {
                // The raw integer is cast without a range check, so a stored value outside
                // PowerState's declared members comes through as an undeclared enum value;
                // WarmupState and NiosCommLink are read the same way.
                return (ProjectorEncoder.PowerState)this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.Power);
            }
        }

        public ProjectorEncoder.WarmupState WarmupState
        {
            get
            {
                return (ProjectorEncoder.WarmupState)this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.WarmupState);
            }
        }

        /// <summary>
        /// Returned as a raw int, not cast to PowerState as Power is.
        /// </summary>
        public int LastPowerStateSet
        {
            get
            {
                return this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.LastSetPowerState);
            }
        }

        public int WarmupProgress
        {
            get
            {
                return this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.WarmupProgress);
            }
        }
        public bool NiosState
        {
            get
            {
                return this.Message.GetBool((int)ProjectorEncoder.AttributeName.NiosState);
            }
        }

        public bool RouterState
        {
            get
            {
                return this.Message.GetBool((int)ProjectorEncoder.AttributeName.RouterState);
            }
        }

        public bool BeeperEnabled
        {
            get
            {
                return this.Message.GetBool((int)
                    ProjectorEncoder.AttributeName.BeeperEnable);
            }
        }

        public ProjectorEncoder.CommunicationLinkType NiosCommLink
        {
            get
            {
                return (ProjectorEncoder.CommunicationLinkType)this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.NiosCommsLink);
            }
        }

        public bool ScreenSaverEnabled
        {
            get
            {
                return this.Message.GetBool((int)
                    ProjectorEncoder.AttributeName.ScreenSaverEnable);
            }
        }

        public bool NTPEnabled
        {
            get
            {
                return this.Message.GetBool((int)ProjectorEncoder.AttributeName.NTPEnabled);
            }
        }

        public IPAddress NTPAddress
        {
            get
            {
                return CreateIPAddressFromMessageBytes(ProjectorEncoder.AttributeName.NTPAddress);
            }
        }

        /// <summary>
        /// Builds an address from the raw property bytes of the given attribute; NTPAddress is its
        /// only caller here.
        /// </summary>
        private IPAddress CreateIPAddressFromMessageBytes(ProjectorEncoder.AttributeName eAttribute)
        {
            byte[] bytes = this.Message.GetProperty((int)eAttribute);

            if (null == bytes)
            {
                return IPAddress.None;
            }

            // The IPAddress byte-array constructor accepts only 4 bytes (IPv4) or 16 bytes (IPv6),
            // so any other stored length throws ArgumentException here.
            return new IPAddress(bytes);
        }

        public bool StandbyIMBEnable
        {
            get
            {
                return this.Message.GetBool((int)ProjectorEncoder.AttributeName.StandbyIMBEnable);
            }
        }

        public bool IMBUpgradeState
        {
            get
            {
                return this.Message.GetBool((int)ProjectorEncoder.AttributeName.IMBUpgradeState);
            }
        }

        public int ScreenSaverTimeOut
        {
            get
            {
                return this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.ScreenSaverTimeOut);
            }
        }

        public bool IlsBoardState
        {
            get
            {
                return this.Message.GetBool((int)
                    ProjectorEncoder.AttributeName.ILSBoardInstalled);
            }
        }

        public bool LampLocBoardState
        {
            get
            {
                return this.Message.GetBool((int)
                    ProjectorEncoder.AttributeName.LampLocBoardInstalled);
            }
        }

        public bool EnigmaState
        {
            get
            {
                return this.Message.GetBool((int)ProjectorEncoder.AttributeName.EnigmaState);
            }
        }

        public bool ILSQuickResetOnPowerUp
        {
            get
            {
                return this.Message.GetBool((int)ProjectorEncoder.AttributeName.ILSQuickResetOnPowerUp);
            }
        }

        public bool ICPState
        {
            get
            {
                return this.Message.GetBool((int)ProjectorEncoder.AttributeName.ICPState);
            }
        }

        public int ActiveChannelNumber
        {
            get
            {
                return this.Message.GetInt32((int)ProjectorEncoder.AttributeName.ActiveChannel);
            }
        }

        public string SerialNumber
        {
            get
            {
                return this.Message.GetString((int)ProjectorEncoder.AttributeName.SerialNumber);
            }
        }

        public DateTime BuildDate
        {
            get
            {
                return this.Message.GetDateTime((int)ProjectorEncoder.AttributeName.BuildDate);
            }
        }

        public string ModelName
        {
            get
            {
                return this.Message.GetString((int)ProjectorEncoder.AttributeName.ModelName);
            }
        }

        public string ModelSubType
        {
            get
            {
                return this.Message.GetString((int)ProjectorEncoder.AttributeName.ModelSubType);
            }
        }
        /// <summary>
        /// Each read wraps the raw ModelSubTypeID integer in a new ModelType.
        /// </summary>
        public ModelType ModelSubTypeID
        {
            get
            {
                return new ModelType(this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.ModelSubTypeID));
            }
        }
        public byte ImageOrientation
        {
            get
            {
                return this.Message.GetByte((int)
                    ProjectorEncoder.AttributeName.ImageOrientation);
            }
        }

        public string PIBInfo
        {
            get
            {
                return this.Message.GetString((int)ProjectorEncoder.AttributeName.PIBInfo);
            }
        }

        public string OptionCardInfo
        {
            get
            {
                return this.Message.GetString((int)
                    ProjectorEncoder.AttributeName.OptionCardInfo);
            }
        }

        public string BackplaneInfo
        {
            get
            {
                return this.Message.GetString((int)
                    ProjectorEncoder.AttributeName.BackplaneInfo);
            }
        }

        public string FaceplateBoardInfo
        {
            get
            {
                return this.Message.GetString((int)
                    ProjectorEncoder.AttributeName.FaceplateBoardInfo);
            }
        }

        public IList<string> ImageOrientationList
        {
            get
            {
                // Both a missing key and bytes that FromBytes cannot turn into a message yield a
                // new empty list, so this property never returns null.
                if (this.Message.KeyExists(
                    (int)ProjectorEncoder.AttributeName.ImageOrientationList))
                {
                    KlvMessage orientList = KlvMessage.FromBytes(this.Message.GetProperty(
                        (int)ProjectorEncoder.AttributeName.ImageOrientationList));
                    if (orientList != null)
                    {
                        return GetList(orientList);
                    }
                    else
                    {
                        return new List<string>();
                    }
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        public string ISOLanguage
        {
            get
            {
                return this.Message.GetString((int)ProjectorEncoder.AttributeName.ISOLanguage);
            }
        }

        /// <summary>
        /// Follows the same pattern as ImageOrientationList: the key is checked first, and a
        /// missing key or a null parse both give an empty list.
        /// </summary>
        public IList<string> LanguageList
        {
            get
            {
                if (this.Message.KeyExists(
                    (int)ProjectorEncoder.AttributeName.LanguageList))
                {
                    KlvMessage langList = KlvMessage.FromBytes(this.Message.GetProperty(
                        (int)ProjectorEncoder.AttributeName.LanguageList));
                    if (langList != null)
                    {
                        return GetList(langList);
                    }
                    else
                    {
                        return new List<string>();
                    }
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        public IList<string> LanguageListTrans
        {
            get
            {
                if (this.Message.KeyExists(
                    (int)ProjectorEncoder.AttributeName.LanguageListTrans))
                {
                    KlvMessage transList = KlvMessage.FromBytes(this.Message.GetProperty(
                        (int)ProjectorEncoder.AttributeName.LanguageListTrans));
                    if (transList != null)
                    {
                        return GetList(transList);
                    }
                    else
                    {
                        return new List<string>();
                    }
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        public IList<string> ScanTypeList
        {
            get
            {
                // Unlike the language and orientation lists, no KeyExists check is made first; the
                // only fallback is a null result from FromBytes, which gives an empty list.
                KlvMessage scanTypesKlv = KlvMessage.FromBytes(this.Message.GetProperty(
                    (int)ProjectorEncoder.AttributeName.ScanTypeList));
                if (scanTypesKlv != null)
                {
                    return GetList(scanTypesKlv);
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        public IList<string> InputList
        {
            get
            {
                KlvMessage list = KlvMessage.FromBytes(
                    this.Message.GetProperty((int)ProjectorEncoder.AttributeName.InputPortList));
                if (list != null)
                {
                    return GetList(list);
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Parsed like InputList but flattened with GetIntList, so its entries come back as
        /// integers rather than strings.
        /// </summary>
        public IList<int> InputIDList
        {
            get
            {
                KlvMessage list = KlvMessage.FromBytes(
                    this.Message.GetProperty((int)ProjectorEncoder.AttributeName.InputPortIDList));
                if (list != null)
                {
                    return GetIntList(list);
                }
                else
                {
                    return new List<int>();
                }
            }
        }

        public Dictionary<int, IList<string>> DataFormatLists
        {
            get
            {
                // Expects DataFormatLists as a nested message whose children are themselves string
                // lists.
                KlvMessage lists = ((KlvMessage)this.Message.GetMessage((int)
                    ProjectorEncoder.AttributeName.DataFormatLists));

                // The keys array is used only for its length: children are fetched by position 0
                // to n−1, and inner strings by 0 to m−1. The data must therefore be keyed
                // contiguously from 0, and the dictionary keys are those same positions. For
                // example, three children give dictionary keys 0, 1 and 2.
                int[] keys = ((KlvMessage)lists).GetMessageKeys();

                Dictionary<int, IList<string>> retVal = new Dictionary<int,
                    IList<string>>();
                for (int i = 0; i < keys.Length; i++)
                {
                    KlvMessage currentList = lists.GetMessage(i);
                    int[] currentListKeys = currentList.GetMessageKeys();
                    IList<string> currentStrList = new List<string>();

                    for (int j = 0; j < currentListKeys.Length; j++)
                    {
                        currentStrList.Add(currentList.GetString(j));
                    }
                    retVal[i] = currentStrList;

                }
                return retVal;
            }
        }
        public static IList<string> AvailablePullDownOffsetList
        {
            get
            {
                return new List<string>();
            }
        }
        public static IList<string> AvailablePullDownSequenceList
        {
            get
            {
                return new List<string>();
            }
        }

        public static IList<string> AvailableSMTPEBitFieldList
        {
            get
            {
                return new List<string>();
            }
        }

        public byte EMESettings
        {
            get
            {
                return this.Message.GetByte((int)ProjectorEncoder.AttributeName.EMESettings);
            }
        }

        public int ProjectorHours
        {
            get
            {
                return this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.TotalProjectorHours);
            }
        }

        public int ProjectorLampHours
        {
            get
            {
                return this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.TotalLampHours);
            }
        }

        public int EmergAutoOn
        {
            get
            {
                return this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.EmergencyAutoOn);
            }
        }

        public int Baud
        {
            get
            {
                return this.Message.GetInt32((int)ProjectorEncoder.AttributeName.BaudRate);
            }
        }

        public IList<string> BaudRateList
        {
            get
            {
                // Reads the list as a nested message with GetMessage rather than parsing raw bytes
                // through FromBytes as the other list properties do.
                KlvMessage listMessage = this.Message.GetMessage((int)
                    ProjectorEncoder.AttributeName.BaudRateList);
                return GetList(listMessage);
            }
        }

        public string MessageText
        {
            get
            {
                // Null signals that no MessageString attribute was sent, so callers can tell
                // "absent" apart from an empty string.
                string retVal = null;
                if (this.Message.KeyExists(
                    (int)ProjectorEncoder.AttributeName.MessageString))
                {
                    retVal = this.Message.GetString((int)
                        ProjectorEncoder.AttributeName.MessageString);
                }
                return retVal;
            }
        }

        public int VerticalFrequency
        {
            get
            {
                return this.Message.GetInt32((int)
                    ProjectorEncoder.AttributeName.VerticalFrequency);
            }
        }

        public ProjectorEncoder.DMDType DMDType
        {
            get
            {
                int dmd;
                dmd = this.Message.GetInt32((int)ProjectorEncoder.AttributeName.DMDType);
                // A raw 0 is always reported as NONE; any other value is cast unchanged, including
                // values the enum does not declare.
                if (0 == dmd)
                {
                    return ProjectorEncoder.DMDType.NONE;
                }
                return (ProjectorEncoder.DMDType)dmd;
            }
        }

        public DateTime RTC
        {
            get
            {
                return this.Message.GetDateTime((int)ProjectorEncoder.AttributeName.RTCTime);
            }
        }

        public DateTime TPCRTC
        {
            get
            {
                return this.Message.GetDateTime((int)ProjectorEncoder.AttributeName.TPCTime);
            }
        }

        public int ICPTotalDiskSpace
        {
            get
            {
                // -1 marks that DiskInfo is absent. Otherwise the nested value is divided with
                // integer truncation, so 1,048,575 reports 1023, not 1024.
                int retVal = -1;
                if (this.Message.KeyExists((int)ProjectorEncoder.AttributeName.DiskInfo))
                {
                    KlvMessage nestMessage = this.Message.GetMessage((int)
                        ProjectorEncoder.AttributeName.DiskInfo);
                    retVal = nestMessage.GetInt32((int)ProjectorEncoder.AttributeName.DiskTotal);
                    //got total disk space in kbytes, convert to megabytes
                    retVal = retVal / 1024;
                }
                return retVal;
            }
        }
        public int ICPFreeDiskSpace
        {
            get
            {
                // Uses the same -1 sentinel and truncating division as ICPTotalDiskSpace, but
                // reads DiskFree from the same nested DiskInfo message.
                int retVal = -1;
                if (this.Message.KeyExists((int)ProjectorEncoder.AttributeName.DiskInfo))
                {
                    KlvMessage nestMessage = this.Message.GetMessage((int)
                        ProjectorEncoder.AttributeName.DiskInfo);
                    retVal = nestMessage.GetInt32((int)ProjectorEncoder.AttributeName.DiskFree);
                    //got free disk space in kbytes, convert to megabytes
                    retVal = retVal / 1024;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Reads seven single-byte fields at fixed keys 118–124 of the given message and assembles
        /// a UTC DateTime from them.
        /// </summary>
        public static DateTime GetRTC(KlvMessage msg)
        {
            try
            {
                Int32 Year1, Year2, Month, Day, Hour, Minute, Second;
                Year1 = (msg.GetByte(118));
                Year2 = (msg.GetByte(119));
                Month = (msg.GetByte(120));
                Day = (msg.GetByte(121));
                Hour = (msg.GetByte(122));
                Minute = (msg.GetByte(123));
                Second = (msg.GetByte(124));

                // The year is split across two bytes as hundreds and remainder: a first byte of 12
                // and a second of 34 give year 1234.
                DateTime marsDateTime = new DateTime(
                    (Year1 * 100) + Year2,
                    Month,
                    Day,
                    Hour,
                    Minute,
                    Second,
                    DateTimeKind.Utc);
                return marsDateTime;
            }
            catch (Exception)
            {
                // Any failure falls back to the current time, such as a missing key or an
                // out-of-range part like month 13 or second 60. DateTime.Now has Kind Local,
                // unlike the Utc kind of a successful result.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Throws MissingFieldException when no message is attached instead of returning a default
        /// time. The static GetTPCDateTimeUTC does the actual read, so it can also be used without
        /// a decoder instance.
        /// </summary>
        public DateTime TPCDateTimeUTC
        {
            get
            {
                if (this.Message != null)
                {
                    return GetTPCDateTimeUTC(this.Message);
                }

                throw new System.MissingFieldException();
            }
        }

        public static DateTime GetTPCDateTimeUTC(KlvMessage msg)
        {
            return msg.GetDateTime(ProjectorEncoder.AttributeName.TPCDateTimeUTC);
        }

        public TimeZoneInfo TPCTimeZone
        {
            get
            {
                if (this.Message != null)
                {
                    return GetTPCTimeZone(this.Message);
                }

                throw new System.MissingFieldException();
            }
        }

        /// <summary>
        /// If no system zone has a matching standard name, FirstOrDefault yields null and
        /// FindSystemTimeZoneById runs. That call throws TimeZoneNotFoundException for an unknown
        /// id and ArgumentNullException for a null one. When several zones share a standard name,
        /// the first one in the system list wins.
        /// </summary>
        public static TimeZoneInfo GetTPCTimeZone(KlvMessage msg)
        {
            string id = msg.GetString(ProjectorEncoder.AttributeName.TPCTimeZone);
            // Looks up the zone by its standard name (what SetTPCTimeZone sends), then by its Id.
            return TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(zone => zone.StandardName == id) ?? TimeZoneInfo.FindSystemTimeZoneById(id);
        }


        /// <summary>
        /// Masks out the three 5-bit fields and shifts each down to start at bit 0. For example,
        /// 0x0C45 gives hardwareLevel 5 (0x0C45 &amp; 0x1F), moduleID 2 (0x040 &gt;&gt; 5) and
        /// revisionPCB 3 (0x0C00 &gt;&gt; 10).
        /// </summary>
        public static void SplitHardwareInfoParts(
            Int32 incoming,
            out int hardwareLevel,
            out int moduleID,
            out int revisionPCB )
        {
            hardwareLevel = incoming & bitsHardwareLevel;
            moduleID = ( incoming & bitsModuleID ) >> 5;
            revisionPCB = ( incoming & bitsPCBRevision ) >> 10;
        }

        /// <summary>
        /// Formats the split fields in the order module, revision, level, not the bit order.
        /// Continuing the 0x0C45 example, the result is "2.3.5".
        /// </summary>
        public static string GetHardwareInfoVersion( int incoming )
        {
            int hardwareLevel;
            int moduleID;
            int revisionPCB;

            SplitHardwareInfoParts(
                incoming,
                out hardwareLevel,
                out moduleID,
                out revisionPCB );

            return string.Format(
                CultureInfo.CurrentUICulture,
                "{0}.{1}.{2}",
                moduleID.ToString( CultureInfo.CurrentUICulture ),
                revisionPCB.ToString( CultureInfo.CurrentUICulture ),
                hardwareLevel.ToString( CultureInfo.CurrentUICulture ) );
        }

        /// <summary>
        /// Like the other TPC properties, throws MissingFieldException when no message is attached
        /// and leaves the read to the static GetTPCDST.
        /// </summary>
        public bool TPCDST
        {
            get
            {
                if (this.Message != null)
                {
                    return GetTPCDST(this.Message);
                }

                throw new System.MissingFieldException();
            }
        }

        public static bool GetTPCDST(KlvMessage msg)
        {
            bool retVal = false;

            retVal= msg.GetBool(ProjectorEncoder.AttributeName.TPCDST);

            return retVal;
        }

        #endregion
    }
}

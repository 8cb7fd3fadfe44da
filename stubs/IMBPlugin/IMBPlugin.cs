// Stand-in for the IMB device plug-in (IMBPlugin.dll): a plain media block that answers the status
// values Common's PluginManager and PluginOIDMaps ask for (numbers and states as text, as PluginManager
// reads them), and raises an alert through its host when the projector link drops. Loaded by
// PluginManager with no arguments, it reaches its host through PluginManager.GetInstance().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Common.IMBPlugin;
using PluginInterface;

namespace IMBPlugin
{
    public class Plugin : IIMBPlugin
    {
        private const int KeyICPCommsError = 331;

        private readonly IIMBPluginHost m_host;
        private readonly Dictionary<int, object> m_status = new Dictionary<int, object>();

        public Plugin()
        {
            m_host = PluginManager.GetInstance().GetPluginHost();
            m_status[200] = GetType().Assembly.GetName().Version.ToString();   // cdmbVersionsIMB
            m_status[208] = Environment.OSVersion.ToString();                 // cdmbVersionsOS
            m_status[300] = "0";                                               // playback stopped
            m_status[308] = "False";                                           // loop mode
            m_status[KeyICPCommsError] = (!m_host.GetProjectorPowerOn()).ToString();
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetTempPath()));
            m_status[400] = drive.TotalSize.ToString();                        // bytes
            m_status[401] = drive.AvailableFreeSpace.ToString();
            m_status[402] = drive.RootDirectory.FullName;

            // Network table: two rows of config, IP, mask and MAC from 500, 10 apart.
            var rows = NetworkInterface.GetAllNetworkInterfaces().Take(2).ToArray();
            for (int i = 0; i < rows.Length; i++)
            {
                var address = rows[i].GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                m_status[500 + i * 10] = rows[i].Name;
                m_status[501 + i * 10] = address != null ? address.Address.ToString() : string.Empty;
                m_status[502 + i * 10] = address != null && address.IPv4Mask != null ? address.IPv4Mask.ToString() : string.Empty;
                m_status[503 + i * 10] = rows[i].GetPhysicalAddress().ToString();
            }

            // One storage device at 4000: model, serial, firmware, temperature, alive, drive count,
            // description, CPU; drives from +10 and arrays from +410, 10 apart; array count at +400.
            m_status[610] = "1";
            string[] device = { "NAS-4", "SN0001", "2.1", "41", "true", "2", "content store", "7" };
            for (int i = 0; i < device.Length; i++)
            {
                m_status[4000 + i] = device[i];
            }
            for (int hd = 0; hd < 2; hd++)
            {
                string[] disk = { "disk " + (hd + 1), "HD-2000", "2000 GB", "35", "ok", "passed" };
                for (int i = 0; i < disk.Length; i++)
                {
                    m_status[4010 + hd * 10 + i] = disk[i];
                }
            }
            m_status[4400] = "1";
            string[] raid = { "content", "RAID1", "ext4", "2000 GB", "1500 GB", "ok" };
            for (int i = 0; i < raid.Length; i++)
            {
                m_status[4410 + i] = raid[i];
            }
        }

        public int TimeOffset { get; private set; }

        /// <summary>
        /// Answers the clock's UTC time (cdmbSystemTimeUTC, 5) when asked; the rest as last stored.
        /// </summary>
        public object GetStatusValue(int key)
        {
            if (key == 5)
            {
                return DateTime.UtcNow.ToString("u");
            }
            object value;
            return m_status.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// The media block loses its link to the projector's ICP when the projector goes off: alert
        /// (severity 3) on power off, cleared (1) on power on.
        /// </summary>
        public void ProjectorStateChanged(bool powerOn)
        {
            m_status[KeyICPCommsError] = (!powerOn).ToString();
            m_host.SendStatusAlert(KeyICPCommsError, powerOn ? "ICP communication restored" : "ICP communication lost", (byte)(powerOn ? 1 : 3));
        }

        /// <summary>
        /// Takes a UTC offset in minutes; offsets beyond the world's zones (+-14 h) are refused.
        /// </summary>
        public bool SetTimeOffset(int offset)
        {
            if (Math.Abs(offset) > 14 * 60)
            {
                return false;
            }
            TimeOffset = offset;
            return true;
        }

        /// <summary>
        /// Keeps the zone (cdmbSystemTimezone, 4) and whether DST is on (cdmbSystemDSTEnabled, 20,
        /// a number: 1 on, 2 off, as the host's other states).
        /// </summary>
        public void SetTimezone(string timezone, bool dstEnabled)
        {
            m_status[4] = timezone;
            m_status[20] = dstEnabled ? "1" : "2";
        }
    }
}

using System;
using PluginCommon;

namespace DesktopSuite
{
    /// <summary>
    /// A device in the main window's device list, as the user added it with AddEditDevice.
    /// </summary>
    public class ZenrolioDevice : IZenrolioDevice
    {
        public Version SoftwareVersion { get; set; }
        public ZenrolioDeviceType TypeID { get; set; }
        public ZenrolioDeviceModel ModelID { get; set; }
        public String DeviceName { get; set; }
        public String HostName { get; set; }
        public String IPAddress { get; set; }
        public Int32 Port { get; set; }
    }
}

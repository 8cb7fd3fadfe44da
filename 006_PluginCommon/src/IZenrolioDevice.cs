/*
 * Describes a device: its software version, its type and model identifiers, its name, and the host
 * name, IP address and port used to reach it.
 */
using System;
using System.Net;

namespace PluginCommon
{
    public interface IZenrolioDevice
    {
        Version SoftwareVersion { get; set; }
        ZenrolioDeviceType TypeID { get; set; }
        ZenrolioDeviceModel ModelID { get; set; }
        String DeviceName { get; set; }
        String HostName { get; set; }
        String IPAddress { get; set; }
        Int32 Port { get; set; }
    }
}

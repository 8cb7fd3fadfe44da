/*
 * Runs the singleton PluginManager against an http.server started through
 * FtpClientTests.StartServer, with fresh folders for the plug-in files, the served copy and a fake
 * SystemRoot. The main test downloads a newer IMBPlugin.dll, loads it while SystemRoot points at a
 * folder holding ngen.exe, then reads status values by OID, raises power alerts and changes the
 * time settings. PluginManager is process-wide and configured by Initialize, so each test calls
 * Initialize with its own folder and port before downloading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Common.IMBPlugin;
using PluginInterface;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The IMB plug-in host downloads IMBPlugin.dll (stubs/IMBPlugin) from an HTTP server on
    /// 127.0.0.1, installs it over the earlier one through ngen (stubs/Ngen), loads it, reads status
    /// values by OID, passes on its SNMP alerts, time and zone.
    /// </summary>
    public class IMBPluginHostTests
    {
        private static Process ServeFolder(string folder, out int port)
        {
            // A free port is picked first and placed on the server's command line.
            port = FtpClientTests.FreePort();
            return FtpClientTests.StartServer($"-m http.server {port} --bind 127.0.0.1 --directory \"{folder}\"", port);
        }

        private static void Stop(Process server)
        {
            // Killed and then awaited, so the port and served files are released before the next
            // steps.
            server.Kill();
            server.WaitForExit();
        }

        [Fact]
        public void PluginHostUpdatesThePluginAndServesStatusAlertsAndTime()
        {
            string files = FtpClientTests.NewFolder(), served = FtpClientTests.NewFolder(), systemRoot = FtpClientTests.NewFolder();
            string bin = AppDomain.CurrentDomain.BaseDirectory, systemRootBefore = Environment.GetEnvironmentVariable("SystemRoot");
            File.Copy(Path.Combine(bin, "IMBPlugin.dll"), Path.Combine(served, "IMBPlugin.dll"));
            // Builds a Framework folder under the fake SystemRoot to hold the copied ngen.exe.
            string framework = Directory.CreateDirectory(Path.Combine(systemRoot, "Microsoft.NET", "Framework", "v2.0.50727")).FullName;
            File.Copy(Path.Combine(bin, "ngen.exe"), Path.Combine(framework, "ngen.exe"));
            PluginManager manager = PluginManager.GetInstance();
            Process http = ServeFolder(served, out int port);
            IIMBPlugin plugin;
            try
            {
                PluginManager.Initialize(files, "127.0.0.1:" + port);
                Assert.Null(manager.GetPluginInstance());   // not there yet
                Assert.Null(manager.GetOIDStatusValue("cdmbVersionsIMB"));
                Assert.False(manager.ChangeTimeOffset(60));
                // An earlier plug-in (0.9) lies in place from a past run; the server has 1.0.
                AssemblyBuilder earlier = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("IMBPlugin") { Version = new Version(0, 9) }, AssemblyBuilderAccess.Save, files);
                earlier.DefineDynamicModule("IMBPlugin", "IMBPlugin.dll");
                // Written into the files folder as IMBPlugin.dll, so the download has an older
                // version to replace.
                earlier.Save("IMBPlugin.dll");
                Assert.True(manager.DownloadPlugin());
                Assert.False(manager.DownloadPlugin());     // that version is already waiting
                // Set only now, so the download runs with the real SystemRoot and only the load
                // sees the fake one.
                Environment.SetEnvironmentVariable("SystemRoot", systemRoot);
                plugin = manager.GetPluginInstance();
            }
            finally
            {
                // Runs in finally, so the server stops and SystemRoot is restored even if a
                // download check fails.
                Stop(http);
                Environment.SetEnvironmentVariable("SystemRoot", systemRootBefore);
            }
            // The replaced 0.9 file is kept as IMBPlugin.dll.old, and no .new file remains.
            Assert.Equal("0.9.0.0", AssemblyName.GetAssemblyName(Path.Combine(files, "IMBPlugin.dll.old")).Version.ToString());
            Assert.False(File.Exists(Path.Combine(files, "IMBPlugin.dll.new")));
            var alerts = new List<SNMPAlertEventArgs>();
            // Subscribed after loading, so only the alerts from the power calls below are
            // collected.
            manager.GetPluginHost().SNMPAlertEvent += (sender, e) => alerts.Add(e);

            Assert.Equal("IMBPlugin.Plugin", plugin.GetType().FullName);
            Assert.Equal("1.0.0.0", manager.GetOIDStatusValue("cdmbVersionsIMB"));
            Assert.Equal(0, manager.GetOIDStatusValue("cdmbPlaybackState"));
            Assert.Equal(2, manager.GetOIDStatusValue("cdmbPlaybackLoopMode"));   // Boolean false: cdmbStateOff
            Assert.Equal(-999, manager.GetOIDStatusValue("cdmbSystemCPULoadPercent"));
            // The total size of the drive holding the temp path, in MB rounded to the nearest: 0.5
            // is added before truncating, so 1.6 becomes 2.
            Assert.Equal((int)(0.5 + new DriveInfo(Path.GetPathRoot(Path.GetTempPath())).TotalSize / 1048576.0),
                         manager.GetOIDStatusValue("cdmbStoragePrimaryDiskTotalMBytes"));
            Assert.Equal(new[] { 1, 2 }, manager.GetOIDStatusValue("cdmbNetworkIndex"));
            Assert.Equal(new object[] { "2" }, manager.GetOIDStatusValue("cdmbNASHDCount"));
            // Table values come as arrays of rows, and each of these has a single row.
            Assert.Equal(new[] { "HD-2000", "HD-2000" }, ((object[][])manager.GetOIDStatusValue("cdmbHDModel")).Single());
            Assert.Equal(new[] { "passed", "passed" }, ((object[][])manager.GetOIDStatusValue("cdmbHDSmartStatus")).Single());
            Assert.Equal(new[] { "RAID1" }, ((object[][])manager.GetOIDStatusValue("cdmbRAIDLevel")).Single());

            manager.SetProjectorPowerOn(true);    // nothing raised yet, so nothing to clear
            manager.SetProjectorPowerOn(false);
            // Powering off raises the comms error status.
            Assert.Equal(1, manager.GetOIDStatusValue("cdmbPlaybackICPCommsError"));
            manager.SetProjectorPowerOn(true);
            // Exactly two alerts arrive, the error and then its clearing; the first power-on
            // raised nothing.
            Assert.Equal(new[] { "cdmbNotifyPlaybackICPCommsError", "cdmbNotifyPlaybackICPCommsErrorCleared" }, alerts.Select(a => a.getOID()));
            Assert.Equal(new byte[] { 3, 1 }, alerts.Select(a => a.getSeverity()));

            Assert.True(manager.ChangeTimeOffset(60));
            // An offset of 60 is accepted, but 15 * 60 is refused.
            Assert.False(manager.ChangeTimeOffset(15 * 60));
            manager.updateTimeData("Europe/Berlin", true);
            Assert.Equal("Europe/Berlin", manager.GetOIDStatusValue("cdmbSystemTimezone"));
            Assert.Equal(1, manager.GetOIDStatusValue("cdmbSystemDSTEnabled"));
            // The UTC time text must parse to a moment within the last five seconds.
            Assert.InRange(DateTime.Parse((string)manager.GetOIDStatusValue("cdmbSystemTimeUTC"), null, DateTimeStyles.AdjustToUniversal),
                           DateTime.UtcNow.AddSeconds(-5), DateTime.UtcNow);
        }

        [Fact]
        public void DownloadFailsWhenTheServerLacksThePluginOrIsDown()
        {
            string files = FtpClientTests.NewFolder();
            Process http = ServeFolder(FtpClientTests.NewFolder(), out int port);
            PluginManager.Initialize(files, "127.0.0.1:" + port);
            try
            {
                // The served folder is empty, so the plug-in file is not found.
                Assert.False(PluginManager.GetInstance().DownloadPlugin());
            }
            finally
            {
                Stop(http);
            }
            // With the server stopped the download also fails, and neither failure leaves an
            // IMBPlugin.dll.new behind.
            Assert.False(PluginManager.GetInstance().DownloadPlugin());
            Assert.False(File.Exists(Path.Combine(files, "IMBPlugin.dll.new")));
        }
    }
}

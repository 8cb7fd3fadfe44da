using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Common.IMBPlugin;
using PluginInterface;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// Job 14: the IMB plug-in host downloads IMBPlugin.dll (stubs/IMBPlugin) from an HTTP server on
    /// 127.0.0.1, loads it, reads status values by OID, passes on its SNMP alerts, time and zone.
    /// </summary>
    public class IMBPluginHostTests
    {
        private static Process ServeFolder(string folder, out int port)
        {
            port = FtpClientTests.FreePort();
            return FtpClientTests.StartServer($"-m http.server {port} --bind 127.0.0.1 --directory \"{folder}\"", port);
        }

        private static void Stop(Process server)
        {
            server.Kill();
            server.WaitForExit();
        }

        [Fact]
        public void PluginHostLoadsThePluginAndServesStatusAlertsAndTime()
        {
            string files = FtpClientTests.NewFolder(), served = FtpClientTests.NewFolder();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IMBPlugin.dll"), Path.Combine(served, "IMBPlugin.dll"));
            PluginManager manager = PluginManager.GetInstance();
            Process http = ServeFolder(served, out int port);
            try
            {
                PluginManager.Initialize(files, "127.0.0.1:" + port);
                Assert.Null(manager.GetPluginInstance());   // not there yet
                Assert.Null(manager.GetOIDStatusValue("cdmbVersionsIMB"));
                Assert.False(manager.ChangeTimeOffset(60));
                Assert.True(manager.DownloadPlugin());
                Assert.False(manager.DownloadPlugin());     // that version is already waiting
            }
            finally
            {
                Stop(http);
            }
            // The download waits as IMBPlugin.dll.new for the Windows-only ngen step; put it in place here.
            File.Move(Path.Combine(files, "IMBPlugin.dll.new"), Path.Combine(files, "IMBPlugin.dll"));
            var alerts = new List<SNMPAlertEventArgs>();
            manager.GetPluginHost().SNMPAlertEvent += (sender, e) => alerts.Add(e);

            IIMBPlugin plugin = manager.GetPluginInstance();
            Assert.Equal("IMBPlugin.Plugin", plugin.GetType().FullName);
            Assert.Equal("1.0.0.0", manager.GetOIDStatusValue("cdmbVersionsIMB"));
            Assert.Equal(0, manager.GetOIDStatusValue("cdmbPlaybackState"));
            Assert.Equal(2, manager.GetOIDStatusValue("cdmbPlaybackLoopMode"));   // Boolean false: cdmbStateOff
            Assert.Equal(-999, manager.GetOIDStatusValue("cdmbSystemCPULoadPercent"));
            Assert.Equal((int)(0.5 + new DriveInfo(Path.GetPathRoot(Path.GetTempPath())).TotalSize / 1048576.0),
                         manager.GetOIDStatusValue("cdmbStoragePrimaryDiskTotalMBytes"));
            Assert.Equal(new[] { 1, 2 }, manager.GetOIDStatusValue("cdmbNetworkIndex"));
            Assert.Equal(new object[] { "2" }, manager.GetOIDStatusValue("cdmbNASHDCount"));
            Assert.Equal(new[] { "HD-2000", "HD-2000" }, ((object[][])manager.GetOIDStatusValue("cdmbHDModel")).Single());
            Assert.Equal(new[] { "passed", "passed" }, ((object[][])manager.GetOIDStatusValue("cdmbHDSmartStatus")).Single());
            Assert.Equal(new[] { "RAID1" }, ((object[][])manager.GetOIDStatusValue("cdmbRAIDLevel")).Single());

            manager.SetProjectorPowerOn(true);    // nothing raised yet, so nothing to clear
            manager.SetProjectorPowerOn(false);
            Assert.Equal(1, manager.GetOIDStatusValue("cdmbPlaybackICPCommsError"));
            manager.SetProjectorPowerOn(true);
            Assert.Equal(new[] { "cdmbNotifyPlaybackICPCommsError", "cdmbNotifyPlaybackICPCommsErrorCleared" }, alerts.Select(a => a.getOID()));
            Assert.Equal(new byte[] { 3, 1 }, alerts.Select(a => a.getSeverity()));

            Assert.True(manager.ChangeTimeOffset(60));
            Assert.False(manager.ChangeTimeOffset(15 * 60));
            manager.updateTimeData("Europe/Berlin", true);
            Assert.Equal("Europe/Berlin", plugin.GetType().GetProperty("Timezone").GetValue(plugin));
        }

        [Fact]
        public void DownloadFailsWhenTheServerLacksThePluginOrIsDown()
        {
            string files = FtpClientTests.NewFolder();
            Process http = ServeFolder(FtpClientTests.NewFolder(), out int port);
            PluginManager.Initialize(files, "127.0.0.1:" + port);
            try
            {
                Assert.False(PluginManager.GetInstance().DownloadPlugin());
            }
            finally
            {
                Stop(http);
            }
            Assert.False(PluginManager.GetInstance().DownloadPlugin());
            Assert.False(File.Exists(Path.Combine(files, "IMBPlugin.dll.new")));
        }
    }
}

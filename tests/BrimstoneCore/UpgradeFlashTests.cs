using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using BrimstoneCore.Upgrade;
using Common.Logging;
using ProjectorStandIn;
using Xunit;
using static BrimstoneCore.Upgrade.UpgradeBase;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// S-record firmware to the NIOS board, router images, router TFTP drop, against the projector stand-in.
    /// </summary>
    public class UpgradeFlashTests : IDisposable
    {
        /// <summary>
        /// The key under which the test reads back the NIOS blocks that the device stored.
        /// </summary>
        private const byte cNiosUpgradeKey = 0x99;

        private readonly ProjectorDevice m_Device = new ProjectorDevice();
        private readonly List<IDisposable> m_Links = new List<IDisposable>();
        /// <summary>
        /// Each test instance writes its files into its own folder under the temp path.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "UpgradeFlashTests", Guid.NewGuid().ToString("N"));

        public UpgradeFlashTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            m_Links.ForEach(link => link.Dispose());
            m_Device.Dispose();
        }

        /// <summary>
        /// The negotiation handler completes the negotiation as soon as it is asked. The method
        /// then waits up to 5 s for the link to be both connected and negotiated.
        /// </summary>
        private NiosCommunication StartNios()
        {
            NiosCommunication nios = new NiosCommunication(string.Empty, 115200, "127.0.0.1", m_Device.StartNios(0), string.Empty, 0);
            m_Links.Add(nios);
            nios.OnNegotiation = (sender, e) => nios.NegotiationComplete();
            Assert.True(nios.Start(ProjectorEncoder.CommunicationLinkType.TCPIP));
            Assert.True(SpinWait.SpinUntil(() => nios.IsConnected && nios.IsNegotiationComplete, 5000));
            return nios;
        }

        /// <summary>
        /// The count byte is the data length plus 4 address bytes plus 1 checksum byte, so 32 data
        /// bytes give 37, which is 0x25. The address is written as 8 hex digits and the checksum is
        /// taken over the body.
        /// </summary>
        private static string S3(int address, byte[] data)
        {
            string body = (data.Length + 5).ToString("X2") + address.ToString("X8") + BitConverter.ToString(data).Replace("-", "");
            return "S3" + body + SRecordLibrary.CalculateChecksum(body).ToString("X2");
        }

        /// <summary>
        /// 45 records of 32 bytes from 0x1000 make a full 1280-byte block and a short one; a bad
        /// checksum on the last record stops the upload before the second block.
        /// </summary>
        [Theory]
        [InlineData(false, UpgradeState.Done)]
        [InlineData(true, UpgradeState.Aborted)]
        public void SRecordFileIsFlashedToNiosInBlocks(bool badChecksum, UpgradeState end)
        {
            // 1440 bytes in all, enough for 45 records of 32 bytes.
            byte[] image = Enumerable.Range(0, 45 * 32).Select(i => (byte)(i * 7)).ToArray();
            var lines = new List<string> { "S00600004844521B" };
            lines.AddRange(Enumerable.Range(0, 45).Select(i => S3(0x1000 + i * 32, image.Skip(i * 32).Take(32).ToArray())));
            if (badChecksum)
            {
                // Index 45 holds the last S3 record, because index 0 is the S0 header. Its
                // checksum is replaced with 00.
                lines[45] = lines[45].Substring(0, lines[45].Length - 2) + "00";
            }
            // An S7 end record with start address 0x1000.
            lines.Add("S70500001000EA");
            string file = Path.Combine(m_Folder, "nios.srec");
            File.WriteAllLines(file, lines);

            using (var upgrade = new SRecordUpgradeNios(StartNios()))
            {
                var seen = UpgradeTests.Run(upgrade, () => upgrade.Start(file), end);

                Assert.Equal(end, seen.Last().Item1);
                Assert.All(seen, e => Assert.InRange(e.Item2, 0, 100));
                // The first block holds 40 records of 32 bytes, which is bytes 0 to 1279 of the
                // image.
                Assert.Equal(image.Take(1280), m_Device.GetValue(cNiosUpgradeKey, 0));
                if (badChecksum)
                {
                    Assert.Equal(UpgradeState.Error, seen[seen.Count - 2].Item1);
                    // With the bad checksum the second block is never written, and the state just
                    // before Aborted is Error.
                    Assert.Null(m_Device.GetValue(cNiosUpgradeKey, 1280));
                }
                else
                {
                    // The second block holds the last 5 records, 160 bytes, padded with 1120 zero
                    // bytes to a full 1280.
                    Assert.Equal(image.Skip(1280).Concat(new byte[1280 - 160]), m_Device.GetValue(cNiosUpgradeKey, 1280));
                }
            }
        }

        [Fact]
        public void RouterImageIsFlashedInChunks()
        {
            byte[] image = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            string file = Path.Combine(m_Folder, "syscfg.bin");
            File.WriteAllBytes(file, image);
            RouterCommunication router = new RouterCommunication(string.Empty, 0, "127.0.0.1", m_Device.StartNios(0));
            m_Links.Add(router);
            Assert.True(router.Start(ProjectorEncoder.CommunicationLinkType.TCPIP));
            Assert.True(SpinWait.SpinUntil(() => router.IsConnected, 5000));
            router.NegotiationComplete();

            var errors = new List<string>();
            var log = new RemoteClientLogHandler();
            // Collects log lines that start with "Error", so the test can check that the upgrade
            // logged none.
            log.LogEventReady += (sender, e) => { lock (errors) if (e.LogString.StartsWith("Error")) errors.Add(e.LogString); };
            LogManager.Instance.AddLogWriter(log);
            using (var upgrade = new BinaryUpgradeRouter(router, BinaryUpgradeRouter.EFileType.UBOOT_SYSFS))
            {
                var seen = UpgradeTests.Run(upgrade, () => upgrade.Start(file));
                LogManager.Instance.RemoveLogWriter(log);
                Assert.Empty(errors);

                Assert.Equal(Tuple.Create(UpgradeState.Done, (byte)100), seen.Last());
                Assert.Contains(UpgradeState.Transferring, seen.Select(e => e.Item1));
                // The chunk stored at offset 2048 holds the last 952 bytes of the 3000-byte image.
                Assert.Equal(image.Skip(2048), m_Device.GetValue((byte)EncoderId.RouterUpgrade, 2048));
            }
        }

        [Fact]
        public void RouterTftpDropCopiesImagesAndCompletesOnTheBoardsAnswer()
        {
            string previous = Directory.GetCurrentDirectory();
            Directory.CreateDirectory(Path.Combine(m_Folder, "C:/TFTPServer"));
            // The current directory is process-wide. Setting it to the test folder makes the
            // relative image names resolve there, and finally puts it back.
            Directory.SetCurrentDirectory(m_Folder);
            try
            {
                File.WriteAllText("u-boot.bin", "boot");
                File.WriteAllText("sysfs.bin", "fs");
                using (var upgrade = new RouterUpgrade(StartNios()))
                {
                    // Passes null as the first argument and then the two image files.
                    var seen = UpgradeTests.Run(upgrade, () => upgrade.Start(null, "u-boot.bin", "sysfs.bin"));

                    Assert.Equal(Tuple.Create(UpgradeState.Done, (byte)100), seen.Last());
                    Assert.Equal("boot", File.ReadAllText(RouterUpgrade.TFTP_Path + "u-boot.bin"));
                    Assert.Equal(BitConverter.GetBytes(6), m_Device.GetValue(154, 0));
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
            }
        }
    }
}

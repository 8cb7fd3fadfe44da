/*
 * Tests FtpClient against a pyftpdlib server that python3 runs for each test instance. xUnit
 * creates a new instance per test, so every test gets its own server, port and temporary root
 * folder, and Dispose kills the server. The upload test checks progress callbacks, listing,
 * content and deletes. The failure test checks which refusals give false and which throw.
 * NewFolder, FreePort and StartServer are internal static so other test classes can use them; the
 * NIOS failover test uses FreePort.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// FtpClient against an FTP server (Debian's pyftpdlib) that each test starts on 127.0.0.1.
    /// </summary>
    public sealed class FtpClientTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the root folder and port already
        /// exist when the server arguments are built.
        /// </summary>
        private readonly string m_Root = NewFolder();
        private readonly int m_Port = FreePort();
        private readonly Process m_Server;

        public FtpClientTests()
        {
            m_Server = StartServer($"-m pyftpdlib -i 127.0.0.1 -p {m_Port} -w -u user -P secret -d \"{m_Root}\"", m_Port);
        }

        /// <summary>
        /// Starts a Python server (Debian's python3) and waits until it listens on the port.
        /// </summary>
        internal static Process StartServer(string arguments, int port)
        {
            // Standard error is redirected and read asynchronously with an empty handler, so its
            // pipe keeps draining and the server does not block on its own log output.
            var info = new ProcessStartInfo("/usr/bin/python3", arguments) { UseShellExecute = false, RedirectStandardError = true };
            Process server = Process.Start(info);
            server.ErrorDataReceived += (sender, e) => { };
            server.BeginErrorReadLine();
            WaitForPort(port);
            return server;
        }

        public void Dispose()
        {
            m_Server.Kill();
            m_Server.WaitForExit();
        }

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CommonTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        internal static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once and only
            // the number is returned.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForPort(int port)
        {
            // Tries to connect every 100 ms. The exception filter catches only while i < 100, so
            // after 101 refused attempts, about 10 seconds, the SocketException escapes.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        private string NewSource()
        {
            string source = NewFolder();
            // a.txt is 9 bytes and b.bin is 70000 bytes of i modulo 256, 70009 bytes in all, which
            // the upload assertion expects.
            File.WriteAllText(Path.Combine(source, "a.txt"), " hello \r\n");
            File.WriteAllBytes(Path.Combine(source, "b.bin"), Enumerable.Range(0, 70000).Select(i => (byte)i).ToArray());
            return source;
        }

        [Fact]
        public void FtpClientUploadsListsDownloadsAndDeletes()
        {
            string source = NewSource();
            var client = new FtpClient("ftp://127.0.0.1/", "user", "secret", m_Port);
            long sent = 0, total = 0;
            int completed = 0;
            client.OnUploadProgressChanged += (s, t) => { sent = s; total = t; };
            client.OnUploadComplete += () => completed++;

            Assert.True(client.UploadDirectory(source, "site"));
            // The last progress report has sent and total both equal to 70009, and the completion
            // event fires once per file.
            Assert.Equal((70009L, 70009L, 2), (sent, total, completed));
            // Again into the folder that now exists, while another reader holds a source file open.
            using (File.Open(Path.Combine(source, "a.txt"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.True(client.UploadDirectory(source, "site"));
            }
            // Sorted, because the server's listing order is not relied on.
            Assert.Equal(new[] { "a.txt", "b.bin" }, client.ListDirectory("site/").OrderBy(n => n));
            Assert.Equal(File.ReadAllBytes(Path.Combine(source, "b.bin")), File.ReadAllBytes(Path.Combine(m_Root, "site", "b.bin")));

            string local = Path.Combine(source, "copy.bin");
            client.DownloadFile(new Uri($"ftp://127.0.0.1:{m_Port}/site/b.bin"), local);
            Assert.Equal(File.ReadAllBytes(Path.Combine(source, "b.bin")), File.ReadAllBytes(local));
            // A port written in the address wins over the default one.
            Assert.Equal("hello", new FtpClient($"ftp://127.0.0.1:{m_Port}/", "user", "secret").GetFileContents("site/a.txt"));

            Assert.True(client.DeleteFile("site/a.txt"));
            Assert.True(client.DeleteFile("site/b.bin"));
            Assert.True(client.DeleteDirectory("site"));
            // After the deletes, the root listing is empty.
            Assert.Empty(client.ListDirectory(string.Empty));
        }

        [Fact]
        public void RefusedLoginsAndTransfersGiveFalseOrThrow()
        {
            string source = NewSource();
            var client = new FtpClient("ftp://127.0.0.1/", "user", "secret", m_Port);

            // A wrong password makes UploadFile return false rather than throw.
            Assert.False(new FtpClient("ftp://127.0.0.1/", "user", "wrong", m_Port).UploadFile(Path.Combine(source, "a.txt"), "a.txt"));
            Assert.False(client.UploadAllFilesInDirectory(source, "missing"));
            // Deleting a missing file throws a WebException instead of returning false.
            Assert.Throws<WebException>(() => client.DeleteFile("missing.txt"));
            // None of the refused calls left anything in the server's root.
            Assert.Empty(Directory.GetFileSystemEntries(m_Root));
        }
    }
}

/*
 * Runs the upgrade classes end to end inside throwaway working folders and checks the events they
 * raise. Run and Extract subscribe to the event before starting any work. They queue each event
 * into a BlockingCollection and drain it on the test thread until a terminal state arrives, so the
 * assertions always run on a finished list. MakePackage builds a real 7z package with the external
 * 7-Zip tool, a TDES-encrypted firmware file and a SHA-1 signature list, and the extraction tests
 * feed it to UpgradePackageExtractor. The ICP and Enigma tests set static fields on ICP.Install
 * and Enigma.Install before starting, so those values are shared by every test in the process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrimstoneCore.Encoders;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Upgrade;
using Common.Crypto;
using TIApi;
using TIApi.TIEnigma;
using Xunit;
using static BrimstoneCore.Upgrade.UpgradeBase;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// Package extraction, Enigma/ICP installs, Enigma telnet, TPC installer, simulator.
    /// </summary>
    public class UpgradeTests
    {
        /// <summary>
        /// A temp folder made the working directory, holding the Windows folders the code names.
        /// </summary>
        private sealed class WorkFolder : IDisposable
        {
            /// <summary>
            /// This is captured by the field initialiser, which runs before the constructor changes
            /// the working directory, so Dispose can restore the caller's directory.
            /// </summary>
            private readonly string m_Previous = Directory.GetCurrentDirectory();
            /// <summary>
            /// A GUID-named folder under the system temp path is made for each instance, so
            /// repeated or parallel runs never share files.
            /// </summary>
            public readonly string Root = Path.Combine(Path.GetTempPath(), "UpgradeTests", Guid.NewGuid().ToString("N"));

            /// <summary>
            /// Names such as "C:" or "D:/…" are created as ordinary subfolders of Root. Where such
            /// paths are relative, as on Unix, code that writes to C:/VersionInfo then lands inside
            /// Root.
            /// </summary>
            public WorkFolder(params string[] folders)
            {
                Directory.CreateDirectory(Root);
                foreach (string folder in folders)
                {
                    Directory.CreateDirectory(Path.Combine(Root, folder));
                }
                // This is set only after every folder exists. The working directory is
                // process-wide, so it stays changed until Dispose.
                Directory.SetCurrentDirectory(Root);
            }

            /// <summary>
            /// Returns the full path, which the tests pass to Start as the upgrade file.
            /// </summary>
            public string Write(string name, string text)
            {
                string path = Path.Combine(Root, name);
                File.WriteAllText(path, text);
                return path;
            }

            public void Dispose()
            {
                Directory.SetCurrentDirectory(m_Previous);
            }
        }

        /// <summary>
        /// Starts the upgrade and collects its events up to Done or the given end (Error).
        /// </summary>
        internal static List<Tuple<UpgradeState, byte>> Run(UpgradeBase upgrade, Action start, UpgradeState end = UpgradeState.Error)
        {
            // An unbounded queue between the upgrade's event thread and this thread; TryTake
            // blocks instead of polling.
            var events = new BlockingCollection<Tuple<UpgradeState, byte>>();
            // Subscribed before start() so that no early event is lost.
            upgrade.OnUpgradeEvent += (sender, state, progress) => events.Add(Tuple.Create(state, progress));
            start();
            var seen = new List<Tuple<UpgradeState, byte>>();
            Tuple<UpgradeState, byte> last;
            do
            {
                // The 30 s limit applies from the previous event, not to the whole run, so a
                // silent upgrade fails with this message instead of hanging.
                Assert.True(events.TryTake(out last, 30000), "no upgrade event");
                seen.Add(last);
            } while (last.Item1 != UpgradeState.Done && last.Item1 != end);
            return seen;
        }

        private static void SevenZip(string folder, string archive, params string[] files)
        {
            // Uses 7zz when it exists in /usr/bin; otherwise 7z must be on PATH.
            string tool = File.Exists("/usr/bin/7zz") ? "7zz" : "7z";
            // Adds the files to a 7z archive while run in folder; -bso0 and -bsp0 silence the
            // normal and progress output. The archive path is quoted but the file names are joined
            // unquoted, so they must contain no spaces.
            var info = new ProcessStartInfo(tool, "a -t7z -bso0 -bsp0 \"" + archive + "\" " + string.Join(" ", files)) { WorkingDirectory = folder, UseShellExecute = false };
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                // A failed 7-Zip run stops the test before a half-built package is used.
                Assert.Equal(0, process.ExitCode);
            }
        }

        private static string Sha1(string path)
        {
            return SHA1File.SHA1HashFile(path);
        }

        /// <summary>
        /// Builds test.pkg: signatures, version info, an encrypted firmware file and a Components archive.
        /// </summary>
        private static string MakePackage(WorkFolder work, bool goodHash)
        {
            // A staging folder whose files make up the package; the plain fw.bin stays outside it,
            // so only the encrypted copy is packed.
            string src = Path.Combine(work.Root, "src");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "comp.txt"), "component");
            // Components is itself a 7z archive, packed first and then renamed without the .7z
            // extension, so the signature list and the package refer to it by the bare name.
            SevenZip(src, "Components.7z", "comp.txt");
            File.Move(Path.Combine(src, "Components.7z"), Path.Combine(src, "Components"));
            File.WriteAllText(Path.Combine(work.Root, "fw.bin"), "firmware image");
            // Only fw.bin.enc is packed; extraction must decrypt it back to fw.bin, which the
            // success test checks by reading "firmware image".
            Assert.True(TDESFile.EncryptData(Path.Combine(work.Root, "fw.bin"), Path.Combine(src, "fw.bin.enc")));
            // The hash is of the plain firmware, not the encrypted file. When goodHash is false,
            // forty '0' characters are written instead, so fw.bin fails verification while
            // Components still matches.
            string fwHash = goodHash ? Sha1(Path.Combine(work.Root, "fw.bin")) : new string('0', 40);
            // One name=hash line per file, where each name is the file's name after unpacking.
            File.WriteAllText(Path.Combine(src, "Signatures.sha1"), "fw.bin=" + fwHash + "\nComponents=" + Sha1(Path.Combine(src, "Components")) + "\n");
            // BUILD is the package build and each other key gives a file's version, which shows up
            // later as FileDetails["fw.bin"].Version == "4.5".
            File.WriteAllText(Path.Combine(src, "VersionInfo"), "[VersionInfo]\nBUILD=1.2.3\nfw.bin=4.5\n");
            // The package goes to Root as test.pkg, outside src.
            SevenZip(src, Path.Combine(work.Root, "test.pkg"), "Signatures.sha1", "VersionInfo", "fw.bin.enc", "Components");
            return Path.Combine(work.Root, "test.pkg");
        }

        private static List<Tuple<UpgradeEncoder.ExtractState, byte>> Extract(UpgradePackageExtractor extractor, string package, string repository)
        {
            var events = new BlockingCollection<Tuple<UpgradeEncoder.ExtractState, byte>>();
            // The error argument is ignored; only the state and progress are recorded.
            extractor.OnExtractStatus += (sender, state, progress, error) => events.Add(Tuple.Create(state, progress));
            extractor.DeleteAllExtractedPkgDirectories();   // else a package of the same name counts as extracted already
            // A false return fails the test before any waiting; the results arrive only through
            // the events drained below.
            Assert.True(extractor.BeginExtraction(package, repository, UpgradePackageExtractor.ExtractedPkgParentPath));
            var seen = new List<Tuple<UpgradeEncoder.ExtractState, byte>>();
            Tuple<UpgradeEncoder.ExtractState, byte> last;
            do
            {
                Assert.True(events.TryTake(out last, 30000), "no extraction event");
                seen.Add(last);
            } while (last.Item1 != UpgradeEncoder.ExtractState.Complete && last.Item1 != UpgradeEncoder.ExtractState.Failure);
            return seen;
        }

        [Fact]
        public void PackageIsExtractedDecryptedVerifiedAndExpanded()
        {
            // "C:" exists so that the write of C:/VersionInfo has a folder to land in, and repo
            // receives the copied package.
            using (var work = new WorkFolder("C:", "repo"))
            {
                var extractor = new UpgradePackageExtractor();
                var seen = Extract(extractor, MakePackage(work, true), Path.Combine(work.Root, "repo"));

                Assert.Equal(Tuple.Create(UpgradeEncoder.ExtractState.Complete, (byte)100), seen.Last());
                var states = seen.Select(e => e.Item1).Distinct().ToArray();
                // Distinct keeps the order of first appearance, so this checks that the stages run
                // in exactly this sequence, each at least once.
                Assert.Equal(new[] { UpgradeEncoder.ExtractState.Extracting, UpgradeEncoder.ExtractState.Copying, UpgradeEncoder.ExtractState.Decrypting,
                                     UpgradeEncoder.ExtractState.Verifying, UpgradeEncoder.ExtractState.Expanding, UpgradeEncoder.ExtractState.Complete }, states);
                // Progress never decreases across all events, including where one stage changes to
                // the next.
                Assert.Equal(seen.Select(e => e.Item2).OrderBy(p => p), seen.Select(e => e.Item2));
                string dir = extractor.ExtractionLocation;
                Assert.Equal("firmware image", File.ReadAllText(Path.Combine(dir, "fw.bin")));
                Assert.Equal("component", File.ReadAllText(Path.Combine(dir, "comp.txt")));
                // The signature and version files are used up: they are absent from the extraction
                // folder, tpc_sg.fl and tpc_vers.fl are present, and the version text is also
                // written to C:/VersionInfo.
                Assert.True(File.Exists(Path.Combine(dir, "tpc_sg.fl")) && File.Exists(Path.Combine(dir, "tpc_vers.fl")));
                Assert.False(File.Exists(Path.Combine(dir, "Signatures.sha1")) || File.Exists(Path.Combine(dir, "VersionInfo")));
                Assert.Contains("BUILD=1.2.3", File.ReadAllText("C:/VersionInfo"));
                // The original package is also copied into the repository folder.
                Assert.True(File.Exists(Path.Combine(work.Root, "repo", "test.pkg")));
                Assert.Equal("4.5", extractor.FileDetails["fw.bin"].Version);
                Assert.True(extractor.FileDetails["fw.bin"].PassVerify);
                Assert.Equal("test.pkg", UpgradePackageExtractor.GetCurrentExtractedUpgradePkgFileName());
            }
        }

        [Fact]
        public void PackageWithWrongHashFailsAndIsRemoved()
        {
            using (var work = new WorkFolder("C:", "repo"))
            {
                var extractor = new UpgradePackageExtractor();
                var seen = Extract(extractor, MakePackage(work, false), Path.Combine(work.Root, "repo"));

                Assert.Equal(UpgradeEncoder.ExtractState.Failure, seen.Last().Item1);
                Assert.False(extractor.FileDetails["fw.bin"].PassVerify);
                Assert.True(SpinWait.SpinUntil(() => !Directory.Exists(extractor.ExtractionLocation), 5000));   // removed after Failure is sent
            }
        }

        [Fact]
        public void IcpInstallRunsToDone()
        {
            using (var work = new WorkFolder())
            {
                // These fields are static, so they are set explicitly to clear anything an earlier
                // test left.
                ICP.Install.Failure = null;
                ICP.Install.MainVersion = "ICP 1.0 (20)";
                // The expected version matches the first line of the package file written below.
                var upgrade = new ICPUpgrade("ICP 2.0 (21)");
                var seen = Run(upgrade, () => upgrade.Start(work.Write("icp.pkg", "ICP 2.0 (21)\npackage")));

                Assert.Equal(Tuple.Create(UpgradeState.Done, (byte)100), seen.Last());
                // The number in parentheses of the version running before the install: 20 from
                // "ICP 1.0 (20)".
                Assert.Equal(20, upgrade.BuildNumberAtStart());
                Assert.Equal("ICP 2.0 (21)", ICP.ICPVersions.GetICPSoftwareMainVersion());
            }
        }

        [Fact]
        public void IcpLoadFailureTriesBothSlotsAsksForResetAndFails()
        {
            using (var work = new WorkFolder())
            {
                // A non-null Failure makes the install fail; the message itself is not checked.
                ICP.Install.Failure = "bad package";
                ICP.Install.MainVersion = "ICP 1.0 (20)";
                try
                {
                    var upgrade = new ICPUpgrade("ICP 2.0 (21)");
                    var seen = Run(upgrade, () => upgrade.Start(work.Write("icp.pkg", "ICP 2.0 (21)\npackage")));

                    // NeedToResetICP appears somewhere in the sequence, not necessarily last, and
                    // the run still ends in Error.
                    Assert.Contains(UpgradeState.NeedToResetICP, seen.Select(e => e.Item1));
                    Assert.Equal(UpgradeState.Error, seen.Last().Item1);
                    Assert.Equal("ICP 1.0 (20)", ICP.ICPVersions.GetICPSoftwareMainVersion());
                }
                finally
                {
                    // Restored so that later tests in the same process see no failure.
                    ICP.Install.Failure = null;
                }
            }
        }

        /// <summary>
        /// The module's telnet output is captured on 127.0.0.1 while the install runs; builds up to 11 are refused.
        /// </summary>
        [Theory]
        [InlineData("Blue 1.2.0 (12)", UpgradeState.Done)]
        [InlineData("Blue 1.2.0 (11)", UpgradeState.Error)]
        public void EnigmaInstallCapturesTelnetAndChecksTheRunningBuild(string running, UpgradeState expected)
        {
            // The listener is bound before the upgrade is created, and the accept below runs after
            // construction without Start being called, so the upgrade opens the telnet connection
            // on its own.
            var listener = new TcpListener(IPAddress.Loopback, 23);
            listener.Start();
            using (var work = new WorkFolder())
            {
                try
                {
                    Enigma.Install.Failure = null;
                    Enigma.Install.MainVersion = running;
                    // The install also reads the ICP connection state and security level, both
                    // static and left set after the test.
                    ICP.IsConnected = true;
                    ICP.Security.SecurityLevel = 0;
                    List<Tuple<UpgradeState, byte>> seen;
                    byte[] answer = new byte[3];
                    using (var upgrade = new EnigmaUpgrade(UpgradeEncoder.Component.EnigmaSoftware))
                    {
                        var accept = listener.AcceptTcpClientAsync();
                        Assert.True(accept.Wait(5000), "no telnet connection");
                        TcpClient module = accept.Result;
                        NetworkStream stream = module.GetStream();
                        stream.Write(new byte[] { 255, 253, 3 }, 0, 3);   // IAC DO SGA
                        stream.ReadTimeout = 5000;
                        // The module must answer the three-byte option with exactly three bytes
                        // within 5 s; their value is checked after the using block.
                        Assert.Equal(3, stream.Read(answer, 0, 3));
                        // Sent before Start, so the capture must hold text received before the
                        // install began.
                        byte[] text = Encoding.ASCII.GetBytes("LD boot\r\n");
                        stream.Write(text, 0, text.Length);
                        seen = Run(upgrade, () => upgrade.Start(work.Write("ld.pkg", "Blue 1.3.0 (13)\npackage")));
                        module.Close();
                    }

                    Assert.Equal(new byte[] { 255, 251, 3 }, answer);   // IAC WILL SGA
                    Assert.Equal(expected, seen.Last().Item1);
                    Assert.Contains("LD boot", File.ReadAllText("EnigmaUpgradeTelnet.txt"));
                    // On success the main version becomes the package's first line; when the
                    // install is refused, the running version stays.
                    Assert.Equal(expected == UpgradeState.Done ? "Blue 1.3.0 (13)" : running, Enigma.GetMainVersion());
                }
                finally
                {
                    // Stopped in finally so that port 23 is freed even when an assertion fails.
                    listener.Stop();
                }
            }
        }

        [Theory]
        [InlineData(true, UpgradeState.Done)]
        [InlineData(false, UpgradeState.Error)]
        public void TpcInstallerIsCopiedAndItsStartFileWritten(bool folderExists, UpgradeState expected)
        {
            // With folderExists false only "D:" exists and the install folder is missing; either
            // way exactly one event at 100 is expected.
            using (var work = new WorkFolder(folderExists ? "D:/Zenrolio Digital/Brimstone TPC" : "D:"))
            {
                var upgrade = new UpgradeTPC(true);
                var seen = Run(upgrade, () => upgrade.Start(work.Write("setup.exe", "installer")));

                // Single requires exactly one event, so the TPC install reports only its outcome,
                // with no intermediate progress.
                Assert.Equal(Tuple.Create(expected, (byte)100), seen.Single());
                if (folderExists)
                {
                    // The installer is copied under a fixed name in the temp path, not in the
                    // working folder.
                    Assert.Equal("installer", File.ReadAllText(Path.Combine(Path.GetTempPath(), "TPCInstall.exe")));
                    // The start file must run the copied installer with /wait before its quoted
                    // path and /clean after it.
                    Assert.Contains("/wait \"" + Path.Combine(Path.GetTempPath(), "TPCInstall.exe") + "\" /clean",
                                    File.ReadAllText(@"D:\Zenrolio Digital\Brimstone TPC\startup.bat"));
                }
            }
        }

        [Fact]
        public void SimulatorReportsTenPercentStepsToDone()
        {
            using (var upgrade = new UpgradeSimulator())
            {
                var seen = Run(upgrade, () => upgrade.Start("ignored"));

                // Exactly eleven events with progress 0, 10, …, 100 in order, so no step is
                // skipped or repeated.
                Assert.Equal(Enumerable.Range(0, 11).Select(i => (byte)(i * 10)), seen.Select(e => e.Item2));
                Assert.Equal(UpgradeState.Done, seen.Last().Item1);
            }
        }
    }
}

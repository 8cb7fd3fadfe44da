/*
 * Upgrades the Enigma device's software through the TI API on a background thread, and reports
 * each stage and percentage through SendUpgradeEvent. The constructor starts a progress timer and
 * a thread that copies the device's telnet output into a log file until Dispose ends it. Start
 * stores the package path, sets the static flags and launches Run. Run makes up to nine passes;
 * each one checks the link and the version, reads the file, loads the package, polls until the
 * load ends, then installs and polls until the install ends. The static Upgrading and m_running
 * flags are shared by every instance, and Stop clears both so that Run's loops stop at their next
 * check.
 */
namespace BrimstoneCore.Upgrade
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Timers;
    using BrimstoneCore.Telnet;
    using Common;
    using Common.Logging;
    using TIApi;
    using TIApi.Install;
    using TIApi.TIEnigma;
    using BrimstoneCore.Encoders;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// LD Specific Upgrade
    /// </summary>
    public class EnigmaUpgrade : UpgradeBase
    {
        /// <summary>
        /// Thread running TelnetThread; it is created and started in the constructor, not in Start.
        /// </summary>
        private Thread m_TelnetThread = null;
        /// <summary>
        /// Checked on each pass of the telnet read loop; Dispose sets it to false to end the
        /// capture.
        /// </summary>
        private bool m_TelnetRun = true;
        /// <summary>
        /// Opened by TelnetThread and closed and cleared by Dispose.
        /// </summary>
        private TelnetConnection m_TelnetConnection = null;

        /// <summary>
        /// The Enigma System upgrade component
        /// </summary>
        private UpgradeEncoder.Component m_installComponent;

        /// <summary>
        /// A value indicating whether we are upgrading or not
        /// </summary>
        public static bool Upgrading = false;

        /// <summary>
        /// A value indicating whether the upgrade thread is running or not.
        /// </summary>
        protected static bool m_running;

        /// <summary>
        /// Declare the upgrade thread member
        /// </summary>
        protected Thread UpgradeThread;

        /// <summary>
        /// Declare the file name member
        /// </summary>
        protected string m_filename;

        /// <summary>
        /// Declare the file size according to the TI-API
        /// </summary>
        protected int m_filesize;

        /// <summary>
        /// Timer that is used to control UI updates during package loading
        /// </summary>
        private System.Timers.Timer m_progressTimer;

        /// <summary>
        /// A value indicating the most recent progress percent complete
        /// </summary>
        private byte m_percent;

        /// <summary>
        /// Initializes a new instance of the EnigmaUpgrade class
        /// </summary>
        /// <param name="component">specifier as to which system component</param>
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public EnigmaUpgrade(UpgradeEncoder.Component component)
        {
            // Run skips the SafeToUpgrade version check only when this is
            // UpgradeEncoder.Component.EnigmaSecurityList.
            m_installComponent = component;

            //We use this timer to provide visual feedback to the wiring technican
            //while the Enigma is busy loading the package. The TIApi often does this
            //with little or no percent bar feedback between 1 and 99 percent, which can worry
            //the technician even though the delay is expected within bounds.
            m_progressTimer = new System.Timers.Timer(500);
            // Timer_Elapsed fires every 500 ms, but only while Run has the timer started around
            // its blocking LoadReleasePackage call.
            m_progressTimer.Elapsed += new ElapsedEventHandler(this.Timer_Elapsed);

            // Telnet capture starts as soon as the object is built, whether or not Start is ever
            // called.
            m_TelnetThread = BrimstoneThread.CreateThread("Telnet Thread", TelnetThread);
            m_TelnetThread.Start();
        }

        private void TelnetThread()
        {
            StreamWriter telnetOutput = null;
            try
            {
                m_TelnetConnection = new TelnetConnection(System.Configuration.ConfigurationManager.AppSettings["EnigmaTelnetHost"] ?? "127.0.0.1", 23);
                string file = "EnigmaUpgradeTelnet.txt";
                // When d:\inetpub\ftproot exists the log goes there; otherwise the bare file name
                // resolves against the process's current directory.
                if (Directory.Exists(@"d:\inetpub\ftproot"))
                {
                    file = @"d:\inetpub\ftproot\" + file;
                }
                // Appending keeps output from earlier sessions; a new file is created only on the
                // first run.
                if (File.Exists(file))
                {
                    telnetOutput = File.AppendText(file);
                }
                else
                {
                    telnetOutput = File.CreateText(file);
                }
                // AutoFlush writes each chunk to disk as it arrives, so the log is complete up to
                // the moment the thread stops.
                telnetOutput.AutoFlush = true;
                telnetOutput.WriteLine("");
                // A blank line and a timestamped banner separate this session from earlier ones in
                // the same file.
                telnetOutput.WriteLine("*************************" + DateTime.Now.ToString() + "*************************");
                
                string b;
                // The loop ends when the connection drops or when Dispose clears m_TelnetRun.
                while (m_TelnetConnection.IsConnected && m_TelnetRun)
                {
                    b = m_TelnetConnection.Read();
                    // Empty or null reads are skipped, so only real output reaches the file.
                    if (!string.IsNullOrEmpty(b))
                    {
                        telnetOutput.Write(b);
                    }
                }
            }
            catch (Exception)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to capture LD Telnet output");
            }
            finally
            {
                if (telnetOutput != null)
                {
                    telnetOutput.Close();
                    telnetOutput = null;
                }
            }
        }

        #region Method Documentation

        /// <summary>
        /// Timer 
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="e">An ElapsedEventArgs that contains the event data.</param>
        #endregion
        public void Timer_Elapsed(object source, ElapsedEventArgs e)
        {
            // Advances the shared m_percent by one per tick, up to 55. Starting from 0, it reaches
            // 55 after 55 ticks, about 27.5 s, and then stays there while the event keeps
            // repeating.
            if (m_percent < 55)
                m_percent++;

            // The Loading event is sent on every tick, even once the percentage has stopped
            // rising.
            SendUpgradeEvent(this, UpgradeState.Loading, m_percent);
        }

        protected override void Dispose(bool disposing)
        {
            // Clears the telnet run flag after the base disposal.
            base.Dispose(disposing);
            m_TelnetRun = false;
            // The one-second pause gives the telnet thread time to see the cleared flag before its
            // connection is closed.
            Thread.Sleep(1000);

            if (m_TelnetConnection != null)
            {
                m_TelnetConnection.Close();
                m_TelnetConnection = null;
            }

            // The static flags are reset only on explicit disposal, not on a finalizer call.
            if (disposing)
            {
                Upgrading = false;
                m_running = false;
            }
        }

        #region Method Documentation

        ///<summary>
        ///Start to upgrade the Enigma software
        ///</summary>
        ///<param name="filename">filename</param>
        ///<exception cref="System.InvalidOperationException">Thrown if this function is called with running == true</exception>
        #endregion
        public override void Start(string filename)
        {
            // Both assignments come before the guard, so a call that throws has still replaced
            // m_filename and set Upgrading.
            m_filename = filename;
            Upgrading = true;

            // m_running is static, so this check rejects a second Start from any EnigmaUpgrade
            // instance, not only this one.
            if (m_running)
            {
                throw new InvalidOperationException("Another instance of the LD Upgrade is already running");
            }

            m_running = true;
            // Run does the work on its own thread, so Start returns at once.
            UpgradeThread = BrimstoneThread.CreateThread("EnigmaUpgradeThread", Run);
            UpgradeThread.Start();
        }

        #region Method Documentation

        ///<summary>
        ///Called when we want to abort the upgrade process
        ///</summary>
        #endregion
        public override void Stop()
        {
            // Only clears the flags. Run sees them at its next loop test, after any TI call or
            // sleep already in progress has finished.
            m_running = false;
            Upgrading = false;
        }

        /// <summary>
        /// Parses the number inside the last pair of parentheses of the main version and returns
        /// true only when it is above 11. For example, "X (12)" gives 12 and returns true, while "X
        /// (11)" returns false. A null string, missing or reversed parentheses, or text that is not
        /// a number all return false.
        /// </summary>
        public bool SafeToUpgrade()
        {
            bool r = false;

            string MainVersion = Enigma.GetMainVersion();
            //(Blue 1.2.0 (11)) - New build numbers start at 12 per requirement b.2.3.4.2.2
            if (MainVersion != null)
            {
                // LastIndexOf picks the final bracketed group, so "A (3) (14)" is read as 14.
                int start = MainVersion.LastIndexOf('(');
                int end = MainVersion.LastIndexOf(')');
                if (start != -1 && end != -1 && end > start)
                {
                    try
                    {
                        // Parse failures fall into the empty catch block and leave r false.
                        int version = int.Parse(MainVersion.Substring(start + 1, end - start - 1), CultureInfo.InvariantCulture);
                        if (version > 11)
                        {
                            r = true;
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            return r;
        }

        #region Method Documentation

        /// <summary>
        /// Enigma installation procedure
        /// </summary>
        #endregion
        public void Run()
        {
            // The static m_running guard is already set by Start before this thread runs, so a
            // second Start call is rejected by the check in Start.
            SendUpgradeEvent(this, UpgradeState.Programming, 0);
            bool result = true;
            bool PackageInstalled = false;
            m_running = true;
            // Counts completed passes of the retry loop; at most nine are made, each followed by a
            // 10 s wait.
            int retryAttempts = 0;

            try
            {
                // Drops the current TI link and waits 2 s before the first pass; errors here are
                // logged and do not stop the upgrade.
                Enigma.Disconnect();
                Thread.Sleep(2000);
            }
            catch (Exception ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, ex.Message);
            }

            while (m_running  && retryAttempts < 9)
            {
                try
                {
                    // If any of these conditions fails, the pass does nothing and falls through to
                    // the 10 s wait. The retries therefore also act as a wait for the device to
                    // become ready.
                    if (Enigma.Connected && Enigma.LoggedIn && ICP.IsConnected && ICP.Security.SecurityLevel != 15)
                    {
                        // Enigma.Installing stays set while a pass works; it is cleared on each
                        // return and at the end of each pass.
                        Enigma.Installing = true;

                        // Security-list packages are installed without checking the build number.
                        if(m_installComponent != UpgradeEncoder.Component.EnigmaSecurityList )
                        {
                            if (!SafeToUpgrade())
                            {
                                EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install not safe to upgrade from current version: " + Enigma.GetMainVersion() + " ");
                                SendUpgradeEvent(this, UpgradeState.Error, 0);
                                Enigma.Installing = false;
                                // An unsafe version ends Run at once with an Error event and no
                                // further retries.
                                return;
                            }
                        }
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install attempt: " + retryAttempts + " " + m_filename);

                        // A missing file makes the pass end silently and wait for the next retry.
                        if (File.Exists(m_filename))
                        {
                            SendUpgradeEvent(this, UpgradeState.ReadingFile, 1);
                            // Reads the whole package into memory; an IOException here is caught
                            // below and counts as a failed pass.
                            byte[] pkg = ReadFile(m_filename);
                            SendUpgradeEvent(this, UpgradeState.Loading, m_percent);
                            // The timer supplies progress only during the blocking load call, and
                            // the finally block stops it even if the call throws.
                            m_progressTimer.Start();
                            try
                            {
                                result = Enigma.Install.LoadReleasePackage(pkg, Slots.Running);
                            }
                            finally
                            {
                                m_progressTimer.Stop();
                            }

                            if (result)
                            {
                                // Polls every 2 s. It ends on Failure or a null state (result set
                                // false), on Success, or when Stop clears m_running.
                                while (m_running)
                                {
                                    PackageLoadState state = Enigma.Install.GetLoadedPackageState(SlotState.Loaded);

                                    if (state == null || state.State == PackageLoadState.PackageStates.Failure)
                                    {
                                        if (state != null)
                                            EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error Load Failed " + state.Details);
                                        else
                                            EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error Load Failed state==null");
                                        result = false;
                                        break;
                                    }

                                    if (state.State == PackageLoadState.PackageStates.Success)
                                    {
                                        SendUpgradeEvent(this, UpgradeState.Loading, m_percent);
                                        EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install -Load Success");
                                        break;
                                    }

                                    // Capped at 50 here. If the timer has already pushed m_percent
                                    // to 55, this step adds nothing.
                                    if (m_percent < 50)
                                        m_percent++;

                                    SendUpgradeEvent(this, UpgradeState.Loading, m_percent);
                                    Thread.Sleep(2000);
                                }

                                if (result)
                                {
                                    SendUpgradeEvent(this, UpgradeState.Installing, m_percent);
                                    bool installedSuccess = Enigma.Install.InstallReleasePackage(Slots.Running);

                                    if (installedSuccess)
                                    {
                                        // From this point on, a TIDisconnect or TIException in
                                        // this Run is reported as Done instead of being retried.
                                        PackageInstalled = true;
                                        while (m_running)
                                        {
                                            PackageInstallState installstate = Enigma.Install.GetInstallReleaseState();
                                            // A null or Failure install state breaks out to the
                                            // end of the pass, and Run then retries from the
                                            // start.
                                            if (installstate == null || installstate.State == PackageInstallState.PackageInstallStates.Failure)
                                            {
                                                if (installstate != null)
                                                {
                                                    EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error Install Failed " + installstate.Details);
                                                    break;
                                                }
                                                else
                                                {
                                                    EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error Install Failed State null ");
                                                    break;
                                                }
                                            }

                                            if (installstate.State == PackageInstallState.PackageInstallStates.Success)
                                            {
                                                EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install -Install Success");
                                                SendUpgradeEvent(this, UpgradeState.Done, 100);
                                                Enigma.Installing = false;
                                                return;
                                            }

                                            // The install phase lets the percentage climb as far
                                            // as 99, one step per 2 s poll.
                                            if (m_percent < 99)
                                                m_percent++;

                                            SendUpgradeEvent(this, UpgradeState.Installing, m_percent);

                                            Thread.Sleep(2000);
                                        }
                                    }
                                }
                                else
                                {
                                    EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error Install Failed 2");
                                }
                            }
                            else
                            {
                                EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error Load Failed 2");
                            }
                        }
                    }
                }
                catch (TIDisconnect de)
                {
                    // After the install command has been accepted, a lost TI link is reported as
                    // Done with 100 and Run ends.
                    if (PackageInstalled)
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install - TI Disconnect, but Initiated Install." + Environment.NewLine + de.ToString());
                        SendUpgradeEvent(this, UpgradeState.Done, 100);
                        Enigma.Installing = false;
                        return;
                    }
                    else
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error TI Disconnect" + Environment.NewLine + de.ToString());
                    }

                }
                catch (TIException te)
                {
                    if (PackageInstalled)
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install - TI Exception, but Initiated Install." + Environment.NewLine + te.ToString());
                        SendUpgradeEvent(this, UpgradeState.Done, 100);
                        Enigma.Installing = false;
                        // Run waits 60 s after reporting Done before it returns.
                        System.Threading.Thread.Sleep(60000);
                        return;
                    }
                    else
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error TI Exception" + Environment.NewLine + te.ToString());
                    }
                }
                catch (IOException ioe)
                {
                    // File read errors are logged and the loop moves on to the next retry.
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error reading file" + Environment.NewLine + ioe.ToString());
                }

                // This point is reached after a failed load or install, a device that was not
                // ready, a missing or unreadable file, or a TI error before the install started.
                Enigma.Installing = false;
                
                // Each unfinished pass waits 10 s before the next one, so nine passes spend at
                // least 90 s in these waits.
                Thread.Sleep(10000);
                retryAttempts++;
            }

            // Reached when Stop has cleared m_running or when all nine passes are used up.
            EngineeringLog.LogEvent(LogManager.Severity.Error, "LD Install Error :  Running: " + m_running + " Retry Count: " + retryAttempts );
            Enigma.Installing = false;
            SendUpgradeEvent(this, UpgradeState.Error, 0);
        }

        /// <summary>
        /// Reads the file and returns the bytes
        /// </summary>
        /// <param name="filePath">the file path</param>
        /// <returns>the file contents</returns>
        public static byte[] ReadFile(string filePath)
        {
            // Opens the file read-only and sizes the buffer to the stream length. Shared with
            // ICPUpgrade, which reads its packages through this method.
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            try
            {
                int filesize = (int)fileStream.Length;
                byte[] fileData = new byte[filesize];

                int read;
                int pos = 0;
                // Read may return fewer bytes than asked, so the loop keeps reading until it
                // returns 0. That happens at end of file, or once pos equals filesize and the
                // requested count is 0; an empty file gives an empty array.
                while ((read = fileStream.Read(fileData, pos, filesize - pos)) > 0)
                {
                    pos += read;
                }
                return fileData;
            }
            finally
            {
                // The stream is closed in finally, so it is released even when a read throws.
                fileStream.Close();
            }
        }
    }
}

/*
 * Upgrades the ICP's software through the TI API on a background thread, making up to four tries.
 * Start stores the package path and launches Run. Each try calls EnsureConnectionToICP to get a
 * fresh connection and login, records the running version, loads the package into a slot and polls
 * the load, then compares version strings to decide whether to install, and polls the install. A
 * failed try swaps between the Running and Loaded slots, and before the last try Run raises a
 * NeedToResetICP event. The ICP connection is dropped in a finally block on every exit. The static
 * s_running and Upgrading flags are shared by all instances.
 */
namespace BrimstoneCore.Upgrade
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using Common;
    using Common.Logging;
    using TIApi;
    using TIApi.Install;

    /// <summary>
    /// Class represents the ICP upgrade
    /// </summary>
    public class ICPUpgrade : UpgradeBase
    {
        #region Constant Variables - please do not change unless you talk with the ICP
        /// <summary>
        /// Max number of upgrade attempts in the repeat loop - this ensures that even if we repeat the load procedure
        /// we won't do so forever.
        /// </summary>
        private const int MaxNumUpgradeTries = 4;

        /// <summary>
        /// The maximum number of attempts to connect to the ICP after the socket is opened.
        /// </summary>
        private const int MaxICPConnectAttempts = 60;

        /// <summary>
        /// The delay in milliseconds to wait between attempts to connect to the ICP after the socket is opened.
        /// </summary>
        private const int delayBetweenICPConnectAttemptsMS = 4000;

        /// <summary>
        /// The maximum number of attempts to login to the ICP.
        /// </summary>
        private const int MaxICPLoginAttempts = 60;

        /// <summary>
        /// The maximum number of attempts to reset the ICP.
        /// </summary>
        private const int MaxICPResetAttempts = 3;
        #endregion

        /// <summary>
        /// A value indicating whether we are upgrading or not
        /// </summary>
        public static bool Upgrading = false;

        /// <summary>
        /// A value indicating whether the upgrade thread is running or not.
        /// </summary>
        protected static bool s_running;

        /// <summary>
        /// Declare the upgrade thread member
        /// </summary>
        protected Thread UpgradeThread;

        /// <summary>
        /// Declare the file name member
        /// </summary>
        protected string m_filename;

        /// <summary>
        /// The percent complete
        /// </summary>
        protected byte m_old_percent;

        /// <summary>
        /// Declare the file size according to the TI-API
        /// </summary>
        protected int m_filesize;

        /// <summary>
        /// Upper-cased in the constructor so it can be compared with the upper-cased slot versions
        /// in Run.
        /// </summary>
        private string m_upgradeVersion; //mainversion to upgrade 
        /// <summary>
        /// Main version read from the ICP at the start of each try; null until Run has read it.
        /// </summary>
        private string m_startingUpgradeVersion; //mainversion at start

        /// <summary>
        /// Initializes a new instance of the ICPUpgrade class
        /// </summary>                              
        /// <param name="upgradeVersion">The mainversion of the upgrade version so that we only perform the 
        /// upgrade for the intended upgrade package.</param>
        public ICPUpgrade(string upgradeVersion)
        {
            m_upgradeVersion = upgradeVersion;
            // Throws if upgradeVersion is null, because ToUpperInvariant is called on it straight
            // away.
            m_upgradeVersion = m_upgradeVersion.ToUpperInvariant();
            // Clears the shared static flag, which affects every ICPUpgrade instance.
            s_running = false;
        }

        #region Method Documentation

        ///<summary>
        ///Start to upgrade the configured software
        ///</summary>
        ///<param name="filename">The filename.</param>
        #endregion
        public override void Start(string filename)
        {
            m_filename = filename;

            // Start returns immediately; Run does the work on its own thread. Unlike
            // EnigmaUpgrade, there is no check for an upgrade that is already running.
            UpgradeThread = BrimstoneThread.CreateThread("ICPUpgradeThread", Run);
            UpgradeThread.Start();
        }

        #region Method Documentation

        ///<summary>
        ///Called when we want to abort the upgrade process
        ///</summary>
        #endregion
        public override void Stop()
        {
            // Clears the static flag and drops the reference to the thread; the thread object
            // itself is not joined or aborted.
            s_running = false;

            UpgradeThread = null;
        }

        /// <summary>
        /// Get the build number from the mainversion at the start
        /// format expected VERSIONNAME (buildnumber)
        /// </summary>
        /// <returns>build number</returns>
        public int BuildNumberAtStart()
        {
            // Returns -1 until Run has set the starting version, because GetBuildNumber gives -1
            // for null.
            return GetBuildNumber(m_startingUpgradeVersion);
        }

        /// <summary>
        /// Returns the build number from a main version string
        /// </summary>
        /// <param name="versionString">the main version string</param>
        /// <returns>the build number, or -1 if none was found</returns>
        public static int GetBuildNumber(string versionString)
        {
            // Returns the integer between the first '(' and the first ')'. For example, "ICP 2.0
            // (34)" gives 34. Null, missing or reversed brackets, or text that is not a number
            // give -1.
            int r = -1;

            //format expected VERSIONNAME (buildnumber)
            if (versionString != null)
            {
                int start = versionString.IndexOf('(');
                // Using the first ')' means "A (x) (7)" reads "x", fails to parse and returns -1.
                int end = versionString.IndexOf(')');
                if (start != -1 && end != -1 && end > start)
                {
                    try
                    {
                        r = int.Parse(versionString.Substring(start + 1, end - start - 1), CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    { }
                }
            }
            return r;
        }

        /// <summary>
        /// Null until Run has read the ICP's main version.
        /// </summary>
        public string UpgradeVersionAtStart()
        {
            return m_startingUpgradeVersion;
        }

        /// <summary>
        /// Ensure that we are connected and logged in to the ICP 
        /// </summary>
        /// <param name="component">component to report progress to</param>
        /// <returns>true if connected and logged in, else false</returns>
        public static bool EnsureConnectionToICP(UpgradeBase component)
        {
            // Static so that other upgrade components can reuse it, passing themselves for
            // progress events or null for none. It first forces a full disconnect, then waits for
            // the TCP link and then for login. Any exception is logged and returns false.
            bool connectedAndLoggedIn = false;
            try
            {
                // Always do a full disconnect and reconnect. 
                EngineeringLog.LogEvent(LogManager.Severity.Error, "EnsureConnectionToICP - Disconnecting from ICP.");
                ICP.Disconnect();
                System.Threading.Thread.Sleep(2000);

                EngineeringLog.LogEvent(LogManager.Severity.Error, "EnsureConnectionToICP - Waiting for connection to ICP.");

                byte percent;
                int attemptCount = 0;
                // Wait for TCP connection.
                for (; attemptCount < MaxICPConnectAttempts; attemptCount++)
                {
                    if (ICP.IsConnected)
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "EnsureConnectionToICP - ICP Connected on attempt " + (attemptCount + 1).ToString(CultureInfo.InvariantCulture));
                        break;
                    }
                    else if ((attemptCount + 1) < MaxICPConnectAttempts)
                    {
                        if (component != null)
                        {
                            // Progress is 100 × attempt / 60. For example, attempt 30 gives 50;
                            // the highest value sent is 96, from attempt 58.
                            int temp = (100 * attemptCount) / MaxICPConnectAttempts;
                            percent = (byte)temp;
                            component.SendUpgradeEvent(component, UpgradeState.Connecting, percent);
                        }
                        System.Threading.Thread.Sleep(delayBetweenICPConnectAttemptsMS);
                    }
                }

                if (ICP.IsConnected)
                {
                    // Wait for login.
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "EnsureConnectionToICP - Waiting for ICP login.");
                    // The login wait reuses the connect limit of 60, with 2 s sleeps, so it lasts
                    // at most about 118 s.
                    for (attemptCount = 0; attemptCount < MaxICPConnectAttempts; attemptCount++)
                    {
                        connectedAndLoggedIn = ICP.IsConnectedAndLoggedIn();

                        if (connectedAndLoggedIn)
                        {
                            EngineeringLog.LogEvent(LogManager.Severity.Error, "EnsureConnectionToICP - Logged in to ICP on attempt " + (attemptCount + 1).ToString(CultureInfo.InvariantCulture));
                            break;
                        }
                        else if ((attemptCount + 1) < MaxICPConnectAttempts)
                        {
                            System.Threading.Thread.Sleep(2000);
                        }
                    }

                    if (!connectedAndLoggedIn)
                    {
                        // On this path attemptCount equals 60, the number of login checks made.
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "EnsureConnectionToICP - Not logged in to ICP, attemptCount = " + attemptCount.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "EnsureConnectionToICP - ICP not connected, attemptCount = " + attemptCount.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (System.Exception ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "EnsureConnectionToICP - Exception occurred: " + ex.ToString());
            }

            return connectedAndLoggedIn;
        }

        #region Method Documentation

        /// <summary>
        /// ICP installation procedure
        /// </summary>
        #endregion
        public void Run()
        {
            SendUpgradeEvent(this, UpgradeState.Starting, 0);
            bool installSucceeded;

            //slot A
            Slots slot = Slots.Running;
            // The slot state polled after a load is paired with the slot in use: Running goes with
            // Loaded, and Loaded goes with Substituted.
            TIApi.Install.SlotState slotState = SlotState.Loaded;

            s_running = true;

            // Up to four tries when the ICP is already connected at the start.
            int tryCount = MaxNumUpgradeTries;

            // When the ICP is not connected at the start, only one try is made. With a single try
            // the pre-reset step at the end of the loop never runs.
            if (!ICP.IsConnected)
            {
                //we will not try this section twice
                tryCount = 1;
            }

            try
            {
                // Post-decrement gives tryCount values of 3, 2, 1 and 0 inside the four passes.
                // The reset event is therefore raised at the end of the third pass, before the
                // last one.
                while (tryCount-- > 0)
                {
                    //(Re)set install succeeded indicator
                    installSucceeded = false;

                    EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install - About to ensure connection to the ICP.");
                    bool connectedAndLoggedIn = EnsureConnectionToICP(this);
                    if (connectedAndLoggedIn)
                    {
                        try
                        {
                            // Read again on every pass, so UpgradeVersionAtStart reflects the
                            // latest try.
                            m_startingUpgradeVersion = ICP.ICPVersions.GetICPSoftwareMainVersion();
                            int startingBuildNumber = this.BuildNumberAtStart();

                            // Get version of runningSlot package we're about to substitute.
                            string versionInRunningSlot = ICP.Install.GetLoadedPackageVersion(slot);

                            // Drops everything from ".release" onward and upper-cases the rest, so
                            // it can be compared with the loaded-slot version and
                            // m_upgradeVersion. For example, "v2.1.release" becomes "V2.1".
                            int end = versionInRunningSlot.IndexOf(".release", StringComparison.OrdinalIgnoreCase);
                            if (end != -1)
                            {
                                versionInRunningSlot = versionInRunningSlot.Substring(0, end);
                            }
                            versionInRunningSlot = versionInRunningSlot.ToUpperInvariant();

                            EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install - Starting Slot: " + slot);
                            if (File.Exists(m_filename))
                            {
                                SendUpgradeEvent(this, UpgradeState.ReadingFile, 1);
                                byte percent = 1;
                                // Uses EnigmaUpgrade.ReadFile. An IOException is not a
                                // TIException, so it reaches the outer catch and ends all
                                // remaining tries.
                                byte[] pkg = EnigmaUpgrade.ReadFile(m_filename);
                                System.Threading.Thread.Sleep(1000);
                                SendUpgradeEvent(this, UpgradeState.Loading, percent);
                                // installSucceeded first holds the result of the load command,
                                // then the result of the load polling.
                                installSucceeded = ICP.Install.LoadReleasePackage(pkg, slot);
                                EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install - Package load initially reported :" + installSucceeded);
                                if (installSucceeded == true)
                                {
                                    // Polls every 1 s. Starting from 1, the percentage reaches 99
                                    // after 98 polls, about 98 s; the loop then stops and treats
                                    // the load as successful.
                                    while (true)
                                    {
                                        PackageLoadState state = ICP.Install.GetLoadedPackageState(slotState);

                                        if (state == null || state.State == PackageLoadState.PackageStates.Failure)
                                        {
                                            if (state != null)
                                                EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error Load Failed state ==" + state.Details);
                                            else
                                                EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error Load Failed State==null");
                                            installSucceeded = false;
                                            break;
                                        }

                                        if (state.State == PackageLoadState.PackageStates.Success)
                                        {
                                            EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install - Load Successful");
                                            break;
                                        }

                                        if (percent >= 99)
                                        {
                                            EngineeringLog.LogEvent(LogManager.Severity.Error, "We have gone beyond the limit and think the load is successful - ICP state ==" + state.Details);
                                            break;
                                        }

                                        percent++;
                                        SendUpgradeEvent(this, UpgradeState.Loading, percent);
                                        System.Threading.Thread.Sleep(1000);
                                    }

                                    if (installSucceeded)
                                    {
                                        EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install - Install Starting");

                                        // The loaded version is normalised the same way as the
                                        // running version so the two can be compared.
                                        string versionInLoadedSlot = ICP.Install.GetLoadedPackageVersion(slot);

                                        int endloadedver = versionInLoadedSlot.IndexOf(".release", StringComparison.OrdinalIgnoreCase);
                                        if (endloadedver != -1)
                                        {
                                            versionInLoadedSlot = versionInLoadedSlot.Substring(0, endloadedver);
                                        }
                                        versionInLoadedSlot = versionInLoadedSlot.ToUpperInvariant();

                                        EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install about to check versions:  Version in Slot: " + versionInLoadedSlot + " Current Version Installed: " + versionInRunningSlot + " Version in Package: " + m_upgradeVersion);

                                        // Installs when the loaded version differs from the
                                        // running one, or when it equals the requested upgrade
                                        // version. For example, running A, loaded B and requested
                                        // C installs, and so does running C, loaded C and
                                        // requested C. Running A, loaded A and requested C is
                                        // skipped and logged.
                                        if ((!versionInLoadedSlot.Equals(versionInRunningSlot))  || ( m_upgradeVersion.Equals(versionInLoadedSlot) ) )
                                        {

                                            // Cleared again so that only a reported install
                                            // Success counts as success for this pass.
                                            installSucceeded = false;
                                            bool installedSuccess = ICP.Install.InstallReleasePackage(slot);

                                            if (installedSuccess)
                                            {
                                                // Allows two climbs of the percentage at 4 s per
                                                // poll. The first climb goes from 0 to 99 in 99
                                                // polls, then the percentage resets to 1; the second
                                                // climb breaks when it reaches 99 again. That is
                                                // about 196 sleeps, roughly 13 minutes, before the
                                                // install is treated as timed out.
                                                int attemptCountdown = 2;
                                                percent = 0;
                                                while (true)
                                                {
                                                    PackageInstallState state = ICP.Install.GetInstallReleaseState();
                                                    if (state == null || state.State == PackageInstallState.PackageInstallStates.Failure)
                                                    {
                                                        if (state != null)
                                                        {
                                                            EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error - Install Failed  " + state.Details);
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error - Install Failed, state is null");
                                                            break;
                                                        }
                                                    }

                                                    if (state.State == PackageInstallState.PackageInstallStates.Success)
                                                    {
                                                        SendUpgradeEvent(this, UpgradeState.Done, 100);
                                                        EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Success");
                                                        // Returning here still runs the outer finally block,
                                                        // so the ICP is disconnected even after success.
                                                        s_running = false;
                                                        return;
                                                    }

                                                    percent++;

                                                    if (percent >= 99)
                                                    {
                                                        // Allows for two wait periods - just want to ensure there
                                                        // is not an infinite wait loop getting stuck here.
                                                        if ((--attemptCountdown) <= 0)
                                                        {
                                                            EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error - Install timed out");
                                                            break;
                                                        }
                                                        percent = 1;
                                                    }

                                                    SendUpgradeEvent(this, UpgradeState.Installing, percent);

                                                    System.Threading.Thread.Sleep(delayBetweenICPConnectAttemptsMS);
                                                }
                                            }
                                            else
                                            {
                                                EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error Install Failed from ICP command");
                                            }
                                        }
                                        else
                                        {
                                            EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error Load Failed loaded Version: " + versionInLoadedSlot + " Current Version: " + versionInRunningSlot + " upgrade Version: " + m_upgradeVersion);
                                        }
                                    }
                                }
                                else
                                {
                                    EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error Load Failed from ICP Load command");
                                }
                            }
                            else
                            {
                                EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error Load Failed file does not exist: " + m_filename);
                            }
                        }
                        catch (TIException te)
                        {
                            // A TI error is logged and the pass goes on to the slot swap and the
                            // next try.
                            EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install Error TI Exception " + te.Error + " " + te.Message);
                            installSucceeded = false;
                        }
                    }
                    else
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install - ICP Disconnected");
                    }

                    // The slot is swapped only if the pass failed and the ICP is still logged in.
                    // For example, pass 1 uses Running/Loaded, pass 2 uses Loaded/Substituted and
                    // pass 3 uses Running/Loaded again.
                    if (!installSucceeded && ICP.IsConnectedAndLoggedIn())
                    {
                        //swap the slot
                        Slots oldSlot = slot;

                        if (slot == Slots.Running)
                        {
                            slotState = SlotState.Substituted;
                            slot = Slots.Loaded;
                        }
                        else
                        {
                            slotState = SlotState.Loaded;
                            slot = Slots.Running;
                        }

                        EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install - Switching from Slot: " + oldSlot + " to " + slot);
                    }

                    // tryCount is 1 only on the third of four passes, so the reset request comes
                    // just before the final try.
                    if (tryCount == 1)
                    {
                        //this is our last shot - Reset the ICP
                        this.ResetICP();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception other than a TIException inside a pass ends every remaining try.
                EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install exception " + ex.ToString() + " " + ex.Message);
            }
            finally
            {
                // The connection is dropped on every exit from the try block, including the
                // success return.
                ICP.Disconnect();
            }

            // Reached after the last try fails or after an unexpected exception.
            EngineeringLog.LogEvent(LogManager.Severity.Error, "ICP Install - Failed");
            SendUpgradeEvent(this, UpgradeState.Error, 0);

            s_running = false;
        }

        private void ResetICP()
        {
            // Sends the NeedToResetICP event so that the ICP can be reset
            SendUpgradeEvent(this, UpgradeState.NeedToResetICP, 0);
        }
    }
}

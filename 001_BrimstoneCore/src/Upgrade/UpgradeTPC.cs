/*
 * Stages a TPC installer and writes a batch file that runs it. Start copies the chosen file to
 * TPCInstall.exe in the temp folder, replacing any earlier copy. It then writes startup.bat at a
 * fixed D: path that launches that copy and waits for it, adding /clean when the constructor asked
 * for a clean install. Success is reported as Done at 100 percent. Failures of the four caught
 * kinds are logged and reported as Error, also at 100. Stop does nothing.
 */
using System;
using Common.Logging;
using System.Windows.Forms;
using System.IO;

namespace BrimstoneCore.Upgrade
{
    public class UpgradeTPC : UpgradeBase
    {
        private bool m_CleanInstall;

        public UpgradeTPC(bool cleanInstall)
        {
            m_CleanInstall = cleanInstall;
        }
        
        public override void Start(string fileName)
        {
            string tempDirectory = Path.GetTempPath();
            string tempFile = Path.Combine(tempDirectory, "TPCInstall.exe");
            string upgradeFile = @"D:\Zenrolio Digital\Brimstone TPC\startup.bat";

            // Only UnauthorizedAccessException, NullReferenceException, ArgumentException and
            // IOException are caught here, and any other exception from the copy or the script
            // write reaches the caller.
            try
            {
                File.Copy(fileName, tempFile, true);

                WriteUpgradeScript(upgradeFile, tempFile, m_CleanInstall);

                // Done here means the installer is staged and the script written, not that
                // installation has run.
                this.SendUpgradeEvent(this, UpgradeState.Done, 100);
            }
            catch (UnauthorizedAccessException e)
            {
                EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error, "TPC Installation file copy error [" + e.Message + "]");
                this.SendUpgradeEvent(this, UpgradeState.Error, 100);
            }
            catch (NullReferenceException e)
            {
                EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error,"TPC Installation file copy error ["+e.Message+"]");
                this.SendUpgradeEvent(this, UpgradeState.Error, 100);
            }
            catch (ArgumentException e)
            {
                EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error, "TPC Installation file copy error [" + e.Message + "]");
                this.SendUpgradeEvent(this, UpgradeState.Error, 100);
            }
            catch (IOException e)
            {
                EngineeringLog.LogEvent(Common.Logging.LogManager.Severity.Error, "TPC Installation file copy error [" + e.Message + "]");
                this.SendUpgradeEvent(this, UpgradeState.Error, 100);
            }
        }

        public override void Stop()
        {
        }

        /// <summary>
        /// Builds the batch text line by line, and File.CreateText replaces any existing script at
        /// that path.
        /// </summary>
        private static void WriteUpgradeScript(string filename, string installFile, bool cleanInstall)
        {
            // The first quoted argument to start is taken as the window title, so the installer
            // path comes second, also quoted so spaces in the temp path survive. The /wait switch
            // makes the script block until the installer exits.
            string startCmd = "start \"Installing TPC Software\" /wait \"" + installFile + "\"";

            if (cleanInstall) startCmd += " /clean";

            StreamWriter upgradeFile = File.CreateText(filename);

            upgradeFile.WriteLine("@echo off");
            upgradeFile.WriteLine("echo Installing TPC Software");
            upgradeFile.WriteLine("echo.");
            upgradeFile.WriteLine("echo This can take several minutes.");
            upgradeFile.WriteLine("echo.");
            upgradeFile.WriteLine("echo Please Wait...");

            upgradeFile.WriteLine(startCmd);

            upgradeFile.Close();
        }
    }
}

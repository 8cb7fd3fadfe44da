/*
 * Upgrades the router by placing up to three image files in a TFTP folder and sending one KLV Set
 * message over NiosCommunication. The message carries a bitmask of the images supplied. The
 * three-path Start then blocks its caller, sending time-based progress for up to 240 s, until
 * RouterUpgradeData receives the device's reply or Stop clears the shared m_upgrading flag. The
 * single-file Start does not upgrade and only reports Error.
 */
namespace BrimstoneCore.Upgrade
{
    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.Timers;
    using BrimstoneCore.Messaging;
    using Common;
    using Common.Logging;

    public class RouterUpgrade : UpgradeBase
    {
        /// <summary>
        /// Ends with a backslash, because file names are appended to it directly.
        /// </summary>
        public static readonly string TFTP_Path = @"C:\TFTPServer\";

        /// <summary>
        /// Set while Start is waiting; cleared by the reply handler, by Stop or when the wait times
        /// out.
        /// </summary>
        private bool m_upgrading;
        private NiosCommunication m_NiosComms;

        public RouterUpgrade(NiosCommunication nios)
        {
            m_NiosComms = nios;
            m_NiosComms.OnRouterUpgradeData+= new NiosCommunication.RouterUpgradeData(RouterUpgradeData);
            m_NiosComms.OnConnection += new BaseDeviceCommunication.ConnectionDelegate(m_NiosComms_OnConnection);

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing a newly created delegate works because delegates with the same target
                // and method compare equal.
                m_NiosComms.OnRouterUpgradeData -= new NiosCommunication.RouterUpgradeData(RouterUpgradeData);
            }

            base.Dispose(disposing);
        }

        private void m_NiosComms_OnConnection(object sender, bool connectionEstablished)
        {
        }
        
        public void RouterUpgradeData(object sender, KlvMessage msg)
        {
            // Any ErrorState other than Ok is reported as Error; both branches clear m_upgrading
            // so that Start's wait loop ends.
            if (msg.ErrorState == ErrorCodes.MessageTable.ErrorCode.Ok)
            {
                SendUpgradeEvent(this, UpgradeState.Done, 100);
                m_upgrading = false;
            }
            else
            {
                SendUpgradeEvent(this, UpgradeState.Error, 0);
                m_upgrading = false;
            }
        }
        
        public override void Start(string fileName)
        {
            // This overload cannot start an upgrade and only reports Error.
            SendUpgradeEvent(this, UpgradeState.Error, 0);
        }
        public void Start(string linux, string uboot, string sysfs)
        {
            System.IO.DirectoryInfo newdir;
            System.IO.FileInfo newfile;
            // Bitmask of the images supplied: linux adds 1, uboot adds 2 and sysfs adds 4. For
            // example, linux and sysfs give 5; no paths give 0, which is reported as Error.
            int updatestype = 0;
            System.Exception error = null;
            try
            {
                newdir = new System.IO.DirectoryInfo(TFTP_Path);
                // DirectoryInfo.Create does nothing if the folder already exists.
                newdir.Create();
                if (!String.IsNullOrEmpty(linux))
                {
                    updatestype += 1;
                    newfile = new System.IO.FileInfo(linux);

                    // Overwrites any earlier copy with the same name in the TFTP folder.
                    newfile.CopyTo(TFTP_Path + newfile.Name, true);
                }
                if (!String.IsNullOrEmpty(uboot))
                {
                    updatestype += 2;
                    newfile = new System.IO.FileInfo(uboot);

                    newfile.CopyTo(TFTP_Path + newfile.Name, true);
                }
                if (!String.IsNullOrEmpty(sysfs))
                {
                    updatestype += 4;
                    newfile = new System.IO.FileInfo(sysfs);

                    newfile.CopyTo(TFTP_Path + newfile.Name, true);
                }
                if (updatestype > 0)
                {
                    KlvMessage msgNetconfigChange = new KlvMessage();
                    msgNetconfigChange.ObjectKey = 154;
                    msgNetconfigChange.Command = KlvMessageCommandId.Set;
                    msgNetconfigChange.SetInt32(0, updatestype);
                    // The mask is sent only after all the copies have succeeded; a copy error
                    // skips the message.
                    m_NiosComms.SendMsg(msgNetconfigChange);

                    SendUpgradeEvent(this, UpgradeState.Programming, 0);
                    m_upgrading = true;

                    // 100 steps of 2.4 s give at most 240 s. The loop ends early as soon as
                    // m_upgrading is cleared.
                    for (byte i = 1; (i <= 100 && m_upgrading); i++)
                    {
                        SendUpgradeEvent(this, UpgradeState.Programming, i);

                        System.Threading.Thread.Sleep(2400); //completion in 240 seconds
                    }
                    // Still set after 100 steps means no reply arrived, so the upgrade is reported
                    // as failed.
                    if (m_upgrading)
                    {
                        SendUpgradeEvent(this, UpgradeState.Error, 0);
                        m_upgrading = false;
                    }
                    
                }
                else
                {
                    SendUpgradeEvent(this, UpgradeState.Error, 0);
                }
                
            }
            catch(System.Security.SecurityException err)
            {
                error = err;
            }
            catch (System.ArgumentNullException err)
            {
                error = err;
            }
            catch (System.IO.DirectoryNotFoundException err)
            {
                error = err;
            }
            catch (System.UnauthorizedAccessException err)
            {
                error = err;
            }
            catch (System.IO.PathTooLongException err)
            {
                error = err;
            }
            catch (System.NotSupportedException err)
            {
                error = err;
            }
            catch (System.ArgumentException err)
            {
                error = err;
            }
            catch (System.IO.IOException err)
            {
                error = err;
            }

            if (error != null)
            {
                // Caught errors are logged with their message and reported as Error after the try
                // block.
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Move router upgrade file.  " + error.Message);
                SendUpgradeEvent(this, UpgradeState.Error, 0);
            }
        }
        public override void Stop()
        {
            // Clearing the flag ends Start's wait loop, and because the flag is then false, Start
            // does not send a second timeout Error.
            m_upgrading = false;
            SendUpgradeEvent(this, UpgradeState.Error, 0);
        }
    }
}

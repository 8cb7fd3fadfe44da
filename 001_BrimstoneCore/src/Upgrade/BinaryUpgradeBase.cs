/*
 * Flash upgrade base for firmware files sent as raw bytes. It sizes the upload from the file's
 * length on disk and gives the commit the base address that a derived class stores in
 * m_baseaddress. The run loop, acknowledgement tracking and timers are inherited from
 * FlashUpgradeBase.
 */
using System;
using System.IO;
using Common.Logging;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Upgrade
{
    public abstract class BinaryUpgradeBase : FlashUpgradeBase
    {
        /// <summary>
        /// Set by a derived class before base Start runs, and read back only through
        /// GetBaseCommitAddress when Commit builds its packet.
        /// </summary>
        protected int m_baseaddress;
        public BinaryUpgradeBase(BaseDeviceCommunication device)
            : base(device)
        {		}

        /// <summary>
        /// The size is read from m_filename, which FlashUpgradeBase.Start stores before Run calls
        /// this method.
        /// </summary>
        protected override bool EstimateFileSize(string filename, out int filesize)
        {
            Exception linkex = null;
            try
            {
                FileInfo info = new FileInfo(m_filename);
                filesize = (int)info.Length;
                return true;
            }
            catch (FileNotFoundException ex)
            {
                linkex = ex;
            }
            catch (ArgumentNullException ex)
            {
                linkex = ex;
            }
            catch (System.Security.SecurityException ex)
            {
                linkex = ex;
            }
            catch (ArgumentException ex)
            {
                linkex = ex;
            }
            catch (UnauthorizedAccessException ex)
            {
                linkex = ex;
            }
            catch (PathTooLongException ex)
            {
                linkex = ex;
            }
            catch (NotSupportedException ex)
            {
                linkex = ex;
            }

            // Reaching here means one of the catches above stored its exception, so this branch
            // logs it, clears m_running and reports Error.
            if (m_filesize == 0 || linkex != null)
            {
                m_running = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to open Flash binary upgrade file. " + linkex.Message);
                SendUpgradeEvent(this, UpgradeState.Error, m_old_percent);
            }
            filesize = 0;
            return false;
        }

        protected override int GetBaseCommitAddress()
        {
            return m_baseaddress;
        }

        /// <summary>
        /// BinaryUpgradeBase does not need any custom run init
        /// </summary>
        protected override void CustomRunInit()
        {}
    }
}

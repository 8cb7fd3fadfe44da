/*
 * Streams an S-record file to a device as flash upgrade data. ProcessFile reads the file line by
 * line and packs the data of up to 40 consecutive S1/S2/S3 records into 32-byte slots of a
 * 1280-byte buffer. It passes each full or final buffer to Send, with an address measured from the
 * first data record's address. That base address is reset by CustomRunInit and exposed through
 * GetBaseCommitAddress. A stop request, a checksum failure or an oversized record ends processing
 * with a Stopped or Error event. SRecordUpgradeNios carries out Clear, EraseFlash, Send and Commit
 * as KLV messages to the device.
 */
using System;
using System.Threading;
using System.IO;
using BrimstoneCore.Messaging;
using Common.Logging;

namespace BrimstoneCore.Upgrade
{
    public abstract class SRecordUpgradeBase : FlashUpgradeBase
    {
        /// <summary>
        /// Set by the first data record of a run and cleared by CustomRunInit; every offset passed
        /// to Send is measured from m_baseaddress.
        /// </summary>
        private bool m_baseaddressSet;
        private int m_baseaddress;

        public SRecordUpgradeBase(BaseDeviceCommunication device)
            : base(device)
        {
        }

        /// <summary>
        /// Estimates the binary size as 44% of the file's length (a 10,000-byte file gives 4,400)
        /// and returns true. If one of the caught file or path exceptions occurs, it stops the run,
        /// logs the message, reports an Error event and returns false with filesize 0.
        /// </summary>
        protected override bool EstimateFileSize(string filename, out int filesize)
        {
            Exception e = null;

            try
            {
                filesize = (int)(new FileInfo(m_filename).Length * 44 / 100);
                return true;
            }
            catch (FileNotFoundException fnfe)
            {
                e = fnfe;
            }
            catch (ArgumentNullException ane)
            {
                e = ane;
            }
            catch (System.Security.SecurityException se)
            {
                e = se;
            }
            catch (ArgumentException aexc)
            {
                e = aexc;
            }
            catch (UnauthorizedAccessException uae)
            {
                e = uae;
            }
            catch (PathTooLongException ptle)
            {
                e = ptle;
            }
            catch (NotSupportedException nse)
            {
                e = nse;
            }

            if (m_filesize == 0 || e != null)
            {
                m_running = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error,
                    "Unable to open Flash upgrade file. " +
                    e.Message);
                SendUpgradeEvent(this,
                                UpgradeBase.UpgradeState.Error,
                                m_old_percent);
            }

            filesize = 0;
            return false;
        }

        /// <summary>
        /// Each data record takes a 32-byte slot chosen by its order within the current packet, not
        /// by its own address. The layout therefore assumes records are contiguous and 32 bytes
        /// apart, and a shorter record leaves zeros in the rest of its slot. Records of other types
        /// pass through the switch without effect.
        /// </summary>
        protected override void ProcessFile()
        {

            int packetcount = 0;
            int packetlength = 40;
            int messagelength = packetlength * 32; // message length is in terms of 32 bytes, 40*32 = 1280
            byte[] data = new byte[messagelength];
            int commitaddress = 0;
            bool commitaddressSet = false;

            StreamReader reader = new StreamReader(m_filename);
            string line;

            while ((line = reader.ReadLine()) != null)
            {
                // Checked before each line, so a stop request takes effect between records; the
                // Stopped event is sent and the file closed.
                if (!m_running)
                {
                    SendUpgradeEvent(this,
                        UpgradeBase.UpgradeState.Stopped,
                        m_old_percent);

                    reader.Close();
                    return;
                }

                SRecord record = SRecordLibrary.Parse(line);

                // Parse returns null on a checksum mismatch, and that aborts the whole upgrade.
                if (record == null)
                {
                    m_running = false;
                    EngineeringLog.LogEvent(LogManager.Severity.Error,
                        "Unable to validate checksum for Flash upgrade S-Record. Upgrade processing will end.");
                    SendUpgradeEvent(this,
                        UpgradeBase.UpgradeState.Error,
                        m_old_percent);

                    reader.Close();
                    return;
                }

                switch (record.Type)
                {
                    case SRecordType.S1:    // 16-bit address (lowest resolution)
                    case SRecordType.S2:    // 24-bit address
                    case SRecordType.S3:    // 32-bit address (classical 4-byte)
                        // The first data record of the run fixes the base, and later records never
                        // move it.
                        if (!m_baseaddressSet)
                        {
                            m_baseaddress = record.Address;
                            m_baseaddressSet = true;
                        }

                        // The first record of each packet gives that packet's target address.
                        if (!commitaddressSet)  // store the address that is being committed
                        {
                            commitaddressSet = true;
                            commitaddress = record.Address;
                        }

                        // A record carrying more than 32 data bytes cannot fit its slot, so the
                        // whole upload stops rather than writing past it.
                        if (record.Data.Length > 32)
                        {
                            m_running = false;
                            EngineeringLog.LogEvent(LogManager.Severity.Error,
                                "Flash upgrade S-Record carries more than 32 data bytes. Upgrade processing will end.");
                            SendUpgradeEvent(this,
                                UpgradeBase.UpgradeState.Error,
                                m_old_percent);

                            reader.Close();
                            return;
                        }

                        Buffer.BlockCopy(record.Data, 0, data, packetcount * 32, record.Data.Length);
                        packetcount += 1;

                        // After 40 records the 1280-byte buffer is sent at its offset from the
                        // base. For example, with base 0x1000 and a packet starting at 0x1500,
                        // Send gets 0x500. A fresh buffer and a new commit address follow.
                        if (packetcount == packetlength)
                        {
                            Send(commitaddress - m_baseaddress, data);
                            Thread.Sleep(50);

                            data = new byte[messagelength];
                            packetcount = 0;
                            commitaddressSet = false;
                        }

                        break;  // end case
                } // end switch
            } // end while

            // save the remaining data to the device
            if (packetcount != 0)
            {
                // A partly filled last packet is still sent as the whole 1280-byte buffer, with
                // its unused slots left as zero.
                Send(commitaddress - m_baseaddress, data);
            }

            reader.Close();
        }

        protected override int GetBaseCommitAddress()
        {
            return m_baseaddress;
        }

        /// <summary>
        /// Resets the base so that the next ProcessFile takes it from its own first data record.
        /// </summary>
        protected override void CustomRunInit()
        {
            m_baseaddressSet = false;
            m_baseaddress = 0;
        }

    }


    /// <summary>
    /// Device variant that sends KLV messages on object key 0x99 for clear, data and commit, and on
    /// 0x98 for erase.
    /// </summary>
    public class SRecordUpgradeNios : SRecordUpgradeBase
    {
        public SRecordUpgradeNios(BaseDeviceCommunication device)
            : base(device)
        {
        }
        /// <summary>
        /// Also sets ExpectedCommitInterval from inCommitTime.
        /// </summary>
        public SRecordUpgradeNios(BaseDeviceCommunication device, int inCommitTime)
            : base(device)
        {
            ExpectedCommitInterval = inCommitTime;
        }

        /// <summary>
        /// Sends a Delete on key 0x99 with both integer fields set to 0.
        /// </summary>
        protected override void Clear()
        {
            BrimstoneCore.Messaging.KlvMessage msg = new KlvMessage();
            msg.ObjectKey = 0x99;
            msg.Command = BrimstoneCore.Messaging.KlvMessageCommandId.Delete;
            msg.SetInt32(0, 0);
            m_DeviceComms.SendMsg(msg);
        }
        /// <summary>
        /// Runs the base erase first, then sends a Delete on key 0x98 carrying the run's base
        /// address and length; the address argument itself is not sent.
        /// </summary>
        protected override void EraseFlash(int address, int length)
        {
            base.EraseFlash(address, length);

            BrimstoneCore.Messaging.KlvMessage msg = new KlvMessage();
            msg.ObjectKey = 0x98;
            msg.Command = BrimstoneCore.Messaging.KlvMessageCommandId.Delete;
            msg.SetInt32(GetBaseCommitAddress(), length);
            m_DeviceComms.SendMsg(msg);
        }
        /// <summary>
        /// On the initial pass, each message key is registered in m_sendlist with its data length
        /// before sending. On later passes, a message is sent only if address is already a key
        /// there. m_sendlist is locked for every access.
        /// </summary>
        protected override void Send(int address, byte[] data)
        {
             BrimstoneCore.Messaging.KlvMessage m = new KlvMessage();
             m.ObjectKey = 0x99;
             m.Command = BrimstoneCore.Messaging.KlvMessageCommandId.Set;
             m.SetProperty(address, data);

            // add to global Send/Receive list
            if (m_initialsend)
            {
                lock (m_sendlist)
                {
                    m_sendlist.Add(m.GetMessageKeys()[0], data.Length);
                }
                m_DeviceComms.SendMsg(m);
            }
            else
            {
                lock (m_sendlist)
                {
                    if (m_sendlist.ContainsKey(address))
                    {
                        m_DeviceComms.SendMsg(m);
                    }
                }
            }
        }
        /// <summary>
        /// Sends an Add on key 0x99 carrying the base address and m_processedbytes.
        /// </summary>
        protected override void Commit()
        {
             BrimstoneCore.Messaging.KlvMessage m = new KlvMessage();

            // commit the download
             m = new KlvMessage();
             m.ObjectKey = 0x99;
             m.Command = BrimstoneCore.Messaging.KlvMessageCommandId.Add;
             m.SetInt32(GetBaseCommitAddress(), m_processedbytes);
             m_DeviceComms.SendMsg(m);

        }
    }
}
